/*
 * Holds an inspector-set integer array that PosDetection hands to both spheres as their lane
 * remapping.
 */
using UnityEngine;

public class PiecePosition : MonoBehaviour {
	public int[] posFinal;

	public int[] getPosfinal () {
		return posFinal;
	}
	
}
