using UnityEngine;

public class ButtonSelectorMundos : MonoBehaviour {

	// 0-based world index.
	public int mundo;

	public int getMundo () {
		return mundo;
	}
}
