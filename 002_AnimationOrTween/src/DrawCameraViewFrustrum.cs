/*
 * Draws editor gizmo boxes centred on this orthographic camera for its current view, a 4:3 view
 * and a 16:9 view, all at the current height. It can also lock the camera's visible width.
 */
using UnityEngine;

public class DrawCameraViewFrustrum : MonoBehaviour {
    public Color colorCurrentView = new Color(0.90f, 0.9f, 0.9f, 0.5f);
    public Color color43View = new Color(0.8f, 0.15f, 0.10f, 0.5f);
    public Color color169View = new Color(0.6f, 0.74f, 0.2f, 0.5f);

    public bool cutoffTopAndBottom;

    public void OnDrawGizmos() {
        Color remColor = Gizmos.color;
        Gizmos.color = colorCurrentView;
        // The width of an orthographic view is orthographicSize × aspect × 2 and its height is
        // orthographicSize × 2; the depth of 10 is only for display.
        Gizmos.DrawWireCube(transform.position, new Vector3(GetComponent<Camera>().orthographicSize * (GetComponent<Camera>().aspect) * 2, GetComponent<Camera>().orthographicSize * 2, 10));

        Gizmos.color = color43View;
        if(cutoffTopAndBottom) {
            // This fixed 19.2 × 14.4 box is the 4:3 view at the width that Update locks.
            Gizmos.DrawWireCube(transform.position, new Vector3(19.2f, 14.400001f, 10));
        } else {
            Gizmos.DrawWireCube(transform.position, new Vector3((GetComponent<Camera>().orthographicSize * 4f / 3f) * 2, GetComponent<Camera>().orthographicSize * 2, 10));
        }

        Gizmos.color = color169View;
        Gizmos.DrawWireCube(transform.position, new Vector3((GetComponent<Camera>().orthographicSize * 16f / 9f) * 2, GetComponent<Camera>().orthographicSize * 2, 10));

        Gizmos.color = remColor;
    }

    private void Update() {
        if(cutoffTopAndBottom) {
            Camera c = GetComponent<Camera>();
            // This keeps the visible width at 19.2 units: aspect 16:9 gives size 5.4 (height
            // 10.8), and 4:3 gives size 7.2 (height 14.4).
            c.orthographicSize = (1f / c.aspect) * 9.6f;
        }
    }
}
