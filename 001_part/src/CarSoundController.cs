/*
 * Raises the AudioSource pitch while Move reports left or right driving, and lowers it back toward
 * StartingPitch when neither flag is set, so the engine sound follows input rather than actual
 * speed.
 */
using UnityEngine;

public class CarSoundController : MonoBehaviour 
{
    public int   StartingPitch    =  1;
    public float MaxPitch         =  1.8f;
    public float TimeToIncrease   =  1f;
    public float TimeToDecrease   =  0.7f;
    
    void Start () 
    {
        GetComponent<AudioSource>().pitch = StartingPitch;
		GetComponent<AudioSource>().volume = 1;
	}
	
	void FixedUpdate () 
    {
        if (Move.CarMoveLeft == true)
        {
            // Each physics step adds deltaTime/TimeToIncrease: with a 0.02 s step and
            // TimeToIncrease 1, pitch climbs 0.02 per step and goes from 1 to 1.8 in 40 steps (0.8
            // s).
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + (Time.deltaTime/TimeToIncrease);
        }     
        else if (Move.CarMoveRight == true)
        {
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + (Time.deltaTime/TimeToIncrease);
        }
        else
        {
            if (GetComponent<AudioSource>().pitch > StartingPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch - (Time.deltaTime/TimeToDecrease);
        }
	}
}
