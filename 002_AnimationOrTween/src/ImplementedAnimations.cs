/// <summary>
/// Animation kinds grouped by the inline comments into entry, exit, idle and auto. Values are
/// implicit, so None is 0, and inserting a member renumbers every later one.
/// </summary>
public enum ImplementedAnimations
{
    // entry
    None,
    FadeIn, BlobIn, BounceIn,
    ElasticScaleIn, SlideInFromLeft, SlideInFromRight,
    SlideInFromTop, SlideInFromBottom,

    // exit
    FadeOut, ElasticScaleOut, BounceOut,
    SlideOutToLeft, SlideOutToRight, SlideOutToTop,
    SlideOutToBottom,

    // idle
    Blink, Swing, Pulsate, PulsateStrong,
    Smoke, Squeeze, RotateCW, RotateCCW,
    Shake, RotateArround, RandomFly, FlyInSmallArea,

    // auto
    FadeOutAndBack,
    SlideFromBottomToTop, SlideFromTopToBottom,
    SlideFromLeftToRight, SlideFromRightToleft,
    WavySlideToBottom, WaveSlideToTop, WavySlideToLeft,
    WaveSlideToRight, HideOnClick
}
