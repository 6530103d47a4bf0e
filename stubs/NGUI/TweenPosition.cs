// Replacement for NGUI's TweenPosition: PlayForward/PlayReverse move transform.localPosition between
// from and to over duration seconds of scaled time (in Update); the tween disables itself at the end.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	float factor;		// 0 at from, 1 at to
	int direction;		// 1 forward, -1 reverse, 0 idle

	public void PlayForward()
	{
		direction = 1;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = -1;
		enabled = true;
	}

	void Update()
	{
		if (direction == 0)
		{
			return;
		}
		factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
		factor = Mathf.Clamp01(factor);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
		{
			direction = 0;
			enabled = false;
		}
	}
}
