/*
 * Draws an immediate-mode overlay with the speed readout and the key help, plus optional on-screen
 * buttons that write Move's static input fields. Update copies the local touch toggle into a
 * static flag that Move.CalculateVelocity reads on each physics step to choose between keyboard
 * and touch input. OnGUI can run several times per frame, and each pass writes the held-button
 * state again.
 */
using UnityEngine;

public class Gui : MonoBehaviour 
{
    /// <summary>
    /// Read by Move.CalculateVelocity; it lags the local toggle by up to one frame because only
    /// Update copies it.
    /// </summary>
    public static bool TouchButtonsEnabledGlobal;

    public bool GuiEnabled;
    public bool TouchButtonsEnabledLocal;

    public GUIStyle TransparentStyle;

    public Texture LeftBtnTexture;
    public Texture RightBtnTexture;
    public Texture HandbrakeBtnTexture;
    public Texture FlipBtnTexture;
    public Texture ResetBtnTexture;

    public Gui()
    {
        GuiEnabled = true;
    }
    public void Update()
    {
        TouchButtonsEnabledGlobal = TouchButtonsEnabledLocal;
    }

    public void OnGUI()
    {
        if (GuiEnabled == true)
        {
            GUI.Box (new Rect (40,40,160,60), "Statistics");
            GUI.Label (new Rect (50,60, Screen.width, Screen.height), "Current speed: " + Move.CurrentSpeed + " Km/h");
            
            GUI.Box (new Rect (40,Screen.height - 130,250,120), "Steering");
            GUI.Label (new Rect (50, Screen.height - 100, Screen.width, Screen.height), "'A' or 'Left arrow' - Move back/brake");
            GUI.Label (new Rect (50, Screen.height - 85, Screen.width, Screen.height), "'D' or 'Right arrow' - Move forward/gas");
            GUI.Label (new Rect (50, Screen.height - 70, Screen.width, Screen.height), "'Space' - Handbrake");
            GUI.Label (new Rect (50, Screen.height - 55, Screen.width, Screen.height), "'R' - Reload level");
            GUI.Label (new Rect (50, Screen.height - 40, Screen.width, Screen.height), "'Z' - Flip the car");
        }

        if (TouchButtonsEnabledLocal == true)
        {
            // If any of the five textures is missing, the touch buttons are not drawn; returning
            // here also skips the two on/off toggle buttons at the end of OnGUI.
            if(!LeftBtnTexture || !RightBtnTexture || !HandbrakeBtnTexture || !FlipBtnTexture || !ResetBtnTexture)
            {
                Debug.LogError("Please assign all button textures in the inspector!");
                return;
            }

            // RepeatButton returns true on every pass while it is held. Because of the else-if,
            // left wins when both buttons are held.
            if(GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80,80), LeftBtnTexture, TransparentStyle))
            {
                Move.axisH = -1;
                Move.CarMoveLeft = true;
				Move.CarMoveRight = false;

                // Drawn again so the right button stays on screen while the left branch is taken;
                // its return value is ignored.
                GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80,80), RightBtnTexture, TransparentStyle);
            }
			
            else if(GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80,80), RightBtnTexture, TransparentStyle))
            {
                Move.axisH = 1;
				Move.CarMoveRight = true;
				Move.CarMoveLeft = false;
                
                GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80,80), LeftBtnTexture, TransparentStyle);
            }
			
            else
            {
                // With neither button held, axisH goes to 0, and Move.InputGetAxis returns that
                // whenever the keyboard axis is near zero.
                Move.axisH = 0;
				Move.CarMoveLeft = false;
				Move.CarMoveRight = false;
            }
			

            if(GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 250, 80,80), HandbrakeBtnTexture, TransparentStyle))
                Move.CarHandbrake = true;
            else
                Move.CarHandbrake = false;

            if(GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 350, 80,80), FlipBtnTexture, TransparentStyle))
                Move.CarFlip = true;
            else
                Move.CarFlip = false;

            // Reloads the scene on every pass while the button is held.
            if(GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 350, 80,80), ResetBtnTexture, TransparentStyle))
                Application.LoadLevel(Application.loadedLevel);
        }

        // These two buttons are drawn whatever the touch state, so the mode can always be
        // switched.
        if (GUI.Button (new Rect (Screen.width - 230, Screen.height - 60, 90, 30), "Touch btn on"))
            TouchButtonsEnabledLocal = true;

        if (GUI.Button (new Rect (Screen.width - 130, Screen.height - 60, 90, 30), "Touch btn off"))
            TouchButtonsEnabledLocal = false;
    } 
}
