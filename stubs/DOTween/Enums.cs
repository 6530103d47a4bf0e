// Replacement for DOTween (DG.Tweening): the enums and delegates the game names.
namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// OutQuad is the default ease of every tween.
	public enum Ease
	{
		Linear,
		InOutSine,
		OutQuad,
		OutElastic,
		InBounce,
		OutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		LocalAxisAdd
	}

	public enum PathType
	{
		Linear
	}

	public enum PathMode
	{
		Ignore,
		Full3D
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}
}
