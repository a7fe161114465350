using UnityEngine;

public class NewLevelManager : MonoBehaviour {

	/// <summary>
	/// The Animator is looked up here, not in Start: PieceManager calls this from its own Start.
	/// </summary>
	public void setActivarAnim (bool activar) {
		if (activar) {
			GetComponent<Animator>().SetTrigger("NewLevel");
		}
	}
}
