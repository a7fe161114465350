/*
 * Shows the logo object for three seconds while GameManager.ShowLogos is set; on destruction, it
 * clears that flag and restarts the music if music is enabled.
 */
using UnityEngine;

public class ShowLogos : MonoBehaviour {
	
	float tInicial;
	float tiempo;
	bool finished = false;
	
	void Start () {
		if(GameManager.Instance.ShowLogos){
			Destroy(gameObject, 3);

		}
		else{
			gameObject.SetActive(false);
		}
	}
	
	void OnDestroy () {
		if (GameManager.Instance.ShowLogos) {
			GameManager.Instance.ShowLogos = false;
			if (GameManager.Instance.Options.music) {
				SoundUI.Instance.StopAllSounds ();
				SoundUI.Instance.PlayMusic ();
			}
		}
	}
}
