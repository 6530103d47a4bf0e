using UnityEngine;

public class PopupCollider : MonoBehaviour {	

	private GameObject popup;
	private AnimationInformation closeAnimation;
	[HideInInspector]
	public bool hideAnimationFinished = true;
	private bool openAnimationFinished = false;
	private float savedAlpha;
	private Vector3 savedPos;
	private Vector3 savedEuler;
	private Vector3 savedScale;

	/// <summary>
	/// Registers the popup. This function has to be called from the popup class.
	/// </summary>
	/// <param name="popup">Popup.</param>
	/// <param name="closeAnimation">Close animation.</param>
	public void registerPopup(GameObject popup, AnimationInformation closeAnimation){
		this.popup = popup;
		this.closeAnimation = closeAnimation;
	}

	/// <summary>
	/// Closes the popup. Adds some animation to close. But only if there is one registered in the inspector.
	/// </summary>
	void OnMouseDown()
	{
        if (closeAnimation.animationUI != ImplementedUIAnimations.None)
        {
            // Taps are ignored until the open animation has reported done and no close animation
            // is running, so a close never overlaps another.
            if ((openAnimationFinished) && (hideAnimationFinished))
            {
                saveState();
                hideAnimationFinished = false;
                TweenAnimation.animateUI(popup, closeAnimation.animationUI, closeAnimation.animationTime, 0, onCloseDone, closeAnimation.pauseIdle);
            }
        }
        else
        {
            saveState();
            deactivate();
        }
	}

    /// <summary>
    /// The popup's state is saved before it closes so deactivate can restore it for the next open.
    /// </summary>
    void saveState()
    {
        savedAlpha = popup.GetComponent<CanvasGroup>().alpha;
        savedPos = popup.transform.position;
        savedEuler = popup.transform.eulerAngles;
        savedScale = popup.transform.localScale;
    }

    public void onOpenDone() {
        openAnimationFinished = true;
    }

    void onCloseDone()
    {
        deactivate();
    }

    /// <summary>
    /// Restores the saved values after hiding, so the popup opens next time from its normal state.
    /// </summary>
    void deactivate()
    {
        hideAnimationFinished = true;
        openAnimationFinished = false;
        popup.SetActive(false);
        this.gameObject.SetActive(false);
        popup.transform.position = savedPos;
        popup.transform.eulerAngles = savedEuler;
        popup.transform.localScale = savedScale;
        popup.GetComponent<CanvasGroup>().alpha = savedAlpha;
    }
}
