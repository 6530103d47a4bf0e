/*
 * Fits this camera's viewport to the screen area between two world markers seen by sourceCamera,
 * and scales its orthographic size to match, recomputed after every frame's updates.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;

	private void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen coordinates become 0–1 viewport fractions with the origin at bottom left; on
			// a 1000x800 screen, markers at (100,600) and (500,200) give x 0.1, y 0.25, width 0.4,
			// height 0.5.
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			// A viewport half the screen height gives half of fullSize.
			float orthoSize = fullSize * rect.height;
			// Values are assigned only when they change.
			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}
			if (mCam.orthographicSize != orthoSize)
			{
				mCam.orthographicSize = orthoSize;
			}
		}
	}
}
