/*
 * Runs each TweenAnimation kind on one sprite, and a subset on a UI panel, then samples one
 * transform or colour property part way through a 1 s run and counts completion callbacks after 3
 * s in total. Read maps a short code to a property. "on" folds active state and renderer enable
 * into 1 or 0. "a" prefers a CanvasGroup's alpha over the sprite colour, so sprite and UI cases
 * share one code. calls is an instance field, and xUnit builds a new class instance for each case,
 * so every case starts counting from zero.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

// Job 16: every TweenAnimation kind on a 1x1 unit sprite at the centre of the view (1 s, played once).
public class AnimationTests : StandInTest
{
	int calls;

	ImageObject Sprite()
	{
		ImageObject io = null;
		// The image is made at the view centre and one frame runs, so the sprite exists before any
		// animation starts.
		Kit.Built(gs => io = Kit.Image("Thing", Vector3.zero));
		StandIn.Frame();
		return io;
	}

	static float Read(Transform t, string what)
	{
		switch (what)
		{
			case "x": return t.localPosition.x;
			case "y": return t.localPosition.y;
			case "sx": return t.localScale.x;
			case "sy": return t.localScale.y;
			case "rz": return Kit.Angle(t);
			case "on": return t.gameObject.activeSelf && (t.GetComponent<Renderer>() == null || t.GetComponent<Renderer>().enabled) ? 1f : 0f;
			case "a":
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				return g != null ? g.alpha : t.GetComponent<SpriteRenderer>().color.a;
		}
		return float.NaN;
	}

	// Value of one property after some time, then the callbacks by 3 s.
	[Theory]
	[InlineData(ImplementedAnimations.FadeIn, 0.5f, "a", 0.75f, 1)]	// from transparent, OutQuad
	[InlineData(ImplementedAnimations.FadeOut, 0.5f, "a", 0.25f, 1)]
	[InlineData(ImplementedAnimations.BlobIn, 0.5f, "sx", 1.05f, 1)]	// 1.3 at 1/3, 0.8 at 2/3
	[InlineData(ImplementedAnimations.BounceIn, 0.5f, "sx", 0.234f, 1)]	// from 0, InBounce
	[InlineData(ImplementedAnimations.ElasticScaleIn, 0.1f, "sx", 1.734f, 1)]	// overshoots (1.5)
	[InlineData(ImplementedAnimations.ElasticScaleOut, 1f, "sx", 0f, 1)]
	[InlineData(ImplementedAnimations.BounceOut, 0.5f, "sx", 0.234f, 1)]
	[InlineData(ImplementedAnimations.SlideInFromLeft, 0.5f, "x", -2.79f, 1)]	// from -11.17, OutQuad
	[InlineData(ImplementedAnimations.SlideInFromRight, 0.5f, "x", 2.79f, 1)]
	[InlineData(ImplementedAnimations.SlideInFromTop, 0.5f, "y", 1.625f, 1)]
	[InlineData(ImplementedAnimations.SlideInFromBottom, 0.5f, "y", -1.625f, 1)]
	[InlineData(ImplementedAnimations.SlideOutToLeft, 1f, "x", -9.389f, 1)]	// just past the edge
	[InlineData(ImplementedAnimations.SlideOutToRight, 1f, "x", 9.389f, 1)]
	[InlineData(ImplementedAnimations.SlideOutToTop, 1f, "y", 5.5f, 1)]
	[InlineData(ImplementedAnimations.SlideOutToBottom, 1f, "y", -5.5f, 1)]
	[InlineData(ImplementedAnimations.Blink, 0.02f, "a", 0f, 1)]	// hidden 0.05 s, then back
	[InlineData(ImplementedAnimations.Swing, 0.24f, "rz", -9.6f, 1)]	// -20 in 0.5 s, then 40 and back
	[InlineData(ImplementedAnimations.Pulsate, 0.5f, "sx", 1.2f, 1)]
	[InlineData(ImplementedAnimations.PulsateStrong, 0.5f, "sx", 1.4f, 1)]
	[InlineData(ImplementedAnimations.Squeeze, 0.6f, "sy", 0.925f, 1)]	// 0.1 s wait, to 0.85 InOutSine
	[InlineData(ImplementedAnimations.RotateCW, 0.24f, "rz", -86.4f, 1)]
	[InlineData(ImplementedAnimations.RotateCCW, 0.24f, "rz", 86.4f, 1)]
	[InlineData(ImplementedAnimations.Shake, 1f, "x", 0f, 1)]	// ends where it started
	[InlineData(ImplementedAnimations.RotateArround, 0.5f, "x", -3.9951f, 1)]	// circle of radius 2 to the left
	[InlineData(ImplementedAnimations.FadeOutAndBack, 0.24f, "a", 0.52f, 1)]
	[InlineData(ImplementedAnimations.SlideFromBottomToTop, 0.24f, "y", 2.64f, 1)]	// 5.5 in 0.5 s, then -5.5 to 5.5
	[InlineData(ImplementedAnimations.SlideFromTopToBottom, 0.24f, "y", -2.64f, 1)]
	[InlineData(ImplementedAnimations.SlideFromLeftToRight, 0.24f, "x", 4.507f, 1)]
	[InlineData(ImplementedAnimations.SlideFromRightToleft, 0.24f, "x", -4.507f, 1)]
	[InlineData(ImplementedAnimations.WaveSlideToTop, 0.1f, "x", 0.327f, 1)]	// the wave: +0.5 in 1/6 s
	[InlineData(ImplementedAnimations.WavySlideToBottom, 0.1f, "y", -1.1f, 1)]
	[InlineData(ImplementedAnimations.WaveSlideToRight, 0.1f, "y", 0.327f, 1)]
	[InlineData(ImplementedAnimations.WavySlideToLeft, 0.1f, "x", -1.878f, 1)]
	[InlineData(ImplementedAnimations.HideOnClick, 0f, "on", 0f, 0)]
	[InlineData(ImplementedAnimations.Smoke, 0.5f, "y", 1.25f, 1)]	// rises 2.5 scales in 1 s
	public void SpriteAnimationMovesItsTarget(ImplementedAnimations kind, float after, string what, float expected, int callbacks)
	{
		ImageObject io = Sprite();
		// Duration 1 and loop count 0 play the animation once, and each completion adds one to
		// calls.
		TweenAnimation.animate(io, kind, 1f, 0, () => calls++);
		StandIn.RunSeconds(after);
		// Values are compared to two decimal places. RotateCW at 0.24 s is -360 * 0.24 = -86.4.
		// FadeIn's OutQuad at half time is 1 - (1 - 0.5)^2 = 0.75. SlideInFromLeft from -11.17
		// sits at -11.17 * 0.25 = -2.79.
		Assert.Equal(expected, Read(io.transform, what), 2);
		// The run is topped up to 3 s whatever the sampling time, so every single-play animation
		// has finished before callbacks are counted.
		StandIn.RunSeconds(3f - after);
		Assert.Equal(callbacks, calls);
	}

	[Theory]
	[InlineData(ImplementedUIAnimations.FadeIn, 0.5f, "a", 0.75f, 1)]
	[InlineData(ImplementedUIAnimations.FadeOut, 0.5f, "a", 0.25f, 1)]
	[InlineData(ImplementedUIAnimations.BlobIn, 0.5f, "sx", 1.05f, 1)]
	[InlineData(ImplementedUIAnimations.ElasticScaleIn, 0.1f, "sx", 1.734f, 1)]
	[InlineData(ImplementedUIAnimations.Blink, 0.02f, "a", 0f, 1)]
	[InlineData(ImplementedUIAnimations.Swing, 0.24f, "rz", -9.6f, 1)]
	[InlineData(ImplementedUIAnimations.Squeeze, 0.6f, "sy", 0.925f, 1)]
	[InlineData(ImplementedUIAnimations.RotateCCW, 0.24f, "rz", 86.4f, 1)]
	[InlineData(ImplementedUIAnimations.RotateArround, 0.5f, "x", -3.9951f, 1)]
	[InlineData(ImplementedUIAnimations.FadeOutAndBack, 0.24f, "a", 0.52f, 1)]
	[InlineData(ImplementedUIAnimations.HideOnClick, 0f, "on", 0f, 0)]
	public void UiAnimationMovesItsTarget(ImplementedUIAnimations kind, float after, string what, float expected, int callbacks)
	{
		Kit.Camera();
		// The panel is a UI object, so Read finds a CanvasGroup for "a" if the panel has one.
		GameObject ui = Kit.Ui("Panel");
		TweenAnimation.animateUI(ui, kind, 1f, 0, () => calls++);
		StandIn.RunSeconds(after);
		Assert.Equal(expected, Read(ui.transform, what), 2);
		StandIn.RunSeconds(3f - after);
		Assert.Equal(callbacks, calls);
	}

	[Fact]
	public void ASlideInUnderAnOffsetParentStartsAtTheViewEdge()
	{
		ImageObject io = Sprite();
		io.transform.parent = new GameObject("Shelf").transform;
		io.transform.parent.position = new Vector3(3f, 0f, 0f);
		// The parent is offset by 3 but the sprite is put back at world 0. The expected x is the
		// unparented -2.79, so the slide is measured in world space.
		io.transform.position = Vector3.zero;
		TweenAnimation.animate(io, ImplementedAnimations.SlideInFromLeft, 1f);
		StandIn.RunSeconds(0.5f);
		Assert.Equal(-2.79f, io.transform.position.x, 2);
	}

	// Random flights keep going leg after leg (a callback a leg) inside their area of the view.
	[Theory]
	[InlineData(ImplementedAnimations.RandomFly, 8.9f, 5f)]
	[InlineData(ImplementedAnimations.FlyInSmallArea, 3.56f, 2f)]	// 0.4 x 0.4 of the view around it
	public void RandomFlightStaysInItsArea(ImplementedAnimations kind, float maxX, float maxY)
	{
		ImageObject io = Sprite();
		TweenAnimation.animate(io, kind, 1f, 0, () => calls++);
		float far = 0f;
		// Every one of the 250 frames is checked against the bounds, not just the end position.
		for (int i = 0; i < 250; i++)
		{
			StandIn.Frame();
			Vector3 p = io.transform.position;
			Assert.InRange(p.x, -maxX, maxX);
			Assert.InRange(p.y, -maxY, maxY);
			far = Mathf.Max(far, p.magnitude);
		}
		// At least two callbacks show that several legs ran. far > maxY / 2 shows that the sprite
		// really left the centre.
		Assert.True(calls >= 2);
		Assert.True(far > maxY / 2f);
	}

	// Idle loops (-1): a pulse goes up and back (yoyo) for ever; a turn keeps adding (incremental).
	[Fact]
	public void EndlessIdleLoopsYoyoAndAddUp()
	{
		ImageObject io = Sprite();
		// Loop count -1 repeats for ever. The test expects 1.1 at 1.5 s, 1.0 at 2.0 s and 1.2 at
		// 3.0 s.
		TweenAnimation.animate(io, ImplementedAnimations.Pulsate, 1f, -1, () => calls++);
		StandIn.RunSeconds(1.5f);
		Assert.Equal(1.1f, io.transform.localScale.x, 2);
		StandIn.RunSeconds(0.5f);
		Assert.Equal(1f, io.transform.localScale.x, 2);
		StandIn.RunSeconds(1.0f);
		Assert.Equal(1.2f, io.transform.localScale.x, 2);
		// The pulse tweens on this transform are paused so they do not keep changing it while the
		// rotation runs.
		io.transform.DOPause();
		TweenAnimation.animate(io, ImplementedAnimations.RotateCW, 1f, -1, () => calls++);
		// 2.24 s is two whole turns plus 0.24 * -360 = -86.4.
		StandIn.RunSeconds(2.24f);
		Assert.Equal(-86.4f, Kit.Angle(io.transform), 1);
		// Endless loops never complete, so neither idle animation has fired its callback.
		Assert.Equal(0, calls);
	}
}
