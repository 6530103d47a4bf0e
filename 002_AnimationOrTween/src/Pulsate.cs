using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pulse() makes the object grow to strength times its scale and back, for ever. A second call
/// does not stack another pulse.
/// </summary>
public class Pulsate : MonoBehaviour {

	public float strength = 1.1f;
	public float duration = 0.6f;
	private bool pulsing;

	public void Pulse ()
	{
		if (pulsing)
			return;
		pulsing = true;
		transform.DOScale(transform.localScale * strength, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}
}
