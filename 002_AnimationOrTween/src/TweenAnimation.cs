/*
 * Drives DOTween-based entrance, exit, idle and looping motion effects for sprite images and UI
 * canvas objects. Two public dispatchers map an enum value to one private tween builder, passing
 * on the duration, loop count and completion callback. Sprite effects use the SpriteRenderer and
 * Transform of an ImageObject; UI effects use the object's Transform or CanvasGroup. Slide, wrap
 * and fly targets are computed from the main camera's viewport, so Camera.main must exist when
 * they start. Several effects chain further tweens from completion callbacks and some run without
 * end; tweens here are only paused through pauseIdle and resumed through unPause, never killed.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Vectrosity;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Holds no state between calls, so every running effect lives only in DOTween's own tween list,
/// tied to the transform, sprite or canvas group it animates.
/// </summary>
public class TweenAnimation{

//______________________________________________________________________ANIMATION

	public static void animate(ImageObject image, ImplementedAnimations animationType, float duration, int loops = 0, TweenCallback tweenCB = null, bool pauseIdle = false)
	{
		// Pausing the transform's current tweens first keeps an idle loop such as swing or pulsate
		// from fighting the new motion; unPause resumes them. Tweens on the SpriteRenderer are not
		// paused by this.
		if(pauseIdle) image.transform.DOPause();

		switch(animationType)
		{
			// None leaves the image as it is and does not call tweenCB.
			case ImplementedAnimations.None: 
				break;
			case ImplementedAnimations.FadeIn:
				fade(image.sprite, duration, true, loops, tweenCB);
				break;
			case ImplementedAnimations.FadeOut:
				fade(image.sprite, duration, false, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideInFromBottom:
				// Starts 10% of the viewport below the bottom edge and a further half sprite
				// height lower, so the whole sprite begins out of view; only the y of the viewport
				// point is used, and x and z stay where the image is.
				Vector3 start = new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.one * -0.1f).y - image.sprite.bounds.extents.y, image.transform.position.z);
				slideIn(image.transform, start, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideInFromTop:
				// Same rule above the top edge: viewport y 1.1 plus half the sprite height.
				start = new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.up * 1.1f).y + image.sprite.bounds.extents.y, image.transform.position.z);
				slideIn(image.transform, start, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideInFromLeft:
				start = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one * -0.1f).x - image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z);
				slideIn(image.transform, start, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideInFromRight:
				start = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.right * 1.1f).x + image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z);
				slideIn(image.transform, start, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.BlobIn:
				blobIn(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.BounceIn:
				bounceIn(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.ElasticScaleIn:
				elasticScaleIn(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.ElasticScaleOut:
				elasticScaleOut(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.BounceOut:
				bounceOut(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideOutToBottom:
			    // Exit targets sit exactly on the viewport edge plus half the sprite size, just
			    // out of view, whereas entries start a further 10% of the viewport away.
			    Vector3 end = new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.zero).y - image.sprite.bounds.extents.y, image.transform.position.z);
				slideOut(image.transform, end, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideOutToTop:
			    end = new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.up).y + image.sprite.bounds.extents.y, image.transform.position.z);
				slideOut(image.transform, end, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideOutToLeft:
			    end = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.zero).x - image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z);
				slideOut(image.transform, end, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideOutToRight:
			    end = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.right).x + image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z);
				slideOut(image.transform, end, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.Blink:
				blink(image.sprite, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.Swing:
				swing(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.Pulsate:
				pulsate(image.transform, duration, 1.2f, loops, tweenCB);
				break;
			case ImplementedAnimations.PulsateStrong:
				pulsate(image.transform, duration, 1.4f, loops, tweenCB);
				break;
			case ImplementedAnimations.Squeeze:
				squeeze(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.RotateCW:
				rotateCW(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.RotateCCW:
				rotateCCW(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.Shake:
				shake(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.RotateArround:
				rotateArround(image.transform, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.FadeOutAndBack:
				fadeOutAndIn(image.sprite, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideFromBottomToTop:
				// The target is the far edge plus half the sprite height; the wrap helper then
				// repeats the crossing from -y, so the opposite edge is taken to be the mirror of
				// this one through world zero.
				slideWrapVertical(image.transform, new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.one).y + image.sprite.bounds.extents.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideFromTopToBottom:
				slideWrapVertical(image.transform, new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.zero).y - image.sprite.bounds.extents.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideFromRightToleft:
				slideWrapHorizontal(image.transform, new Vector3(Camera.main.ViewportToWorldPoint(Vector3.zero).x - image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.SlideFromLeftToRight:
				slideWrapHorizontal(image.transform, new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one).x + image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.WaveSlideToTop:
				slideCurvedWrapVertical(image.transform, new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.one).y + image.sprite.bounds.extents.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.WavySlideToBottom:
				slideCurvedWrapVertical(image.transform, new Vector3(image.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.zero).y - image.sprite.bounds.extents.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.WaveSlideToRight:
				slideCurvedWrapHorizontal(image.transform, new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one).x + image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.WavySlideToLeft:
				slideCurvedWrapHorizontal(image.transform, new Vector3(Camera.main.ViewportToWorldPoint(Vector3.zero).x - image.sprite.bounds.extents.x, image.transform.position.y, image.transform.position.z), duration, loops, tweenCB);
				break;
			case ImplementedAnimations.HideOnClick:
				// Hides at once with no tween, so tweenCB is not called in this case.
				image.GetComponent<Renderer>().enabled = false;
				break;
			case ImplementedAnimations.Smoke:
				smoke(image.transform, image.sprite, duration, loops, tweenCB);
				break;
			case ImplementedAnimations.RandomFly:
				// randomFly reads the rect's width and height as upper viewport bounds, not as
				// sizes, so this rect covers the whole viewport.
				randomFly(image.transform, duration, new Rect(0, 0, 1, 1), tweenCB);
				break;
			case ImplementedAnimations.FlyInSmallArea:
				Vector3 pos = Camera.main.WorldToViewportPoint(image.transform.position);
				// Bounds are the object's viewport position plus or minus 0.2; for example, at
				// (0.5, 0.5) targets fall between 0.3 and 0.7 on each axis.
				randomFly(image.transform, duration, new Rect(pos.x - 0.2f, pos.y - 0.2f, pos.x + 0.2f, pos.y + 0.2f), tweenCB);
				break;
		}
	}

	/// <summary>
	/// UI counterpart of animate with the same parameters; the fade, blink and fade-and-back cases
	/// need a CanvasGroup on the object.
	/// </summary>
	public static void animateUI(GameObject canvasObject, ImplementedUIAnimations animationType, float duration, int loops = 0, TweenCallback tweenCB = null, bool pauseIdle = false)
	{
		if(pauseIdle) canvasObject.transform.DOPause();

		switch(animationType)
		{
			case ImplementedUIAnimations.None: 
				break;
			case ImplementedUIAnimations.FadeIn:
				fadeUI(canvasObject.GetComponent<CanvasGroup>(), duration, true, loops, tweenCB);
				break;
			case ImplementedUIAnimations.FadeOut:
				fadeUI(canvasObject.GetComponent<CanvasGroup>(), duration, false, loops, tweenCB);
				break;
			case ImplementedUIAnimations.BlobIn:
				blobIn(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.BounceIn:
				bounceIn(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.ElasticScaleIn:
				elasticScaleIn(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.ElasticScaleOut:
				elasticScaleOut(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.BounceOut:
				bounceOut(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.Blink:
				blinkUI(canvasObject.GetComponent<CanvasGroup>(), duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.Swing:
				swing(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.Pulsate:
				pulsate(canvasObject.transform, duration, 1.2f, loops, tweenCB);
				break;
			case ImplementedUIAnimations.PulsateStrong:
				pulsate(canvasObject.transform, duration, 1.4f, loops, tweenCB);
				break;
			case ImplementedUIAnimations.Squeeze:
				squeeze(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.RotateCW:
				rotateCW(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.RotateCCW:
				rotateCCW(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.Shake:
				shake(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.RotateArround:
				rotateArround(canvasObject.transform, duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.FadeOutAndBack:
				fadeOutAndIn(canvasObject.GetComponent<CanvasGroup>(), duration, loops, tweenCB);
				break;
			case ImplementedUIAnimations.HideOnClick:
				// Deactivates the whole object without a tween, so tweenCB is not called.
				canvasObject.SetActive(false);
				break;
			case ImplementedUIAnimations.RandomFly:
				randomFly(canvasObject.transform, duration, new Rect(0, 0, 1, 1), tweenCB);
				break;
			case ImplementedUIAnimations.FlyInSmallArea:
				Vector3 pos = Camera.main.WorldToViewportPoint(canvasObject.transform.position);
				randomFly(canvasObject.transform, duration, new Rect(pos.x - 0.2f, pos.y - 0.2f, pos.x + 0.2f, pos.y + 0.2f), tweenCB);
				break;
		}
	}

	/// <summary>
	/// With from set, From() jumps to the transparent colour and fades back to the colour the
	/// sprite had, so a fade-in ends at the current alpha, not at 1; otherwise it fades to alpha 0
	/// while keeping the RGB values.
	/// </summary>
	private static void fade(SpriteRenderer sprite, float duration, bool from, int loops = 0, TweenCallback tweenCB = null)
	{
		Color transparent = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		if(from)
			sprite.DOColor(transparent, duration).From().SetLoops(loops).OnComplete(tweenCB);
		else
			sprite.DOColor(transparent, duration).SetLoops(loops).OnComplete(tweenCB);
	}

	private static void fadeUI(CanvasGroup group, float duration, bool from, int loops = 0, TweenCallback tweenCB = null)
	{
		// Works on the group's alpha, so all children fade together; the fade-in returns to the
		// group's current alpha.
		if(from)
			group.DOFade(0, duration).From().SetLoops(loops).OnComplete(tweenCB);
		else
			group.DOFade(0, duration).SetLoops(loops).OnComplete(tweenCB);
	}


	// The slide points are world positions, taken from the camera's view.
	private static void slideIn(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// From() puts the transform at the off-screen point at once and moves it back to where it
		// was when the call was made.
		transform.DOMove(position, duration).From().SetLoops(loops).OnComplete(tweenCB);
	}

	private static void slideOut(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Ends off-screen and leaves the transform there.
		transform.DOMove(position, duration).SetLoops(loops).OnComplete(tweenCB);
	}

	private static void blobIn(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Squash-and-stretch on x only, in three equal linear steps: to 130%, to 80%, then back to
		// the x scale read at call time. For example, duration 0.9 with x scale 1 goes 1 → 1.3 →
		// 0.8 → 1 in 0.3 s steps.
		Sequence blobSeq = DOTween.Sequence();
		float size = transform.localScale.x;
		float dur = duration/3.0f;
		Tween blob1 = transform.DOScaleX(size*1.3f, dur).SetEase(Ease.Linear);
		Tween blob2 = transform.DOScaleX(size*0.8f, dur).SetEase(Ease.Linear);
		Tween blob3 = transform.DOScaleX(size, dur).SetEase(Ease.Linear);
		// The sequence owns the three steps, so the loop count and callback apply to the whole
		// squash, not to each step.
		blobSeq.Append(blob1).Append(blob2).Append(blob3).SetLoops(loops).OnComplete(tweenCB);
	}

	private static void bounceIn(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Grows from zero to the current scale; InBounce places the bounces at the start rather
		// than near the end.
		transform.DOScale(Vector3.zero, duration).From().SetEase(Ease.InBounce).SetLoops(loops).OnComplete(tweenCB);
	}
	private static void elasticScaleIn(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Scales from zero to the current scale with an elastic overshoot, using amplitude 1.5 and
		// period 0.
		transform.DOScale(Vector3.zero, duration).From().SetEase(Ease.OutElastic, 1.5f, 0.0f).SetLoops(loops).OnComplete(tweenCB);
	}
	private static void elasticScaleOut(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Leaves the object at zero scale, so a later scale-in started before the scale is reset
		// grows from zero back to zero.
		transform.DOScale(Vector3.zero, duration).SetEase(Ease.OutElastic, 1.5f, 0.0f).SetLoops(loops).OnComplete(tweenCB);
	}
	private static void bounceOut(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		transform.DOScale(Vector3.zero, duration).SetEase(Ease.OutBounce).SetLoops(loops).OnComplete(tweenCB);
	}

	private static void blink(SpriteRenderer sprite, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// The loop count picks the mode: a repeating blink when loops is non-zero, a single quick
		// flicker when it is zero.
		if(loops != 0)
		{
			Sequence blinkSeq = DOTween.Sequence();
			// The first tween targets the colour read now, so each pass shows the sprite in that
			// colour for duration; it then turns transparent at once and stays hidden for 0.15 s.
			blinkSeq.Append(sprite.DOColor(sprite.color, duration)).Append(sprite.DOColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.0f), 0.0f)).AppendInterval(0.15f).SetLoops(loops).OnComplete(tweenCB);
		}
		else
		{
			Sequence blinkSeq = DOTween.Sequence();
			// Flicker: transparent at once, hidden for 0.05 s, then back to the colour read at
			// call time.
			blinkSeq.Append(sprite.DOColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.0f), 0.0f)).AppendInterval(0.05f).Append(sprite.DOColor(sprite.color, 0.0f)).SetLoops(loops).OnComplete(tweenCB);
		}
	}

	private static void blinkUI(CanvasGroup group, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		if(loops != 0)
		{
			Sequence blinkSeq = DOTween.Sequence();
			// Same pattern on the group alpha, but the visible phase fades to alpha 1 over
			// duration, so a hidden group fades in before each 0.15 s blank.
			blinkSeq.Append(group.DOFade(1, duration)).Append(group.DOFade(0, 0.0f)).AppendInterval(0.15f).SetLoops(loops).OnComplete(tweenCB);
		}
		else
		{
			Sequence blinkSeq = DOTween.Sequence();
			blinkSeq.Append(group.DOFade(0, 0.0f)).AppendInterval(0.05f).Append(group.DOFade(1, 0.0f)).SetLoops(loops).OnComplete(tweenCB);
		}
	}

	private static void swing(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// A three-stage chain: tilt -20° about local z in half the duration, then swingCallback
		// rocks 40° with yoyo loops, then for finite loops swingCallbackEnd adds a closing turn.
		// LocalAxisAdd adds each turn to the current angle, so the swing centres on the starting
		// rotation.
		transform.DOLocalRotate(new Vector3(0, 0, -20), duration/2.0f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(()=>swingCallback(transform, duration, loops, tweenCB));
	}

	private static void swingCallback(Transform transform, float dur, int loops, TweenCallback tweenCB)
	{
		// With loops -1 the yoyo never completes, so tweenCB never fires and no closing turn is
		// chained; each yoyo pass covers 40° in the full duration, for example from -20° to +20°
		// and back.
		if(loops == -1)//infinite loop
			transform.DOLocalRotate(new Vector3(0, 0, 40), dur, RotateMode.LocalAxisAdd).SetLoops(loops, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(tweenCB);
		else
			transform.DOLocalRotate(new Vector3(0, 0, 40), dur, RotateMode.LocalAxisAdd).SetLoops(loops, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(()=>swingCallbackEnd(transform, dur, loops, tweenCB));
	}

	private static void swingCallbackEnd(Transform transform, float dur, int loops, TweenCallback tweenCB)
	{
		// Runs only after a finite swing: it adds another -20° over half the duration with the
		// same loop count and yoyo, then calls tweenCB.
		transform.DOLocalRotate(new Vector3(0, 0, -20), dur/2.0f, RotateMode.LocalAxisAdd).SetLoops(loops, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(tweenCB);
	}

	private static void pulsate(Transform transform, float duration, float strenght, int loops = 0, TweenCallback tweenCB = null)
	{
		// With non-zero loops, the scale yoyos between the current scale and strength times it,
		// each pass taking the full duration; with zero loops, it grows and returns once, each
		// half taking half the duration. Pulsate passes 1.2 and PulsateStrong 1.4.
		if(loops != 0)
		{
			// localScale is read at call time, so starting a pulse while another scale tween runs
			// takes that mid-tween scale as the rest size.
			transform.DOScale(transform.localScale*strenght, duration).SetEase(Ease.InOutSine).SetLoops(loops, LoopType.Yoyo).OnComplete(tweenCB);
		}
		else
		{
			DOTween.Sequence().Append(transform.DOScale(transform.localScale*strenght, duration/2.0f).SetEase(Ease.InOutSine)).Append(transform.DOScale(transform.localScale, duration/2.0f).SetEase(Ease.InOutSine)).OnComplete(tweenCB);
		}
	}

	private static void squeeze(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Shrinks y to 85% of the scale read now, after a pause of 10% of duration added by
		// PrependInterval. Yoyo loops replay the pause as well; duration 1 gives 0.1 s still, then
		// a 1 s squeeze.
		DOTween.Sequence().Append(transform.DOScaleY(transform.localScale.y*0.85f, duration).SetEase(Ease.InOutSine)).PrependInterval(0.1f*duration).SetLoops(loops, LoopType.Yoyo).OnComplete(tweenCB);
	}

	private static void rotateCW(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Each loop is a full -360° turn about local z; Incremental keeps adding turns instead of
		// snapping back, and linear ease keeps the speed even across loops.
		transform.DOLocalRotate(new Vector3(0, 0, -360), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(loops, LoopType.Incremental).OnComplete(tweenCB);
	}

	private static void rotateCCW(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		transform.DOLocalRotate(new Vector3(0, 0, 360), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(loops, LoopType.Incremental).OnComplete(tweenCB);
	}

	private static void shake(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Jitters by up to 0.1 world units on x and y with vibrato 5, leaving z alone.
		transform.DOShakePosition(duration, new Vector3(0.1f, 0.1f, 0), 5).SetLoops(loops, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(tweenCB);
	}

	private static void rotateArround(Transform transform, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// The centre sits two x-scales left of the object and the radius is the same two x-scales,
		// so the object's current position is the circle's 0° point and the path starts where the
		// object is. For example, at x 3 with scale 1 the centre is x 1 and the radius is 2.
		Vector3 circleCenter = new Vector3(transform.localPosition.x-transform.localScale.x*2, transform.localPosition.y, transform.localPosition.z);
		// PathMode.Ignore leaves orientation untouched along the path; Restart loops replay the
		// same circle; Color.blue only tints the path gizmo in the editor.
		transform.DOLocalPath(getCirclePoints(circleCenter, transform.localScale.x*2, 8, transform.localPosition), duration, PathType.Linear, PathMode.Ignore, 1, Color.blue).SetLoops(loops, LoopType.Restart).SetEase(Ease.Linear).OnComplete(tweenCB);
	}

	/// <summary>
	/// resolution is an angle step in degrees, not a point count: with 8 the angles are 0, 8, …
	/// 352, giving 45 points plus startPos. Angles grow anticlockwise in the x-y plane at the
	/// centre's z.
	/// </summary>
	private static Vector3[] getCirclePoints(Vector3 center, float radius, int resolution, Vector3 startPos)
	{
		List<Vector3> temporaryPoints = new List<Vector3>(360);
		for (int current = 0; current < 360; current += resolution)
		{
			float rad = current * Mathf.Deg2Rad;
			temporaryPoints.Add(new Vector3(center.x + radius * Mathf.Cos(rad), center.y + radius * Mathf.Sin(rad), center.z));
		}
		// Appending startPos closes the circle, so the last segment returns to the 0° point and a
		// restarting loop does not jump.
		temporaryPoints.Add(startPos);
		return temporaryPoints.ToArray();
	}

	private static void fadeOutAndIn(SpriteRenderer sprite, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Fades out to alpha 0 for half the duration, then in to alpha 1, not to the sprite's
		// earlier alpha; yoyo loops play the pair backward on every other pass.
		DOTween.Sequence().Append(sprite.DOFade(0, duration/2.0f).SetEase(Ease.Linear)).Append(sprite.DOFade(1, duration/2.0f).SetEase(Ease.Linear)).SetLoops(loops, LoopType.Yoyo).OnComplete(tweenCB);
	}

	private static void fadeOutAndIn(CanvasGroup group, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		DOTween.Sequence().Append(group.DOFade(0, duration/2.0f).SetEase(Ease.Linear)).Append(group.DOFade(1, duration/2.0f).SetEase(Ease.Linear)).SetLoops(loops, LoopType.Yoyo).OnComplete(tweenCB);
	}

	private static void slideWrapVertical(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Scales the first leg's time so its speed matches a full crossing of 2·|position.y| in
		// duration; for example, reaching target y 5 from y 0 covers 5 of 10 units and so takes
		// half the duration.
		float moveDist = Vector3.Distance(transform.localPosition, position);
		float timeCoeff = moveDist / Mathf.Abs(position.y*2.0f);
		// Only y moves; on arrival, the looping crossing in onMoveCompleteVer takes over.
		transform.DOLocalMoveY(position.y, duration*timeCoeff).SetEase(Ease.Linear).OnComplete(()=>onMoveCompleteVer(transform, position, duration, loops, tweenCB));
	}

	private static void onMoveCompleteVer(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// From() jumps to the mirrored edge -position.y and moves back to position.y, so each
		// Restart loop crosses from one side to the other (for example -5 to 5) in the full
		// duration.
		transform.DOLocalMoveY(- position.y, duration).SetEase(Ease.Linear).From().SetLoops(loops, LoopType.Restart).OnComplete(tweenCB);
	}

	private static void slideWrapHorizontal(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		float moveDist = Vector3.Distance(transform.localPosition, position);
		// Same speed rule on x: the first leg's share of duration is its distance over
		// 2·|position.x|.
		float timeCoeff = moveDist / Mathf.Abs(position.x*2.0f);
		transform.DOLocalMoveX(position.x, duration*timeCoeff).SetEase(Ease.Linear).OnComplete(()=>onMoveCompleteHor(transform, position, duration, loops, tweenCB));
	}

	private static void onMoveCompleteHor(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Horizontal counterpart: repeated crossings from -position.x to position.x.
		transform.DOLocalMoveX(- position.x, duration).SetEase(Ease.Linear).From().SetLoops(loops, LoopType.Restart).OnComplete(tweenCB);
	}

	private static void slideCurvedWrapVertical(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		float moveDist = Vector3.Distance(transform.localPosition, position);
		float timeCoeff = moveDist / Mathf.Abs(position.y*2.0f);
		transform.DOLocalMoveY(position.y, duration*timeCoeff).SetEase(Ease.Linear).OnComplete(()=>onMoveCompleteVer(transform, position, duration, loops, tweenCB));
		// A sideways wave runs alongside the vertical crossing: first half an x-scale right over a
		// sixth of the duration, then onWaveCompleteX keeps it swinging. The wave is not tied to
		// loops or tweenCB.
		transform.DOLocalMoveX(transform.localPosition.x + transform.localScale.x/2.0f, duration/6.0f).SetEase(Ease.InOutSine).OnComplete(()=>onWaveCompleteX(transform, duration));
	}

	private static void onWaveCompleteX(Transform transform, float duration)
	{
		// Moves one full x-scale back over a third of the duration and yoyos forever, so x swings
		// half a scale either side of the start (start 0 with scale 1 gives 0.5 to -0.5). It keeps
		// running after the vertical loops end.
		transform.DOLocalMoveX(transform.localPosition.x - transform.localScale.x, duration/3.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}

	private static void slideCurvedWrapHorizontal(Transform transform, Vector3 position, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		float moveDist = Vector3.Distance(transform.localPosition, position);
		float timeCoeff = moveDist / Mathf.Abs(position.x*2.0f);
		transform.DOLocalMoveX(position.x, duration*timeCoeff).SetEase(Ease.Linear).OnComplete(()=>onMoveCompleteHor(transform, position, duration, loops, tweenCB));
		// Vertical wave for the horizontal crossing, with the same timing as the x wave.
		transform.DOLocalMoveY(transform.localPosition.y + transform.localScale.y/2.0f, duration/6.0f).SetEase(Ease.InOutSine).OnComplete(()=>onWaveCompleteY(transform, duration));
	}

	private static void onWaveCompleteY(Transform transform, float duration)
	{
		transform.DOLocalMoveY(transform.localPosition.y - transform.localScale.y, duration/3.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}

	private static void smoke(Transform transform, SpriteRenderer sprite, float duration, int loops = 0, TweenCallback tweenCB = null)
	{
		// Rises 2.5 y-scales in world space over duration; only this tween carries tweenCB.
		transform.DOMoveY(transform.position.y + transform.localScale.y * 2.5f, duration).SetEase(Ease.Linear).SetLoops(loops).OnComplete(tweenCB);
		// Sways by adding 30° about local z every third of the duration, with endless yoyo, so it
		// keeps rocking after the rise ends.
		transform.DOLocalRotate(new Vector3(0, 0, 30), duration/3.0f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		// Insert at 0 runs the grow from zero scale and the fade in from alpha 0 together over the
		// first half; the appended fade to 0 fills the second half, so the puff vanishes as the
		// rise ends.
		DOTween.Sequence().Append(transform.DOScale(Vector3.zero, duration/2.0f).SetEase(Ease.Linear).From()).Insert(0, sprite.DOFade(0, duration/2.0f).From()).Append(sprite.DOFade(0, duration/2.0f)).SetLoops(loops);
	}

	private static void randomFly(Transform transform, float duration, Rect area, TweenCallback tweenCB = null)
	{
		// Screen diagonal in world units; each leg takes its length over this diagonal times
		// duration, so a trip across the full diagonal takes duration.
		float maxDistance = Vector3.Distance(Camera.main.ViewportToWorldPoint(new Vector3(1,1,0)), Camera.main.ViewportToWorldPoint(new Vector3(0,0,0)));
		// Draws a random viewport point in [area.x, area.width] × [area.y, area.height], with
		// width and height acting as maxima.
		Vector3 target = Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(area.x, area.width), UnityEngine.Random.Range(area.y, area.height), 0));
		// Targets closer than the area's world diagonal divided by 1.7 are redrawn, which forces
		// each leg to be a long hop; the loop ends only once such a point is drawn.
		float minRange = Vector3.Distance(Camera.main.ViewportToWorldPoint(new Vector2(area.x, area.y)), Camera.main.ViewportToWorldPoint(new Vector2(area.width, area.height)))/1.7f;
		while(Vector3.Distance(target, transform.position) <= minRange)
		{
			target = Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(area.x, area.width), UnityEngine.Random.Range(area.y, area.height), 0));
		}
		// Flattens z to 0 so the hops stay in the z = 0 plane.
		target = new Vector3(target.x, target.y, 0);
		float dist = Vector3.Distance(transform.position, target)/maxDistance;
		// Starts an endless clockwise spin of one turn per five durations, which nothing in this
		// class stops.
		rotateCW(transform, duration*5.0f, -1);
		// Each leg chains the next through OnStepComplete, so the flying never ends; tweenCB is
		// attached to every leg and fires after each hop.
		transform.DOMove(target, duration*dist).OnStepComplete(()=>updateFlyTarget(transform, duration, area, maxDistance, minRange, tweenCB)).OnComplete(tweenCB).SetEase(Ease.InOutSine);
	}

	/// <summary>
	/// Draws the next hop with the same rect, minimum hop and diagonal computed once in randomFly,
	/// then schedules itself again.
	/// </summary>
	private static void updateFlyTarget(Transform transform, float duration, Rect area, float maxDistance, float minRange, TweenCallback tweenCB = null)
	{
		Vector3 target = Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(area.x, area.width), UnityEngine.Random.Range(area.y, area.height)));
		while(Vector3.Distance(target, transform.position) <= minRange)
		{
			target = Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(area.x, area.width), UnityEngine.Random.Range(area.y, area.height)));
		}
		target = new Vector3(target.x, target.y, 0);
		float dist = Vector3.Distance(transform.position, target)/maxDistance;
		transform.DOMove(target, duration*dist).OnStepComplete(()=>updateFlyTarget(transform, duration, area, maxDistance, minRange, tweenCB)).OnComplete(tweenCB).SetEase(Ease.InOutSine);
	}

	public static void unPause(ImageObject image)
	{
		// Resumes every paused tween targeting the image's transform, undoing pauseIdle; tweens on
		// the SpriteRenderer are not affected.
		image.transform.DOPlay();
	}
}
