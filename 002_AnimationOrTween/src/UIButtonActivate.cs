using UnityEngine;

/// <summary>
/// Very simple script that can activate or deactivate an object when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Target object to activate or deactivate.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Whether the target will be activated or deactivated when this object is clicked.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// Sets the target to state on every click rather than toggling it, so repeated clicks give the
	/// same result. A null target is ignored.
	/// </summary>
	void OnClick ()
	{
		if (target != null) 
		{
			NGUITools.SetActive(target, state);
		}
	}
}
