/*
 * Grows the object from near zero to its authored scale after Delay seconds, then starts its
 * Pulsate component if it has one.
 */
using System.Collections;
using UnityEngine;

public class ScaleIn : MonoBehaviour
{
	public float Delay;

	public float ScaleSpeed = 0.1f;

	private void Start()
	{
		StartCoroutine(Scale(Delay, base.gameObject, ScaleSpeed));
	}

	private IEnumerator Scale(float delay, GameObject objectToScale, float scaleSpeed)
	{
		Vector3 maxScale = objectToScale.transform.localScale;
		objectToScale.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
		// x grows ratio times faster than y so both reach full size together; for a scale of
		// (2,1), each frame adds 0.2 to x and 0.1 to y.
		float ratio = maxScale.x / maxScale.y;
		// z stays 0 while growing and takes its full value only in the final snap.
		Vector3 currentScale = Vector3.zero;
		yield return new WaitForSeconds(delay);
		while (objectToScale.transform.localScale.x <= maxScale.x)
		{
			currentScale.x += scaleSpeed * ratio;
			currentScale.y += scaleSpeed;
			// Overshooting either axis snaps to the exact authored scale and ends growth.
			if (currentScale.x > maxScale.x || currentScale.y > maxScale.y)
			{
				objectToScale.transform.localScale = maxScale;
				break;
			}
			objectToScale.transform.localScale = currentScale;
			yield return null;
		}
		if (objectToScale.GetComponent<Pulsate>() != null)
		{
			objectToScale.GetComponent<Pulsate>().Pulse();
		}
		yield return null;
	}
}
