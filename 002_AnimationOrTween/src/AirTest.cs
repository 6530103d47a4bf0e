/*
 * Each physics step without trigger contact sends onEnterAir to carMove once, and the next trigger
 * contact sends onLeaveAir and clears the airborne flag.
 */
using UnityEngine;

public class AirTest : MonoBehaviour {
	private bool inAir = false;
	public CarMove carMove;

	private bool notInTrigger = true;

	void OnTriggerStay2D(Collider2D other) {
		notInTrigger = false;
		if (inAir)
		{
			inAir = false;
			carMove.onLeaveAir();
		}
	}

	void FixedUpdate() {
		if (notInTrigger && !inAir) {
			inAir = true;
			carMove.onEnterAir();
		}
		notInTrigger = true;
	}
}
