/*
 * Sets the engine pitch from Move2D's direction flags; those flags come from the touch buttons or
 * MoveLeft/MoveRight, because Move2D never sets them from the keyboard.
 */
using UnityEngine;

public class CarSoundController2D : MonoBehaviour 
{
    public int StartingPitch = 1;
    public float MaxPitch = 1.8f;
    public float TimeToIncrease = 1f;
    public float TimeToDecrease = 0.7f;

    void Start()
    {
        GetComponent<AudioSource>().pitch = StartingPitch;
        GetComponent<AudioSource>().volume = 1;
    }

    void FixedUpdate()
    {
        if (Move2D.CarMoveLeft == true)
        {
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + (Time.deltaTime / TimeToIncrease);
        }
        else if (Move2D.CarMoveRight == true)
        {
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + (Time.deltaTime / TimeToIncrease);
        }
        else
        {
            // Falls by deltaTime/TimeToDecrease per step: 0.02/0.7 is about 0.029, so a pitch of
            // 1.8 returns to 1 in about 28 steps.
            if (GetComponent<AudioSource>().pitch > StartingPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch - (Time.deltaTime / TimeToDecrease);
        }
    }
}
