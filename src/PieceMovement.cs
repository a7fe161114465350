/*
 * Moves the object along world z every frame; the default speed of -5 times 0.98 gives -4.9 units
 * per second.
 */
using UnityEngine;

public class PieceMovement : MonoBehaviour {

	public float speed = -5f;
	
	void Update () {
		Vector3 vel = new Vector3 (0, 0, 0.98f);
		transform.position += vel * speed * Time.deltaTime;
		
	}
}
