/*
 * Makes a drawing tool follow the mouse while it keeps its grab offset, then tween back to where
 * the drag began and return to its idle animation. DragToDraw reads isDragged to decide whether
 * contact with this tool should draw.
 */
using UnityEngine;
using DG.Tweening;

public class DragAndDrawTool : MonoBehaviour {
    private ImageObject imageObject;
    private Vector3 startPosition, offset;
    private float distance;
    private bool dragging;
    private Vector3 savedChildPosition;

    public CircleCollider2D circleCollider;

    void Awake() {
        // Captured once so LateUpdate can pin the child collider to this local position every
        // frame.
        savedChildPosition = circleCollider.transform.localPosition;
    }

    void Start() {
        imageObject = GetComponent<ImageObject>();
    }

    void OnMouseDown() {
        startPosition = transform.position;
        // The camera-to-object distance picks the depth along the mouse ray, and the offset keeps
        // the grabbed point under the cursor.
        distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        Ray planeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 mousePosPlaneWorld = planeRay.GetPoint(distance);
        offset = transform.position - mousePosPlaneWorld;
        dragging = true;
        transform.DOPause();
    }

    void OnMouseUp() {
        dragging = false;
        transform.DOMove(startPosition, 0.5f).OnComplete(onDone);
    }

    void Update() {
        if(dragging) {
            Ray planeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 mousePosPlaneWorld = planeRay.GetPoint(distance);
            transform.position = mousePosPlaneWorld + offset;
        }
    }

    void LateUpdate() {
        // Runs after Update and animation, undoing any movement of the collider child relative to
        // the tool.
        circleCollider.transform.localPosition = savedChildPosition;
    }

    void onDone() {
        imageObject.playIdle();
    }

    public bool isDragged() {
        return dragging;
    }
}
