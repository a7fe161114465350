/*
 * Initializes Unity Ads when the scene starts, and on ShowAd shows the configured placement only
 * if it is ready, freezing game time until the ad stops showing. The other fields are stored and
 * exposed through properties, but nothing shown here reads them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
public class AdManager : Singleton<AdManager> {

	[SerializeField] private int _lvlSinMorir;
	[SerializeField] private bool _activa;
	
	private int _lvlActSinMorir;
	
	[SerializeField] private float _secSinMorir;
	private float _tiempoIni;

	[SerializeField] private string gameID = "YOUR_GAME_ID";

	[SerializeField] private string _idAdverstisment = "defaultZone";
	public string IdAdvertisment {
		get {
			return _idAdverstisment;
		}
		set {
			_idAdverstisment = value;
		}
	}
	public int LvlSinMorir {
		get {
			return _lvlSinMorir;
		}
		set {
			_lvlSinMorir = value;
		}
	}
	public bool Activa {
		get {
			return _activa;
		}
		set {
			_activa = value;
		}
	}
	public int LvlActSinMorir {
		get {
			return _lvlActSinMorir;
		}
		set {
			_lvlActSinMorir = value;
		}
	}
	public float SecSinMorir {
		get {
			return _secSinMorir;
		}
		set {
			_secSinMorir = value;
		}
	}
	public float TiempoInicial {
		get {
			return _tiempoIni;
		}
		set {
			_tiempoIni = value;
		}
	}
	void Start() {
		// The second argument turns on Unity Ads test mode.
		Advertisement.Initialize(gameID, true);
	}

	public void ShowAd() {

		ShowOptions options = new ShowOptions{resultCallback = AdCallbackhandler};

		// If the placement is not ready, nothing is shown and the game keeps running.
		if (Advertisement.isReady(_idAdverstisment)) {
			Advertisement.Show(_idAdverstisment, options);
			StartCoroutine(WaitForAd());
		}
	}

	void AdCallbackhandler(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	IEnumerator WaitForAd() {
		// Saved so that any earlier scale, such as 0.5, comes back unchanged after the ad.
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0;

		yield return null;
		// Frame-based yields still run while timeScale is 0, so this loop keeps polling during the
		// pause.
		while (Advertisement.isShowing)
			yield return null;

		Time.timeScale = currentTimeScale;
	}
}
