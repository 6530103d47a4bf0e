/*
 * Runs a tappable sprite that enters the screen, moves by coroutines and is recycled instead of
 * destroyed. Awake caches components, saves the sprite's colour, scale and up vector, and reads
 * the camera's world-space edges. It also adds an AudioSource for each configured clip and parents
 * the particles under the object. OnEnable restarts movement, sound and idle effects, while
 * OnDisable resets lives and moves a non-child object to its next entry point. Each tap spends a
 * life; the last one scores, plays death effects and leads through Disable or straight to
 * ReturnObject, which either parents a child object back under childObj or adds a non-child to
 * SpawnManager.loadedOb. An object marked isChild stays parented under childObj and inactive until
 * a dying non-child unparents its childObj, moves it to the death spot and activates it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PoppableObject : MonoBehaviour {

    /// <summary>
    /// Picks both the entry point in SetStartPos and the coroutine in StartMove: None and Random
    /// start inside the screen and are retired after lifeTime, while the edge directions start just
    /// beyond one edge and are retired once past the opposite one.
    /// </summary>
    public enum MoveDir { None, Random, Up, Down, Left, Right };//None mean stay 
    /// <summary>
    /// Used only by StartMoveChild; the diagonal values run two of the straight-line coroutines
    /// side by side.
    /// </summary>
    public enum MoveDirChild { None, Random, Up, Down, Left, Righ, UpLeft, UpRight, DownLeft, DownRight };

    [HideInInspector]
    public int points = 1;

    [HideInInspector]
    public float speed = 3f;
    [HideInInspector]
    public float timeBetweenSpawn = 2f;
    [HideInInspector]
    public int minusScoreAmount = 2;
    [HideInInspector]
    public MoveDir moveDir = MoveDir.Up;
    [HideInInspector]
    public MoveDirChild moveDirChild = MoveDirChild.Random;
    [HideInInspector]
    public int life = 1;
    [HideInInspector]
    public float lifeTime = 5f;

    [HideInInspector]
    public float spawnDelay;
    [HideInInspector]
    public bool minusScore;
    [HideInInspector]
    public bool isChild;
    private Camera cam;
    private Vector3 startPos;
    Vector3 randomDestination;
    [HideInInspector]
    public Vector2 obSize;
    /// <summary>
    /// Camera edges in world space, packed as left, right, bottom, top in x, y, z, w, and filled
    /// once in Awake.
    /// </summary>
    Vector4 screenBounds;
    private ScoreManager scoreManager;
    [HideInInspector]
    private int livesLeft;
    [HideInInspector]
    public bool hasLife;
    ImageObject imageObject;
    /// <summary>
    /// Cleared by OnDisable so that the next OnEnable starts a fresh movement for a non-child
    /// object.
    /// </summary>
    bool moving;

    //audio
    [HideInInspector]
    public SoundInformation deathSound;
    /// <summary>
    /// Each AudioSource is created in CheckAudio only when its clip is set, so any of them may be
    /// null; PlayAudio and StopAudio test for that.
    /// </summary>
    AudioSource deathAudioSource;
    [HideInInspector]
    public SoundInformation clickSound;
    AudioSource clickAudioSource;
    [HideInInspector]
    public SoundInformation idleSound;
    AudioSource idleAudioSource;

    //animation
    [HideInInspector]
    public AnimationInformation deathAnim;
    [HideInInspector]
    public AnimationInformation idleAnim;
    [HideInInspector]
    public AnimationInformation clickAnim;

    //particle 
    //--------------------------------
    [HideInInspector]
    public ParticleInformation onIdle;
    [HideInInspector]
    public ParticleInformation onClick;
    [HideInInspector]
    public ParticleInformation onDeath;

    /// <summary>
    /// Assigning to these properties has no effect; they only read the ParticleSystem held by the
    /// matching ParticleInformation.
    /// </summary>
    public ParticleSystem onIdleParticle {
        get { return onIdle.Particle; }
        set { }
    }
    public ParticleSystem onClickParticle
    {                
        get { return onClick.Particle; }
        set { }
    }
    public ParticleSystem onDeathParticle
    {        
        get { return onDeath.Particle; }
        set { }
    }

    //only for the popable parent object 
    [HideInInspector]
    public bool hasChild;
    [HideInInspector]
    public GameObject childObj;

    //--------------------------------

    //for reuesable
    private Vector3 scaleBackup;
    /// <summary>
    /// Holds the up vector, not a rotation; Backup turns the current up vector back onto it.
    /// </summary>
    private Vector3 rotationBackup;
    private Color colorBackup;

    //Componnect
    private SpriteRenderer rend;
    private Collider2D collider;

    // Use this for initialization
    void Awake () {
        // A child without a holder is destroyed, but Destroy takes effect at the end of the frame,
        // so the rest of Awake still runs.
        if(isChild && childObj == null ){
            Destroy(this.gameObject);
        }

        rend = GetComponent<SpriteRenderer>();
        collider = GetComponent<Collider2D>();
        imageObject = GetComponent<ImageObject>();
		scoreManager = FindObjectOfType<ScoreManager>();
		cam = FindObjectOfType<Camera>();
                	
        // Order matters: SetBackup needs rend and GetScreenBounds needs cam, and the bounds must
        // exist before any placement or movement uses them.
        SetBackup();
        GetScreenBounds();
        CheckAudio();
        SetUpParticles();
    }

    void Start()
    {
        moving = true;
        if (!isChild)
        {
            // Only the first placement happens here; later ones happen in OnDisable, so a pooled
            // object is already at its entry point when it is re-enabled.
            SetStartPos(moveDir);
        }
        else
        {
            if (childObj != null)
            {
                // The child waits under childObj, inactive, until a parent's ReturnObject releases
                // it.
                transform.parent = childObj.transform;
                transform.position = Vector3.zero;
                gameObject.SetActive(false);
            }
        }

        if (idleAnim.animation != ImplementedAnimations.None)
        {
            // Idle passes -1 here, where the one-shot click and death animations pass 0.
            TweenAnimation.animate(imageObject, idleAnim.animation, idleAnim.animationTime, -1, null, false);
        }
    }
	
    private void OnEnable()
    {
        PlayAudio("Idle");
        if (!collider.enabled)
        {
            collider.enabled = true;
        }

        livesLeft = life;
        // A non-child restarts only if OnDisable cleared moving; every other case, including a
        // non-child still flagged as moving, goes to StartMoveChild with moveDirChild.
        if (!moving && !isChild)
        {
            StartMove(moveDir);
            moving = true;
        }
        else
        {
            StartMoveChild(moveDirChild);
        }

        if (onIdleParticle)
        {
            onIdleParticle.gameObject.SetActive(true);
        }

        if(idleAnim.animation != ImplementedAnimations.None)
        {
            TweenAnimation.animate(imageObject, idleAnim.animation, idleAnim.animationTime, -1, null, false);
        }
    }

    private void OnDisable()
    {
        livesLeft = life;
        moving = false;
        if (!isChild)
        {
            // Placing the object at its next entry point now means it appears in the right place
            // when it is next activated.
            SetStartPos(moveDir);
        }

        StopAudio("All");
        if (onIdleParticle)
        {
            onIdleParticle.gameObject.SetActive(false);
        }
    }

    private void SetBackup()
    {
        // Captured once in Awake so that Backup can undo the tint, fades and scaling left by
        // animations or by Disable's zero alpha before reuse.
        colorBackup = rend.color;
        scaleBackup = transform.localScale;
        rotationBackup = transform.up;
    }

    private void Backup()
    {
        rend.color = colorBackup;
        transform.localScale = scaleBackup;
        // Rotates from the current up vector to the saved one, which undoes the turning done by
        // MoveRandom.
        transform.rotation = Quaternion.FromToRotation(transform.up, rotationBackup) * transform.rotation;
    }

	private void SetUpParticles()
	{
        // Each particle is parented at the object's centre and left inactive; since playOnAwake is
        // set, activating its GameObject later is what plays it.
        if (onIdleParticle)
        {
            onIdleParticle.transform.parent = transform;
            onIdleParticle.transform.localPosition = Vector3.zero;
            onIdleParticle.playOnAwake = true;
            // Only the idle particle loops; the click and death particles play once.
            onIdleParticle.loop = true;
            onIdleParticle.gameObject.SetActive(false);

        }

        if (onClickParticle)
        {
            onClickParticle.playOnAwake = true;
            onClickParticle.transform.parent = transform;
            onClickParticle.transform.localPosition = Vector3.zero;
            onClickParticle.loop = false;
            onClickParticle.gameObject.SetActive(false);
        }

        if (onDeathParticle)
        {
            onDeathParticle.playOnAwake = true;
            onDeathParticle.transform.parent = transform;
            onDeathParticle.transform.localPosition = Vector3.zero;
            onDeathParticle.loop = false;
            onDeathParticle.gameObject.SetActive(false);
        }
	}

	private void CheckAudio()
	{
        // One AudioSource is added for each configured clip, so up to three sources share this
        // GameObject, and only the idle one loops.
        if (deathSound.clip)
        {
            deathAudioSource = gameObject.AddComponent<AudioSource>();
            deathAudioSource.clip = deathSound.clip;
            deathAudioSource.volume = deathSound.volume;
            deathAudioSource.playOnAwake = false;
            deathAudioSource.loop = false;
        }
        if (idleSound.clip)
        {
            idleAudioSource = gameObject.AddComponent<AudioSource>();
            idleAudioSource.clip = idleSound.clip;
            idleAudioSource.volume = idleSound.volume;
            idleAudioSource.playOnAwake = false;
            idleAudioSource.loop = true;
        }
        if (clickSound.clip)
        {
            clickAudioSource = gameObject.AddComponent<AudioSource>();
            clickAudioSource.clip = clickSound.clip;
            clickAudioSource.volume = clickSound.volume;
            clickAudioSource.playOnAwake = false;
            clickAudioSource.loop = false;
        }
	}

	private void PlayAudio(string audioType)
	{
		// Matches the exact strings "Click", "Idle" and "Death"; any other string, or a missing
		// source, plays nothing.
		if(audioType == "Click" && clickAudioSource)
		{
            clickAudioSource.Play();
		}
        if (audioType == "Idle" && idleAudioSource)
        {
            idleAudioSource.Play();
        }
        if (audioType == "Death" && deathAudioSource)
        {
            deathAudioSource.Play();
        }
	}

	private void StopAudio(string audioType)
	{
		if(audioType == "Click" && clickAudioSource)
		{
			clickAudioSource.Stop();
		}
		if(audioType == "Idle" && idleAudioSource)
		{
			idleAudioSource.Stop();
		}
		if(audioType == "Death" && deathAudioSource)
		{
			deathAudioSource.Stop();
		}
		// "All" stops every source that exists, whatever the individual checks above did.
		if(audioType == "All")
		{
			if(clickAudioSource)
			{
				clickAudioSource.Stop();
			}
			if(idleAudioSource)
			{
				idleAudioSource.Stop();
			}
			if(deathAudioSource)
			{
				deathAudioSource.Stop();
			}
		}
	}

	private void GetScreenBounds()
	{
		// Viewport (0,0) is the bottom-left corner and (1,1) the top-right; only the x of the
		// first two points and the y of the last two are kept.
		var left = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		var right = cam.ViewportToWorldPoint(new Vector3(1f, 0f, 0f));

		var bottom = cam.ViewportToWorldPoint(new Vector3(0, 0f, 0f));
		var top = cam.ViewportToWorldPoint(new Vector3(0f, 1f, 0f));

        // For example, an orthographic camera at the origin with size 5 and a 16:9 view gives
        // about (-8.89, 8.89, -5, 5).
        screenBounds = new Vector4(left.x, right.x, bottom.y, top.y);
    }

    private void StartMoveChild(PoppableObject.MoveDirChild moveDirChild)
    {
        switch (moveDirChild)
        {
            // None starts no coroutine, so the object stays where it is until it is tapped away.
            case MoveDirChild.None:
                //None
                break;
            // Random picks a first target, wanders, and is retired after lifeTime with the penalty
            // flag set; the other directions end only when they pass an edge.
            case MoveDirChild.Random:
                //Random
                SetRandomPosition();
                StartCoroutine(MoveRandom());
                StartCoroutine(Disable(lifeTime, true, false, false));
                break;
            case MoveDirChild.Up:
                //Up
                StartCoroutine(MoveUp());
                break;
            case MoveDirChild.Down:
                //Down
                StartCoroutine(MoveDown());
                break;
            case MoveDirChild.Left:
                //Left
                StartCoroutine(MoveLeft());
                break;
            case MoveDirChild.Righ:
                //Right
                StartCoroutine(MoveRight());
                break;
            case MoveDirChild.UpLeft:
                //Up and Left
                StartCoroutine(MoveUp());
                StartCoroutine(MoveLeft());
                break;
            case MoveDirChild.UpRight:
                //Up and right
                StartCoroutine(MoveUp());
                StartCoroutine(MoveRight());
                break;
            case MoveDirChild.DownLeft:
                //down and left
                StartCoroutine(MoveDown());
                StartCoroutine(MoveLeft());
                break;
            case MoveDirChild.DownRight:
                //down and right
                StartCoroutine(MoveDown());
                StartCoroutine(MoveRight());
                break;

        }
    }

    public void StartMove(PoppableObject.MoveDir moveDir){
		switch(moveDir){
			// None only schedules the lifeTime return, and the object stays where SetStartPos
			// placed it.
			case MoveDir.None:
				//None
                StartCoroutine(Disable(lifeTime, true, false, false));
				break;
			case MoveDir.Up:
				//Up
				StartCoroutine(MoveUp());
            break;
			case MoveDir.Down:
				//Down
				StartCoroutine(MoveDown());
            break;
			case MoveDir.Right:
				//Right
				StartCoroutine(MoveRight());
            break;
			case MoveDir.Left:
				//Left
				StartCoroutine(MoveLeft());
            break;
			case MoveDir.Random:
				//Random
				SetRandomPosition();
				StartCoroutine(MoveRandom());
                StartCoroutine(Disable(lifeTime, true, false, false));
				break;

		}
	}

	/// <summary>
	/// With bounds (-8.89, 8.89, -5, 5) and obSize (1,1), Up starts at y = -6 with x between -7.89
	/// and 7.89, while Random and None pick both coordinates inside that inner box.
	/// </summary>
	public void SetStartPos(PoppableObject.MoveDir moveDir){
		switch(moveDir){
			case MoveDir.Random:
				//Random
				startPos = new Vector3(Random.Range(screenBounds.x + obSize.x, screenBounds.y - obSize.x),
            	                     Random.Range(screenBounds.z + obSize.y, screenBounds.w - obSize.y));
				transform.position = startPos;
				break;
			case MoveDir.None:
				//None
				startPos = new Vector3(Random.Range(screenBounds.x + obSize.x, screenBounds.y - obSize.x),
				                       Random.Range(screenBounds.z + obSize.y, screenBounds.w - obSize.y));
				transform.position = startPos;
				break;
			case MoveDir.Up:
				//Up
				startPos = new Vector3(Random.Range(screenBounds.x + obSize.x, screenBounds.y - obSize.x), screenBounds.z - obSize.y);
				transform.position = startPos;
				break;
			case MoveDir.Down:
				//Down
				startPos = new Vector3(Random.Range(screenBounds.x + obSize.x, screenBounds.y - obSize.x), screenBounds.w + obSize.y);
				transform.position = startPos;
				break;
			case MoveDir.Right:
				//Right
				startPos = new Vector3(screenBounds.x - obSize.x, Random.Range(screenBounds.w - obSize.y, screenBounds.z + obSize.y));
				transform.position = startPos;
				break;
			case MoveDir.Left:
				//Left
				startPos = new Vector3(screenBounds.y + obSize.x, Random.Range(screenBounds.w - obSize.y, screenBounds.z + obSize.y));
				transform.position = startPos;
				break;

		}		
	}

    void OnMouseDown()
    {      
        // The life is spent before the goal check, so taps after the goal still count livesLeft
        // down but trigger no effects.
        livesLeft--;
        bool goal = false;
        if(scoreManager != null)
        {
            goal = scoreManager.goalReached;
        }
        if (!goal)
        {
            if (livesLeft > 0)
            {
                PlayAudio("Click");
                if (onClickParticle)
                {
                    onClickParticle.gameObject.SetActive(true);
                }

                if (clickAnim.animation != ImplementedAnimations.None)
                {
                    TweenAnimation.animate(imageObject, clickAnim.animation, clickAnim.animationTime, 0, null, true);
                }
            }
            else
            {
                // A dying object stops moving, so no edge or lifetime return can overtake its death.
                StopAllCoroutines();
                PlayAudio("Death");
                StopAudio("Idle");
                if (onIdleParticle)
                {
                    onIdleParticle.Stop(true);
                    onIdleParticle.gameObject.SetActive(false);
                }
                if (scoreManager != null)
                {
                    scoreManager.IncrScore(points);
                }
                // The return delay comes from the first available of the death animation time, the
                // death clip length and the death particle duration, and with none of them the
                // object returns at once; every death path passes minus false and releaseChild
                // true, so the object is never penalised and its child is always released.
                if (deathAnim.animation != ImplementedAnimations.None)
                {
                    // The collider goes off so the animation cannot be tapped into a second death.
                    collider.enabled = false;
                    TweenAnimation.animate(imageObject, deathAnim.animation, deathAnim.animationTime, 0, null, true);
                    StartCoroutine(Disable(deathAnim.animationTime, false, false, true));
                }
                else if (deathAudioSource && deathSound.clip)
                {
                    // The sound and particle paths set zeroAlpha, which hides the sprite and
                    // disables its collider while they finish; for example, a 1.5 s clip hides the
                    // object and returns it 1.5 s later.
                    StartCoroutine(Disable(deathSound.clip.length, false, true, true));
                }
                else if (onDeathParticle)
                {
                    StartCoroutine(Disable(onDeathParticle.duration, false, true, true));
                }
                else
                {
                    ReturnObject(false, true);
                }

                if (onDeathParticle)
                {
                    onDeathParticle.gameObject.SetActive(true);
                    // The death particle is detached so it keeps playing at the death spot;
                    // ReturnObject parents it back and recentres it.
                    onDeathParticle.transform.parent = null;
                }
            }
        }
    }

    void SetRandomPosition()
    {
        // The target always stays obSize inside every edge.
        randomDestination = new Vector3(Random.Range(screenBounds.x + obSize.x, screenBounds.y - obSize.x),
                               Random.Range(screenBounds.z + obSize.y, screenBounds.w - obSize.y));
    }
    
    IEnumerator MoveRandom()
    {
        while (true) {

			Vector3 directionUp = transform.up;
			Vector3 targetDirection = randomDestination - transform.position;

			Quaternion targetRotation = Quaternion.FromToRotation(directionUp, targetDirection) * transform.rotation;
			// Zeroing x and y keeps the turn about the z axis, so the sprite only spins in the
			// screen plane.
			targetRotation.x = 0 ;
			targetRotation.y = 0 ;
			// The Slerp fraction is speed times deltaTime; at speed 3 and 60 fps that is 0.05 of
			// the remaining angle each frame, so the heading eases toward the target.
			transform.localRotation = Quaternion.Slerp(transform.rotation, targetRotation, speed* Time.deltaTime);

			transform.position = Vector3.MoveTowards(transform.position, randomDestination, speed * Time.deltaTime);

			// MoveTowards lands exactly on the target once it is within one step, so this test is
			// reached and a new target is chosen.
			if (transform.position == randomDestination){
				SetRandomPosition();
			}


			yield return null;
		}
    }

    /// <summary>
    /// The point 200 units up only sets the direction; the loop ends once y passes top plus
    /// obSize.y, and ReturnObject then applies the penalty for escaping. With speed 3, top 5 and
    /// obSize 1, a start at -6 needs about 4 s.
    /// </summary>
    IEnumerator MoveUp(){
		Vector3 destination = transform.position;
		destination.y += 200;
		float ceiling = screenBounds.w + obSize.y;
		while (transform.position.y <= ceiling)
        {
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(0);
        ReturnObject(true, false);
	}
    IEnumerator MoveDown()
    {
		Vector3 destination = transform.position;
		destination.y -= 200;
		float limit = screenBounds.z - obSize.y;
		while (transform.position.y >= limit)
        {
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(0);
        ReturnObject(true, false);
	}
    IEnumerator MoveLeft()
    {        
		Vector3 destination = transform.position;
		destination.x -= 200;
		float limit = screenBounds.x - obSize.x;
		while (transform.position.x >= limit)
        {
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(0);
        ReturnObject(true, false);
	}
    IEnumerator MoveRight()
    {        
		Vector3 destination = transform.position;
		destination.x += 200;
		float limit = screenBounds.y + obSize.x;
		while (transform.position.x <= limit)
        {
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(0);
        ReturnObject(true, false);
	}

	/// <summary>
	/// Hides the click particle at once; with zeroAlpha, the sprite turns transparent white and
	/// cannot be tapped while the sound or particle finishes.
	/// </summary>
	IEnumerator Disable(float delay, bool minus, bool zeroAlpha, bool releaseChild){
        if (onClickParticle)
        {
            onClickParticle.gameObject.SetActive(false);
        }
        if (zeroAlpha) {
            Color newAlpha = Color.white;
            newAlpha.a = 0f;
            rend.color = newAlpha;
            collider.enabled = false;
        }

        yield return new WaitForSeconds(delay);
        ReturnObject(minus, releaseChild);
        // Turns the collider back on after the death-animation or zeroAlpha paths disabled it.
        collider.enabled = true;
    }

    /// <summary>
    /// Recycles the object: it parks the death particle back under this object, applies any
    /// penalty, releases childObj, then parents a child back or pools a non-child, deactivates it
    /// (which runs OnDisable) and restores its look.
    /// </summary>
    private void ReturnObject(bool minus, bool releaseChild)
    {
        if (onDeathParticle)
        {
            onDeathParticle.gameObject.SetActive(false);
            onDeathParticle.transform.parent = transform;
            onDeathParticle.transform.localPosition = Vector3.zero;
        }

        if (minusScore && minus && scoreManager != null)
        {
            scoreManager.IncrScore(-minusScoreAmount);
        }
        if (releaseChild && !isChild && childObj != null)
        {
            childObj.transform.parent = null;
            childObj.transform.position = transform.position;
            childObj.SetActive(true);
        }
        if (isChild)
        {
            transform.parent = childObj.transform;
        }
        else
        {
            SpawnManager spawnManager = FindObjectOfType<SpawnManager>();
            // Each non-child return looks up the SpawnManager again and adds this object to its
            // loadedOb list for reuse.
            spawnManager.loadedOb.Add(this.gameObject);
        }
        gameObject.SetActive(false);
        // Backup runs after deactivation, so the saved tint, scale and up vector are restored
        // before the next OnEnable.
        Backup();
    }


}
