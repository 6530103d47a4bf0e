/*
 * Lets a DragAndDrawTool paint a mask onto this sprite. While the tool's collider overlaps the
 * sprite and the mouse is held, positions are mapped into the view of a private offscreen camera
 * and appended to a Vectrosity line. That camera renders into a RenderTexture bound to the
 * material's _Alpha texture. Each drawn position also clears nearby points of a grid spread over
 * the sprite, and once the grid is empty GameScene's object count is decremented once. Start
 * builds the camera, texture, grid and sizes that the trigger callbacks rely on.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

public class DragToDraw : MonoBehaviour {
    private VectorLine vectorLine;
    private Vector3 previousPosition;

    /// <summary>
    /// The win grid has (matrixResolution + 1)² points, which is 49 for the default 6.
    /// </summary>
    public int matrixResolution = 6;
    float sizeMod = 1f;
    public float pointWidth = 1f;

    private bool canDraw;
    private bool drawing;
    private float minUnitMove = 0.1f;
    /// <summary>
    /// Movement is compared squared, so with minUnitMove 0.1 a step must exceed 0.01 in squared
    /// length to add a point.
    /// </summary>
    private float sqrMinUnitMove;
    private int pointCount;
    private List<Vector3> poitList;

    [HideInInspector]
    public GameObject cameraPrefab;
    private Camera renderToTexCamera;

    private SpriteRenderer sprite;
    private DragAndDrawTool cachedTool;
    private CircleCollider2D cachedCollider;
    private Vector3 prevDiff;
    private List<Vector2> pointsForWinCondition;
    private RenderTexture renderTexture;

    [HideInInspector]
    public Transform sceneTransform;
    [HideInInspector]
    public int itemIndex;
    [HideInInspector]
    public bool draw;

    [HideInInspector]
    public SoundInformation drawSound;
    private AudioSource drawAudioSource;

    [HideInInspector]
    public ParticleInformation onDraw;

    private ParticleSystem _onDrawParticle;
    public ParticleSystem onDrawParticle {
        get {
            return onDraw.Particle;
        }

        set {

        }
    }

    /// <summary>
    /// Once a line reaches this many points, canDraw blocks further points until the next trigger
    /// entry starts a new line.
    /// </summary>
    int maxPoints = 1000;
    private float lineWidth = 40;
    private float unitSizeInPixels;

    private bool won;

    // LOCAL REFERENCES
    void Start() {
        sprite = GetComponent<SpriteRenderer>();

        GameObject camera = (GameObject)Instantiate(cameraPrefab);
        camera.transform.parent = sceneTransform;
        // Each item's camera sits at its own spot: index 0 at (500, 500), index 1 at (1000, 1000).
        camera.transform.position = new Vector3(500 + (500 * itemIndex), 500 + (500 * itemIndex), 1f);

        renderToTexCamera = camera.GetComponent<Camera>();
        var spriteRatio = sprite.bounds.size.normalized;
        // The texture keeps the sprite's aspect: bounds 4×3 with zero depth normalize to (0.8,
        // 0.6) and give 204×153 pixels.
        renderTexture = new RenderTexture((int)(256 * spriteRatio.x), (int)(256 * spriteRatio.y), 0, RenderTextureFormat.Default);
        renderToTexCamera.targetTexture = renderTexture;
        renderToTexCamera.orthographicSize = Camera.main.orthographicSize;

        if(draw) {
            // The draw flag selects which pair of values is passed to the shader's _Kof and _Sign
            // properties.
            sprite.material.SetFloat("_Kof", 1f);
            sprite.material.SetFloat("_Sign", -1f);
        } else {
            sprite.material.SetFloat("_Kof", 0);
            sprite.material.SetFloat("_Sign", 1f);
        }

        sprite.material.SetTexture("_Alpha", renderTexture);

        poitList = new List<Vector3>(maxPoints);
        sqrMinUnitMove = minUnitMove * minUnitMove;

        makeWinMatrix();

        float width = sprite.bounds.size.x;
        float height = sprite.bounds.size.y;

        int aspectDelta = Mathf.RoundToInt(height / width);
        // aspectDelta is height/width rounded. A value of 1 gives sizeMod 1, 2 gives 0.7 and 0
        // gives 1.6. This scales unitSizeInPixels, which is Screen.height / sqrt(width × height) ×
        // sizeMod × 2.
        sizeMod = 1f - (0.3f * (Mathf.Pow(0.5f, aspectDelta - 1) - 1) / -0.5f);

        // Manual work around retarted Vectrosity line width calculations
        unitSizeInPixels = (Screen.height / Mathf.Sqrt(width * height)) * sizeMod * 2;

        if(drawSound.clip) {
            drawAudioSource = gameObject.AddComponent<AudioSource>();
            drawAudioSource.clip = drawSound.clip;
            if(PlayerPrefs.GetInt("Sound", 1) == 1) {
                drawAudioSource.volume = drawSound.volume;
            } else {
                drawAudioSource.volume = 0;
            }
            drawAudioSource.loop = true;
        }

        won = false;
        GameScene.instance.incrObjectCount();
    }

    void makeWinMatrix() {
        pointsForWinCondition = new List<Vector2>(matrixResolution * matrixResolution);

        // The grid is inset by a fifth of each half-extent: with an x half-extent of 5 it runs
        // from -4 to 4 in steps of 8/6 at resolution 6.
        float xBeginPos = -sprite.bounds.extents.x + (sprite.bounds.extents.x / 5);
        float xEndPos = sprite.bounds.extents.x - (sprite.bounds.extents.x / 5);

        float yBeginPos = -sprite.bounds.extents.y + (sprite.bounds.extents.y / 5);
        float yEndPos = sprite.bounds.extents.y - (sprite.bounds.extents.y / 5);

        float xDelta = (xEndPos - xBeginPos) / matrixResolution;
        float yDelta = (yEndPos - yBeginPos) / matrixResolution;
        // Looping resolution + 1 times puts points on both inset edges as well as between them.
        for(int i = 0; i < matrixResolution + 1; i++) {
            for(int j = 0; j < matrixResolution + 1; j++) {
                pointsForWinCondition.Add(new Vector2(xBeginPos + (j * xDelta), yBeginPos + (i * yDelta)));
            }
        }
    }

    float normalize(float value, float min, float max) {
        return (value - min) / (max - min);
    }

    /// <summary>
    /// Maps a world position to 0–1 within the sprite's bounds, then to the matching point in the
    /// offscreen camera's view, so the line lands on the same spot of the render texture.
    /// </summary>
    Vector3 getPosition(Vector3 worldPos) {
        float minX = sprite.transform.position.x - sprite.bounds.extents.x;
        float maxX = sprite.transform.position.x + sprite.bounds.extents.x;
        float minY = sprite.transform.position.y - sprite.bounds.extents.y;
        float maxY = sprite.transform.position.y + sprite.bounds.extents.y;

        return renderToTexCamera.ViewportToWorldPoint(new Vector2(normalize(worldPos.x, minX, maxX), normalize(worldPos.y, minY, maxY)));
    }

    // COLLISIONS
    void OnTriggerEnter2D(Collider2D other) {
        // The colliding object is expected to be the tool's collider child, so the tool is looked
        // up on its parent.
        cachedTool = other.transform.parent.GetComponent<DragAndDrawTool>();
        if(cachedTool == null || !cachedTool.isDragged()) {
            // If this is not the active draw tool, drop out
            return;
        }

        // Drawing sounds on collision
        if(drawAudioSource) {
            drawAudioSource.Play();
        }

        // Drawing particles on collision
        ParticleSystem ps = onDrawParticle;
        if(ps) {
            // The particle is parented to the tool's collider so it follows the tool while
            // drawing, and it is moved back to this object on exit.
            ps.transform.parent = cachedTool.circleCollider.transform;
            ps.transform.localPosition = Vector3.zero;
            ps.Play(true);
        }

        cachedCollider = other.GetComponent<CircleCollider2D>();

        makeNewLine(other.transform.position);

        drawing = true;
        canDraw = true;
    }

    void OnTriggerExit2D(Collider2D other) {
        // Drawing particles on collision
        ParticleSystem ps = onDrawParticle;
        if(ps) {
            ps.transform.parent = transform;
            ps.transform.localPosition = Vector3.zero;
            ps.Stop(true);
        }

        // Drawing sounds on collision
        if(drawAudioSource) {
            drawAudioSource.Stop();
        }

        drawing = false;
    }

    // ACTUALL WORK
    void OnTriggerStay2D(Collider2D other) {
        if(drawing) {
            Vector3 diff = other.transform.position - previousPosition;
            // A point is added only while the mouse is held, the tool moved farther than
            // minUnitMove, and maxPoints has not been reached.
            if(drawing && Input.GetMouseButton(0) && diff.sqrMagnitude > sqrMinUnitMove && canDraw) {
                // A sign flip in x or y movement, meaning a change of direction, starts a fresh
                // line at the current position instead of extending the old one.
                if((diff.x * prevDiff.x) < 0 || (diff.y * prevDiff.y) < 0) {
                    makeNewLine(other.transform.position);
                    prevDiff = diff;
                    return;
                }

                Vector3 position = getPosition(other.transform.position);
                previousPosition = other.transform.position;
                prevDiff = diff;

                vectorLine.points3.Add(position);
                pointCount = vectorLine.points3.Count;
                vectorLine.Draw3D();

                if(pointCount >= maxPoints) {
                    // Maximum points reached stop drawing
                    canDraw = false;
                }

                checkForWinPoint(other.transform.position);
            }
        }
    }

    void makeNewLine(Vector3 position) {
        // A new line is created on every entry or direction change, its point list is cleared, and
        // its first point is the mapped start position.
        vectorLine = new VectorLine("3DMaskLine", poitList, null, lineWidth, LineType.Continuous, Joins.Weld);
        vectorLine.color = Color.black;

        vectorLine.endCap = "RoundedEnd";
        vectorLine.points3.Clear();

        if(cachedCollider) {
            // The width follows the tool collider's scale: scale 0.1 on a 1080-pixel screen with a
            // 4×4 sprite and sizeMod 1 gives 0.1 × 540 = 54.
            vectorLine.lineWidth = Mathf.Sqrt(cachedCollider.transform.lossyScale.y * cachedCollider.transform.lossyScale.x) * unitSizeInPixels;
        }
        vectorLine.Draw3D();

        previousPosition = position;
        vectorLine.points3.Add(getPosition(previousPosition));

        pointCount = vectorLine.points3.Count;

        checkForWinPoint(position);

        if(pointCount >= maxPoints) {
            // Maximum points reached stop drawing
            canDraw = false;
        }
    }

    /// <summary>
    /// Removes every grid point near the given world position. Grid points are stored relative to
    /// this object, so they are offset by its position first.
    /// </summary>
    void checkForWinPoint(Vector2 wolrdPosition) {
        if(won) {
            return;
        }

        Vector2 offset = transform.position;
        // Iterating backwards keeps RemoveAt from skipping the element after each removed one.
        for(int a = pointsForWinCondition.Count - 1; a >= 0; --a) {
            // The radius is 1.5 × the geometric mean of the tool collider's scale, so a scale of 1
            // gives 1.5.
            if(inRadius(offset + pointsForWinCondition[a], wolrdPosition, Mathf.Sqrt(cachedCollider.transform.lossyScale.y * cachedCollider.transform.lossyScale.x) * 1.5f)) {
                pointsForWinCondition.RemoveAt(a);
            }
        }

        if(pointsForWinCondition.Count == 0) {
            won = true;
            GameScene.instance.decrObjectCount();
        }
    }

    /// <summary>
    /// Tests four probe points, each pointWidth away from the target to the left, right, below and
    /// above. The target counts as hit if any probe is closer than the radius.
    /// </summary>
    bool inRadius(Vector2 targetPos, Vector2 testPos, float radius) {
        Vector2 leftPoint = new Vector2(targetPos.x - pointWidth, targetPos.y);
        bool hit = Vector2.Distance(leftPoint, testPos) < radius;
        if(hit) {
            return hit;
        }

        Vector2 rightPoint = new Vector2(targetPos.x + pointWidth, targetPos.y);
        hit = Vector2.Distance(rightPoint, testPos) < radius;
        if(hit) {
            return hit;
        }

        Vector2 bottomPoint = new Vector2(targetPos.x, targetPos.y - pointWidth);
        hit = Vector2.Distance(bottomPoint, testPos) < radius;
        if(hit) {
            return hit;
        }

        Vector2 topPoint = new Vector2(targetPos.x, targetPos.y + pointWidth);
        hit = Vector2.Distance(topPoint, testPos) < radius;
        if(hit) {
            return hit;
        }

        return false;
    }
}
