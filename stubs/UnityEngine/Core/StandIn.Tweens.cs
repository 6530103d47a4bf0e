// Stand-in host glue (not Unity's): the DOTween replacement's part of the frame loop.
namespace UnityEngine
{
	public static partial class StandIn
	{
		// Kills every tween (a fresh world).
		static partial void ResetTweens()
		{
			DG.Tweening.DOTween.KillAll();
		}

		// Once a frame after Update: every playing tween moves on by the scaled deltaTime.
		static partial void UpdateTweens()
		{
			DG.Tweening.DOTween.Step(Time.deltaTime);
		}
	}
}
