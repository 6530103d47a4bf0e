/*
 * Adds up time spent in continuous 2D contact, one physics step at a time, and reloads the scene
 * when it reaches TimeToGameOver (5 s by default).
 */
using UnityEngine;

public class CheckForGameOver2D : MonoBehaviour 
{
    public float CollisionDuration;
    public float TimeToGameOver = 5;
    public bool IsGameOver = false;

    void OnCollisionStay2D(Collision2D collision)
    {
        CollisionDuration = CollisionDuration + Time.deltaTime;
        if (CollisionDuration >= TimeToGameOver)
        {
            Application.LoadLevel(Application.loadedLevel);
            IsGameOver = true;
            Debug.Log("GameOver!");
        }
    }

    public void OnCollisionLeave2D(Collision2D collision)
    {
        CollisionDuration = 0;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Ending contact clears the timer through the public method, which other code can also
        // call.
        OnCollisionLeave2D(collision);
    }
}
