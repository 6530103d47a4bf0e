using UnityEngine;

/// <summary>
/// Scale factor for content laid out for 16:9: the screen aspect over 16:9, as the race win
/// screen uses. ContentRescaler multiplies its children's scales by multp.
/// </summary>
public class Rescaler : MonoBehaviour {

	public float multp = 1f;

	void Awake ()
	{
		multp = ((float)Screen.width / (float)Screen.height) / 1.7777778f;
	}
}
