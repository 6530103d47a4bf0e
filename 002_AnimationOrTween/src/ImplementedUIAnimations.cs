/// <summary>
/// UI animation kinds in entry, exit, idle and auto groups. Shared names carry different values
/// from ImplementedAnimations; for example, FadeOut is 5 here and 9 there.
/// </summary>
public enum ImplementedUIAnimations
{
    // entry
    None,
    FadeIn,
    BlobIn,
    BounceIn,
    ElasticScaleIn,

    // exit
    FadeOut,
    ElasticScaleOut,
    BounceOut,

    // idle
    Blink,
    Swing,
    Pulsate,
    PulsateStrong,
    Squeeze,
    RotateCW,
    RotateCCW,
    Shake,
    RotateArround,
    RandomFly,
    FlyInSmallArea,

    // auto
    FadeOutAndBack,
    HideOnClick,
}
