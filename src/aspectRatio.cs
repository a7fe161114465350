/*
 * Sets the main camera to a fixed orthographic projection with a half-height of 18 and a width
 * scaled by 0.5625, so x spans -10.125 to 10.125.
 */
using UnityEngine;

public class aspectRatio : MonoBehaviour {

	public float orthographicSize = 18f;
	
	public float aspect = 0.5625f;
	
	void Start() {
		Camera.main.projectionMatrix = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, GetComponent<Camera>().nearClipPlane, GetComponent<Camera>().farClipPlane);
	}
}
