/*
 * Holds the Inspector data for a scene element and drives that element's life cycle.
 * AnimationInformation, ParticleInformation and SoundInformation are grouped in ElementInfo.
 * ImageObject waits for GameScene to finish starting, plays the start tween, then loops an idle
 * tween with idle particles and sound. It answers clicks with sound, a click tween, particles and
 * an optional popup. At scene end, playDone runs the end tween and reports to
 * GameScene.animationDone, which counts elements toward the scene change.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

/// <summary>
/// Defaults mean no animation, a 1 s duration, and an idle tween that is not paused.
/// </summary>
[Serializable]
public class AnimationInformation
{
    public ImplementedAnimations animation;
    public ImplementedUIAnimations animationUI;
    public float animationTime;
    public bool pauseIdle;

    public AnimationInformation()
    {
        animation = ImplementedAnimations.None;
        animationUI = ImplementedUIAnimations.None;
        animationTime = 1.0f;
        pauseIdle = false;
    }
}

[Serializable]
public class ParticleInformation
{
    public GameObject particleObject;
    ParticleSystem _particle;
    public bool loop = false;

    public ParticleInformation(bool loop)
    {
        particleObject = null;
        this.loop = loop;
    }

    /// <summary>
    /// The first get with a prefab set instantiates it once and caches it. All renderers, including
    /// inactive children, get sortingOrder 32764 so the particles draw above lower-ordered sprites.
    /// The loop flag is copied to every child system. With no prefab, the getter returns whatever
    /// is cached, which is null unless the setter stored something.
    /// </summary>
    public ParticleSystem Particle
    {
        get
        {
            if (particleObject != null && _particle == null)
            {
                _particle = UnityEngine.Object.Instantiate(particleObject).GetComponent<ParticleSystem>();
                Renderer[] renderers = _particle.GetComponentsInChildren<Renderer>(true);
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].sortingOrder = 32764;
                }
                ParticleSystem[] particleSystems = _particle.GetComponentsInChildren<ParticleSystem>(true);
                for (int i = 0; i < particleSystems.Length; ++i)
                {
                    particleSystems[i].loop = loop;
                }
            }
            return _particle;
        }
        set
        {
            _particle = value;
        }
    }
}


[Serializable]
public class SoundInformation
{
    public AudioClip clip;
    public float volume;

    public SoundInformation()
    {
        clip = null;
        volume = 1.0f;
    }
}

[Serializable]
public class ElementInfo
{

    public SoundInformation idleSound;
    public SoundInformation clickSound;

    public AnimationInformation startAnimation;
    public AnimationInformation endAnimation;
    public AnimationInformation idleAnimation;
    public AnimationInformation clickAnimation;
    public AnimationInformation popupShowAnimation;
    public AnimationInformation popupHideAnimation;

    /// <summary>
    /// The click particle is built non-looping and the idle particle looping, through the
    /// ParticleInformation constructor.
    /// </summary>
    public ParticleInformation onClick;
    public ParticleInformation onIdle;

    public bool showPopupOnClick = false;

    /// <summary>
    /// Hidden from the Inspector; while it stays null, no popup opens even if showPopupOnClick is
    /// true.
    /// </summary>
    [HideInInspector]
    public GameObject popup;

    public ElementInfo()
    {
        idleSound = new SoundInformation();
        clickSound = new SoundInformation();

        startAnimation = new AnimationInformation();
        endAnimation = new AnimationInformation();
        idleAnimation = new AnimationInformation();
        clickAnimation = new AnimationInformation();
        popupShowAnimation = new AnimationInformation();
        popupHideAnimation = new AnimationInformation();

        onClick = new ParticleInformation(false);
        onIdle = new ParticleInformation(true);

    }

    /// <summary>
    /// The setter discards the value, so these properties can only be read.
    /// </summary>
    public ParticleSystem onClickParticle
    {
        get { return onClick.Particle; }
        set { }
    }

    public ParticleSystem onIdleParticle
    {
        get { return onIdle.Particle; }
        set { }
    }

}

public class ImageObject : MonoBehaviour
{

    public ElementInfo elementInfo;

    /// <summary>
    /// Cleared while a click tween runs so overlapping clicks start no second click tween.
    /// </summary>
    [HideInInspector]
    public bool clickAnimationFinished = true;

    SpriteRenderer _sprite;
    /// <summary>
    /// Stays false until the start tween ends, so clicks before then play no click tween.
    /// </summary>
    bool startAniamtionFinished = false;


    AudioSource aSourceClick;
    AudioSource aSourceIdle;

    public bool startInvisible = false;

    GameObject popupCollider;

    public bool playingIdle = false;

    public SpriteRenderer sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<SpriteRenderer>();
            }

            return _sprite;
        }
        set
        {
            _sprite = value;
        }
    }

    /// <summary>
    /// The sprite is hidden only while waiting; once GameScene is ready, it is shown even if
    /// startInvisible was set.
    /// </summary>
    IEnumerator Start()
    {
        sprite.enabled = !startInvisible;

        GameScene gameScene = GameScene.instance;

        while (!gameScene.isStartDone)
        {
            yield return null;
        }

        sprite.enabled = true;

        if (elementInfo.startAnimation.animation != ImplementedAnimations.None)
        {
            TweenAnimation.animate(this, elementInfo.startAnimation.animation, elementInfo.startAnimation.animationTime, 0, onStartTweenDone, false);
        }
        else
        {

            onStartTweenDone();
        }


        // An AudioSource is added only when a clip is assigned. The click volume ignores the Sound
        // setting because OnMouseDown checks it at play time. The idle source is muted here if
        // Sound is 0 and is not updated later.
        if (elementInfo.clickSound.clip)
        {
            aSourceClick = gameObject.AddComponent<AudioSource>();
            aSourceClick.clip = elementInfo.clickSound.clip;
            aSourceClick.volume = elementInfo.clickSound.volume;
        }

        if (elementInfo.idleSound.clip)
        {
            aSourceIdle = gameObject.AddComponent<AudioSource>();
            aSourceIdle.clip = elementInfo.idleSound.clip;
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                aSourceIdle.volume = elementInfo.idleSound.volume;
            }
            else
            {
                aSourceIdle.volume = 0.0f;
            }
            aSourceIdle.loop = true;
            aSourceIdle.Play();
        }

        // Counted only after the wait and setup, so an element whose Start has not reached this
        // point is not awaited by animationDone.
        GameScene.instance.incrImageCount();
    }

    void onStartTweenDone()
    {
        startAniamtionFinished = true;

        playIdle();

        // The idle particle is parented to this element at its local origin and played together
        // with its children.
        ParticleSystem ps = elementInfo.onIdleParticle;
        if (ps)
        {
            ps.transform.parent = transform;
            ps.transform.localPosition = Vector3.zero;
            ps.Play(true);
        }
    }

    void OnMouseDown()
    {
        if (aSourceClick && PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            aSourceClick.Play();
        }

        // Sound and particles play on every click, but a click tween needs all three conditions
        // true.
        if (elementInfo.clickAnimation.animation != ImplementedAnimations.None && clickAnimationFinished && startAniamtionFinished)
        {
            TweenAnimation.animate(this, elementInfo.clickAnimation.animation, elementInfo.clickAnimation.animationTime, 0, onClickDone, elementInfo.clickAnimation.pauseIdle);
            clickAnimationFinished = false;
        }

        ParticleSystem ps = elementInfo.onClickParticle;
        if (ps)
        {
            ps.transform.parent = transform;
            ps.transform.localPosition = Vector3.zero;
            ps.Play(true);
        }

        if (elementInfo.showPopupOnClick)
        {
            PopupCollider scriptPopupCollider = GameScene.instance.popupCollider;

            // A popup opens only when there is no PopupCollider or its previous popup has finished
            // hiding. The collider is given the popup and its hide animation so it can close it
            // later, and receives onOpenDone when the show tween ends.
            if (elementInfo.popup != null && (scriptPopupCollider == null || scriptPopupCollider.hideAnimationFinished))
            {


                if (scriptPopupCollider != null)
                {
                    scriptPopupCollider.registerPopup(elementInfo.popup, elementInfo.popupHideAnimation);
                    scriptPopupCollider.gameObject.SetActive(true);
                }

                elementInfo.popup.SetActive(true);
                TweenAnimation.animateUI(elementInfo.popup, elementInfo.popupShowAnimation.animationUI, elementInfo.popupShowAnimation.animationTime, 0, scriptPopupCollider != null ? scriptPopupCollider.onOpenDone : (TweenCallback)null, elementInfo.popupShowAnimation.pauseIdle);
            }

        }

    }

    void onClickDone()
    {
        clickAnimationFinished = true;
        // The idle tween is resumed only if the click tween was set to pause it.
        if (elementInfo.clickAnimation.pauseIdle)
        {
            TweenAnimation.unPause(this);
        }

    }

    public void playDone()
    {
        if (elementInfo.endAnimation.animation != ImplementedAnimations.None)
        {
            // The end tween is always passed pauseIdle true, and the assignment also leaves
            // endAnimation.pauseIdle stored as true.
            TweenAnimation.animate(this, elementInfo.endAnimation.animation, elementInfo.endAnimation.animationTime, 0,
                donePlayingEndAnimation, elementInfo.endAnimation.pauseIdle = true);
        }
        else
        {
            // With no end animation, the element reports at once so GameScene's count can still
            // reach imageCount.
            GameScene.instance.animationDone();
        }
    }

    void donePlayingEndAnimation()
    {
        GameScene.instance.animationDone();
    }

    public void playIdle()
    {
        if (elementInfo.idleAnimation.animation != ImplementedAnimations.None)
        {
            // Passes -1 where the other tweens pass 0, and no callback.
            TweenAnimation.animate(this, elementInfo.idleAnimation.animation, elementInfo.idleAnimation.animationTime, -1, null, false);

        }
    }
}
