/*
 * Pickup that boosts the car when a Player-tagged collider enters, then hides itself.
 */
using UnityEngine;

public class CarGameBoost : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            CarSceneController.instance.boost();
            gameObject.SetActive(false);
        }
    }
}
