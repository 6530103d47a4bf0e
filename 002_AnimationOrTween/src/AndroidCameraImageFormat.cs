/*
 * Image formats for camera output; implicit numbering makes JPG 0 and PNG 1.
 */
using UnityEngine;

public enum AndroidCameraImageFormat {
	JPG, PNG
}
