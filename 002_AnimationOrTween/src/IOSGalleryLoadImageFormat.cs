using UnityEngine;

/// <summary>
/// Gallery image formats, PNG 0 and JPEG 1, the reverse of AndroidCameraImageFormat's order.
/// </summary>
public enum IOSGalleryLoadImageFormat {
	PNG  = 0,
	JPEG = 1
}
