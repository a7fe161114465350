using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the sprite for the current world; MundoAct counts from 1, so it is shifted down by one to
/// index the array.
/// </summary>
public class SelectorImage : MonoBehaviour {
	public Sprite[] worlds;

	private void Start () {
		GetComponent<Image> ().sprite = worlds [GameManager.Instance.MundoAct - 1];
	}

	public Sprite getSprite(int num) {
		return worlds [num];
	}
}
