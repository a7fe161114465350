using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen colour in, loads a level, fades it out again and removes itself.
/// </summary>
public class AutoFade : MonoBehaviour {

	private Image imagen;

	public static void LoadLevel (string level, float fadeOutTime, float fadeInTime, Color color) {
		GameObject fundido = new GameObject("AutoFade", typeof(RectTransform));
		// Kept across the load, so the fade goes on in the new scene.
		DontDestroyOnLoad(fundido);
		AutoFade autoFade = fundido.AddComponent<AutoFade>();
		autoFade.imagen = fundido.AddComponent<Image>();
		autoFade.StartCoroutine(autoFade.Fundir(level, fadeOutTime, fadeInTime, color));
	}

	IEnumerator Fundir (string level, float fadeOutTime, float fadeInTime, Color color) {
		for (float t = 0; t < fadeOutTime; t += Time.deltaTime) {
			imagen.color = new Color(color.r, color.g, color.b, t / fadeOutTime);
			yield return null;
		}
		imagen.color = new Color(color.r, color.g, color.b, 1);
		Application.LoadLevel(level);
		// The level loads at the end of this frame.
		yield return null;
		for (float t = 0; t < fadeInTime; t += Time.deltaTime) {
			imagen.color = new Color(color.r, color.g, color.b, 1 - t / fadeInTime);
			yield return null;
		}
		Destroy(gameObject);
	}
}
