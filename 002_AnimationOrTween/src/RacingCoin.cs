/*
 * When the player leaves this coin's trigger, counts a coin and hides it.
 */
using UnityEngine;

public class RacingCoin : MonoBehaviour {

	private void OnTriggerExit2D(Collider2D other){
		if (other.tag == "Player") {
			//Increment coins
			CarSceneController.instance.incrCoins ();
			gameObject.SetActive (false);
		}
	}
}
