/*
 * Sets the main camera's orthographic size and clip planes on start.
 */
using UnityEngine;

public class IngGameCameraController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Camera.main.orthographicSize = 4.5f;
		Camera.main.nearClipPlane = 0.3f;
		Camera.main.farClipPlane = 1000f;
	}
}
