using UnityEngine;
using System.Collections;

public class MenuButtonSwing : MonoBehaviour {

	// Angle in which to store the rotation
	public bool swingRandom;
	public bool swingFixed;
	private Quaternion buttonRotation;
	private Quaternion targetRotation;
	public float swingSpeed = 1f;
	public float maxAngle = 15f; // Maximum rotation angle
	/// <summary>
	/// Used only as a start value until Start overwrites it.
	/// </summary>
	private float angle = 20f;

	// Angle and alpha in which to store the pulsation values
	public bool pulsateRandom;
	public bool pulsateFixed;
	public float maxPulse = 1.5f;
	public float minPulse = .5f;
	private float scale;
	public float pulsateSpeed = 10f;
	private Vector3 buttonScale;
	private Vector3 targetScale;

	// Rotate value
	public bool rotate;
	public float rotateSpeed = 10f;

	// Set initial settings and start selected animations
	public void Start ()
	{
		StopAllCoroutines ();
		buttonRotation = transform.localRotation;
		buttonScale = transform.localScale;
		if (swingRandom) {
			NewSwingRotation ();
			StartCoroutine (SwingRandom ());
		}
		if (swingFixed) {
			// Set to maxAngle so SwitchSwingRotation flips it, and the first swing heads to
			// -maxAngle.
			angle = maxAngle;
			SwitchSwingRotation ();
			StartCoroutine (SwingFixed ());
		}
		if (rotate) {
			StartCoroutine (Rotate ());
		}
		if (pulsateRandom) {
			GetNewScale ();
			StartCoroutine (PulsateRandom ());
		}
		if (pulsateFixed) {
			SwitchScale (buttonScale.x);
			StartCoroutine (PulsateFixed ());
		}
	}

	void OnEnable ()
	{
		// Start runs again on every enable; it stops any set of coroutines still running before it
		// starts its own.
		Start ();
	}

	// Gen new rotation
	private void NewSwingRotation ()
	{
		angle = Random.Range (-maxAngle, maxAngle);
		targetRotation = Quaternion.AngleAxis (angle, new Vector3 (0, 0, 1));
	}

	// Switch rotation between negetive and positive angle values
	private void SwitchSwingRotation ()
	{
		// Exact float comparison works because angle is only ever assigned ±maxAngle on this path.
		if (angle == maxAngle) {
			angle = -maxAngle;
		} else {
			angle = maxAngle;
		}
		targetRotation = Quaternion.AngleAxis (angle, new Vector3 (0, 0, 1));
	}

	// Gen new scale
	private void GetNewScale ()
	{
		scale = Random.Range (minPulse, maxPulse);
		targetScale = new Vector3 (scale, scale, scale);
	}

	// Switch scale between maximum and minimun value
	private void SwitchScale (float value)
	{
		if (value == minPulse) {
			scale = maxPulse;
		} else {
			scale = minPulse;
		}
		targetScale = new Vector3 (scale, scale, scale);
	}

	// Swing the button
	private IEnumerator SwingRandom ()
	{
		while (swingRandom) {
			// Each frame the eased value is applied, then moved a fraction swingSpeed*deltaTime
			// toward the target. Equality relies on Quaternion == tolerance, which Slerp reaches
			// only after many frames.
			transform.localRotation = buttonRotation; 
			buttonRotation = Quaternion.Slerp (transform.localRotation, targetRotation, swingSpeed * Time.deltaTime);
			if (buttonRotation == targetRotation)
				NewSwingRotation ();
			yield return null;
		}
	}

	private IEnumerator SwingFixed ()
	{
		while (swingFixed) {
			transform.localRotation = buttonRotation; 
			buttonRotation = Quaternion.Slerp (transform.localRotation, targetRotation, swingSpeed * Time.deltaTime);
			if (buttonRotation == targetRotation)
				SwitchSwingRotation ();
			yield return null;
		}
	}

	private IEnumerator Rotate ()
	{
		while (rotate) {
			transform.Rotate (0, 0, rotateSpeed * Time.deltaTime);
			yield return null;
		}
	}

	// Pulsate the button
	private IEnumerator PulsateRandom ()
	{
		// Unlike the swing loops, this never checks its flag, so it runs until the object is
		// disabled.
		while (true) {
			transform.localScale = buttonScale;
			buttonScale = Vector3.Lerp (buttonScale, targetScale, pulsateSpeed * Time.deltaTime);
			// Vector3 == is approximate, so Lerp's asymptotic approach does eventually match and
			// pick a new target.
			if (buttonScale == targetScale)
				GetNewScale ();
			yield return null;
		}
	}

	private IEnumerator PulsateFixed ()
	{
		while (true) {
			transform.localScale = buttonScale;
			buttonScale = Vector3.Lerp (buttonScale, targetScale, pulsateSpeed * Time.deltaTime);
			if (buttonScale == targetScale)
				SwitchScale (scale);
			yield return null;
		}
	}
}
