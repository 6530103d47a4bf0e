using UnityEngine;
using System.Collections;

/// <summary>
/// Pickup that adds scoreGiven to the ScoreManager on Player contact, then plays optional effects
/// and hides itself.
/// </summary>
public class CollectableObject : MonoBehaviour {

	[HideInInspector]public SoundInformation pickSound;
	private AudioSource pickAudioSource;

	[HideInInspector]public SoundInformation idleSound;
	private AudioSource idleAudioSource;

	[HideInInspector]public AnimationInformation pickAnim;
	[HideInInspector]public AnimationInformation idleAnim;

	[HideInInspector]public ParticleInformation onIdle;
	public ParticleSystem onIdleParticle {
		get{
			return onIdle.Particle;
		}
		// The setter is empty: assignments are dropped, and the particle comes from the
		// information fields.
		set{
		}
	}
	[HideInInspector]public ParticleInformation onPick;
	public ParticleSystem onPickParticle{
		get{
			return onPick.Particle;
		}
		set{
		}
	}
	ImageObject imageObject;
	SpriteRenderer rend;
	Collider2D collider;
	[HideInInspector]public int scoreGiven = 1;

	void Awake ()  {
		rend = GetComponent <SpriteRenderer>();
		collider = GetComponent <Collider2D>();
		imageObject = GetComponent <ImageObject>();
		CheckAudio();
		SetUpParticles();
	}

	void Start  () {
		//If there is an idle sound, play it on loop
		if (idleAudioSource && idleSound.clip) {
			idleAudioSource.Play ();
		}

		if (idleAnim.animation != ImplementedAnimations.None) {
			// A loop count of -1 keeps the idle animation repeating.
			TweenAnimation.animate (imageObject, idleAnim.animation, idleAnim.animationTime, -1, null, false);
		}

		//If there's an idle particle, play it
		if (onIdleParticle) {
			onIdleParticle.gameObject.SetActive (true);
		}
	}

	//Check to see if the assigned sounds are assigned, then assign them to an audiosource
	void CheckAudio  () {
		if (pickSound.clip) {
			//AudioSource
			pickAudioSource = gameObject.AddComponent <AudioSource>();
			pickAudioSource.clip = pickSound.clip;
			pickAudioSource.volume = pickSound.volume;
			pickAudioSource.playOnAwake = false;
			// Separate sources let the looping idle sound and the one-shot pick sound play
			// independently.
			pickAudioSource.maxDistance = 2;
			pickAudioSource.loop = false;
		}
		if (idleSound.clip) {
			//AudioSource
			idleAudioSource = gameObject.AddComponent <AudioSource>();
			idleAudioSource.clip = idleSound.clip;
			idleAudioSource.volume = idleSound.volume;
			idleAudioSource.playOnAwake = false;
			idleAudioSource.maxDistance = 2;
			idleAudioSource.loop = true;
		}
	}
	
	void SetUpParticles () {
		//Setup the idle particle system if one is assigned
		if (onIdleParticle) {
			// Both particle systems are parented and hidden here; they play only when enabled
			// later, through playOnAwake.
			onIdleParticle.transform.parent = transform;
			onIdleParticle.transform.localPosition = Vector3.zero;
			onIdleParticle.playOnAwake = true;
			onIdleParticle.loop = true;
			onIdleParticle.gameObject.SetActive (false);
		}
		//Setup the pick particle system if one is assigned
		if (onPickParticle) {
			onPickParticle.playOnAwake = true;
			onPickParticle.transform.parent = transform;
			onPickParticle.transform.localPosition = Vector3.zero;
			onPickParticle.loop = false;
			onPickParticle.gameObject.SetActive (false);
		
		}
	}

	void  OnTriggerEnter2D  ( Collider2D other ) {
		if (other.tag == "Player") {
			//null check
			ScoreManager scoreManager = FindObjectOfType <ScoreManager>();
			if (scoreManager != null) {
				//add to score
				scoreManager.IncrScore (scoreGiven);
			}

			//If an pickParticle is assigned, play it
			if (onPickParticle) {
				// Unparenting keeps the pick particle playing after this object is deactivated.
				onPickParticle.transform.parent = null;
				onPickParticle.transform.position = transform.position;
				onPickParticle.gameObject.SetActive (true);
			}

			//If a pick audio source is assignned, play it 
			if (pickAudioSource && pickSound.clip) {
				pickAudioSource.Play ();
			}

			//There are different ways to remove this from the screen
			//based on whether or not we want to wait for animations and sounds

			//both animations and sounds
			//set the color alpha to zero and wait for the sound and animation to 
			if (pickAnim.animation != ImplementedAnimations.None) {
				TweenAnimation.animate (imageObject, pickAnim.animation, pickAnim.animationTime, 0, null, true);
			}

			if (pickAnim.animation != ImplementedAnimations.None && pickAudioSource && pickSound.clip) {
				
				float delay1 = pickAnim.animationTime;
				// The sound starts with the animation, so the object stays alive for the rest of
				// the clip after the animation ends. A clip shorter than the animation makes this
				// delay negative, and the wait then ends at once.
				float delay2 = pickSound.clip.length - pickAnim.animationTime;
				StartCoroutine (DisableAlfa (delay1, delay2));
			} else if (pickAnim.animation != ImplementedAnimations.None) {
				StartCoroutine (Disable (pickAnim.animationTime));
			} else if (pickAudioSource && pickSound.clip) {
				StartCoroutine (DisableAlfa (0, pickSound.clip.length));
			} else { //else we just disable it - no sound or animation to wait for
				gameObject.SetActive (false);
			}
		}
	}

	//Disable gameobject after delay x
	IEnumerator Disable (float delay) {
		//first disable the idle particle
		if (onIdleParticle) {
			onIdleParticle.gameObject.SetActive (false);
		}

		//disable the collider (if it isn't already)
		if (collider.enabled) {
			collider.enabled = false;
		}

		yield return new WaitForSeconds (delay);
		gameObject.SetActive (false);
	}

	//Disables the renderer but not the object – waits for delay 1 seconds and then disables object after delay 2.
	//Useful for cases such as coins, where we need to wait both for animation and a sound effect.
	IEnumerator DisableAlfa  ( float delay1 , float delay2 ) {
		if (onIdleParticle) {
			onIdleParticle.gameObject.SetActive (false);
		}
		// Turning off the collider straight away stops a second pickup while the effects finish.
		collider.enabled = false;
		yield return new WaitForSeconds (delay1);
		Color col = Color.white;
		col.a = 0;
		// Hides the sprite without deactivating it, so the pick audio source on this object keeps
		// playing.
		rend.color = col;
		StartCoroutine (Disable (delay2));
	}

}
