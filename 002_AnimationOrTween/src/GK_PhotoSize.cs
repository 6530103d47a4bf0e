using UnityEngine;

/// <summary>
/// Player photo sizes; implicit numbering makes small 0 and normal 1.
/// </summary>
public enum GK_PhotoSize {
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}
