/*
 * Drag-and-drop piece that must land on endPoint. Start registers it with GameScene's object
 * count. A drop while overlapping endPoint snaps it there with correct feedback, hides endPoint
 * and decrements the count once. Any other drop tweens it back to its start, with wrong feedback
 * if it was over some other trigger. With needsTool set, clicks are ignored and a ToolDrag object
 * entering the trigger while the mouse is held picks the piece up instead.
 */
using UnityEngine;
using DG.Tweening;

public class DragAndDropObject : MonoBehaviour {
    public GameObject endPoint;

    private float distance;
    private bool dragging;
    private Vector3 offset;
    private Vector3 startPosition;
    private bool entered;
    private bool enteredWrong;
    private bool placed = false;
    private ImageObject imageObject;

    [HideInInspector]
    public SoundInformation wrongSound;

    [HideInInspector]
    public SoundInformation correctSound;

    [HideInInspector]
    public SoundInformation pickUpSound;

    [HideInInspector]
    public ParticleInformation pickUpParticle;

    [HideInInspector]
    public ParticleInformation correctParticle;

    [HideInInspector]
    public ParticleInformation wrongParticle;

    /// <summary>
    /// When true, the piece can only be carried by a ToolDrag and never by clicking it directly.
    /// </summary>
    [HideInInspector]
    public bool needsTool;

    private AudioSource audioSource;

    void Start() {
        imageObject = GetComponent<ImageObject>();

        // One AudioSource is added only if at least one clip exists, and every play path checks
        // its own clip first.
        if(wrongSound.clip != null ||
            correctSound.clip != null ||
            pickUpSound.clip != null) {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = false;
        }

        GameScene.instance.incrObjectCount();
        startPosition = transform.position;
    }

    void OnMouseDown() {
        if(needsTool) {
            return;
        }

        pickup();
    }

    void pickup() {
        if(!placed) {
            startPosition = transform.position;
            distance = Vector3.Distance(transform.position, Camera.main.transform.position);
            Ray planeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 mousePosPlaneWorld = planeRay.GetPoint(distance);
            offset = transform.position - mousePosPlaneWorld;
            dragging = true;
            transform.DOPause();
        }
    }

    void OnMouseUp() {
        if(!placed) {
            dragging = false;

            if(entered) {
                if(correctSound.clip != null) {
                    audioSource.clip = correctSound.clip;
                    // A stored Sound value of 1, the default when unset, uses the configured
                    // volume; any other value plays at volume 0.
                    if(PlayerPrefs.GetInt("Sound", 1) == 1) {
                        audioSource.volume = correctSound.volume;
                    } else {
                        audioSource.volume = 0;
                    }

                    audioSource.Play();
                }

                ParticleSystem ps = correctParticle.Particle;
                if(ps != null) {
                    ps.transform.parent = transform;
                    ps.transform.localPosition = Vector3.zero;
                    ps.Play();
                }

                // Setting placed makes every later mouse and pickup handler a no-op, so the count
                // is decremented only once.
                placed = true;
                transform.DOMove(endPoint.transform.position, 0.4f).OnComplete(onDone);
                // The move tween already holds endPoint's position, so hiding endPoint now does
                // not change where the piece lands.
                endPoint.SetActive(false);
                GameScene.instance.decrObjectCount();
            } else {
                if(enteredWrong) {
                    if(wrongSound.clip != null) {
                        audioSource.clip = wrongSound.clip;
                        if(PlayerPrefs.GetInt("Sound", 1) == 1) {
                            audioSource.volume = wrongSound.volume;
                        } else {
                            audioSource.volume = 0;
                        }

                        audioSource.Play();
                    }

                    ParticleSystem ps = wrongParticle.Particle;
                    if(ps != null) {
                        ps.transform.parent = transform;
                        ps.transform.localPosition = Vector3.zero;
                        ps.Play();
                    }
                }

                // Both a wrong drop and a drop over nothing return the piece to startPosition in
                // 0.5 s and then resume idle.
                transform.DOMove(startPosition, 0.5f).OnComplete(onDone);
            }
        }
    }

    void Update() {
        if(dragging) {
            Ray planeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 mousePosPlaneWorld = planeRay.GetPoint(distance);
            transform.position = mousePosPlaneWorld + offset;

            // A tool pickup starts with the press on another collider, so this object gets no
            // OnMouseUp of its own; release is detected here instead.
            if(needsTool && Input.GetMouseButtonUp(0)) {
                OnMouseUp();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject == endPoint) {
            enteredWrong = false;
            entered = true;
        } else {
            // Only a held mouse, an unplaced piece and a collider carrying ToolDrag can start a
            // tool pickup.
            if(needsTool && !placed && Input.GetMouseButton(0)) {
                ToolDrag t = other.GetComponent<ToolDrag>();
                if(t != null) {
                    // The tool is flagged as busy, and this check keeps a flagged tool from
                    // picking up a second piece.
                    if(!t.isDragging) {
                        t.isDragging = true;

                        if(pickUpSound.clip != null) {
                            audioSource.clip = pickUpSound.clip;
                            if(PlayerPrefs.GetInt("Sound", 1) == 1) {
                                audioSource.volume = pickUpSound.volume;
                            } else {
                                audioSource.volume = 0;
                            }

                            audioSource.Play();
                        }

                        ParticleSystem ps = pickUpParticle.Particle;
                        if(ps != null) {
                            ps.transform.parent = transform;
                            ps.transform.localPosition = Vector3.zero;
                            ps.Play();
                        }

                        // pickup overwrites startPosition with the tool's position, so the
                        // original spot is saved and restored so a failed drop returns the piece
                        // where it began.
                        Vector3 tempStart = transform.position;
                        transform.position = other.transform.position;
                        pickup();
                        startPosition = tempStart;
                        return;
                    }
                }
            }

            // Any non-endPoint trigger, including a tool that could not pick up, marks a wrong
            // drop.
            enteredWrong = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if(other.gameObject == endPoint) {
            entered = false;
        } else {
            // Leaving any non-endPoint collider clears the flag, even if another one still
            // overlaps.
            enteredWrong = false;
        }
    }

    void onDone() {
        imageObject.playIdle();
    }
}
