using UnityEngine;

public class CambioColor : MonoBehaviour {

	/// <summary>
	/// Recolours this sphere's lane glow along the track, from the lane the sphere is on now.
	/// </summary>
	public void CambiarColor (int color) {
		FindObjectOfType<Movement>().GetComponent<PieceColor>().setColor(GetComponent<SphereMovement>().getViaActual(), color);
	}
}
