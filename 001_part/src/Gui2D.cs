/*
 * Shows the speed readout and key help, and can draw touch buttons that steer Move2D by writing
 * its static axisH, direction, handbrake and flip fields. Update mirrors the inspector or button
 * toggle into the static flag once per frame. The direction flags written here are the ones
 * CarSoundController2D and Move2D.FixedUpdate read, so the order of the button checks decides
 * which input wins.
 */
using UnityEngine;

public class Gui2D : MonoBehaviour 
{
    /// <summary>
    /// Set from the local toggle each frame; while it is true the touch buttons drive Move2D.
    /// </summary>
    public static bool TouchButtonsEnabledGlobal;

    /// <summary>
    /// Shows or hides the statistics and help panels; the constructor turns it on.
    /// </summary>
    public bool GuiEnabled;
    public bool TouchButtonsEnabledLocal;

    public GUIStyle TransparentStyle;

    public Texture LeftBtnTexture;
    public Texture RightBtnTexture;
    public Texture HandbrakeBtnTexture;
    public Texture FlipBtnTexture;
    public Texture ResetBtnTexture;

    public Gui2D()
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
            GUI.Box(new Rect(40, 40, 160, 60), "Statistics");
            // Move2D.CurrentSpeed is truncated to whole km/h, so the label shows an integer.
            GUI.Label(new Rect(50, 60, Screen.width, Screen.height), "Current speed: " + Move2D.CurrentSpeed + " Km/h");

            GUI.Box(new Rect(40, Screen.height - 130, 250, 120), "Steering");
            GUI.Label(new Rect(50, Screen.height - 100, Screen.width, Screen.height), "'A' or 'Left arrow' - Move back/brake");
            GUI.Label(new Rect(50, Screen.height - 85, Screen.width, Screen.height), "'D' or 'Right arrow' - Move forward/gas");
            GUI.Label(new Rect(50, Screen.height - 70, Screen.width, Screen.height), "'Space' - Handbrake");
            GUI.Label(new Rect(50, Screen.height - 55, Screen.width, Screen.height), "'R' - Reload level");
            GUI.Label(new Rect(50, Screen.height - 40, Screen.width, Screen.height), "'Z' - Flip the car");
        }

        if (TouchButtonsEnabledLocal == true)
        {
            // One missing texture disables the whole touch panel and, through the early return,
            // the on/off buttons below as well.
            if (!LeftBtnTexture || !RightBtnTexture || !HandbrakeBtnTexture || !FlipBtnTexture || !ResetBtnTexture)
            {
                Debug.LogError("Please assign all button textures in the inspector!");
                return;
            }

            // While left is held, axisH -1 makes Move2D drive left or brake, depending on the
            // body's current horizontal velocity.
            if (GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80, 80), LeftBtnTexture, TransparentStyle))
            {
                Move2D.axisH = -1;
                Move2D.CarMoveLeft = true;
                Move2D.CarMoveRight = false;

                // Redrawn only so the right button remains visible; the else-if below is skipped
                // in this branch.
                GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80, 80), RightBtnTexture, TransparentStyle);
            }

            else if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80, 80), RightBtnTexture, TransparentStyle))
            {
                Move2D.axisH = 1;
                Move2D.CarMoveRight = true;
                Move2D.CarMoveLeft = false;

                GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80, 80), LeftBtnTexture, TransparentStyle);
            }

            else
            {
                // Clearing both flags makes Move2D.FixedUpdate zero axisH on its next step as
                // well.
                Move2D.axisH = 0;
                Move2D.CarMoveLeft = false;
                Move2D.CarMoveRight = false;
            }


            // The handbrake flag is written on every pass, so releasing the button clears it;
            // Move2D also clears it when neither Space nor the flag is set.
            if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 250, 80, 80), HandbrakeBtnTexture, TransparentStyle))
                Move2D.CarHandbrake = true;
            else
                Move2D.CarHandbrake = false;

            // Flip stays true while held, so Move2D lifts the car again on every physics step.
            if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 350, 80, 80), FlipBtnTexture, TransparentStyle))
                Move2D.CarFlip = true;
            else
                Move2D.CarFlip = false;

            if (GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 350, 80, 80), ResetBtnTexture, TransparentStyle))
                Application.LoadLevel(Application.loadedLevel);
        }

        // The on/off buttons sit below the touch panel and are drawn in either mode.
        if (GUI.Button(new Rect(Screen.width - 230, Screen.height - 60, 90, 30), "Touch btn on"))
            TouchButtonsEnabledLocal = true;

        if (GUI.Button(new Rect(Screen.width - 130, Screen.height - 60, 90, 30), "Touch btn off"))
            TouchButtonsEnabledLocal = false;
    } 
}
