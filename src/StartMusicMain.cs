/*
 * Starts the looping background and the music only after the logos have finished, and skips the
 * music if it is already playing. It also begins loading the two selector scenes in the
 * background.
 */
using UnityEngine;
using System.Collections;

public class StartMusicMain : MonoBehaviour {

	public GameObject beatMov;

	void Start () {
		if (!GameManager.Instance.ShowLogos && GameManager.Instance.Options.background2D) {
			beatMov.SetActive(true);
		}
		if (!GameManager.Instance.ShowLogos && GameManager.Instance.Options.music && !SoundUI.Instance.IsMusicPlaying()) {
			SoundUI.Instance.StopAllSounds ();
			SoundUI.Instance.PlayMusic ();
		}

		// LOAD OTHER LOBBIES
		StartCoroutine("LoadLevels");
		StartCoroutine("LoadWorlds");
	}
	IEnumerator LoadLevels () {
		AsyncOperation async = Application.LoadLevelAsync("Interfaz SelectorNiveles");
		// With activation held back, the scene loads but is not switched to, so the coroutine
		// keeps waiting on it.
		async.allowSceneActivation = false;
		yield return async;
	}

	IEnumerator LoadWorlds () {
		AsyncOperation async = Application.LoadLevelAsync("Interfaz SelectorMundos");
		async.allowSceneActivation = false;
		yield return async;
	}
}
