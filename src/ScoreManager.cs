/*
 * Runs when the score screen starts: it computes the final score, shows it and the high score, and
 * reports it to the platform's Social leaderboard and achievements when the user is signed in.
 * Each score also adds to GameManager.MovTotal, and once that total passes 300000 with ads active,
 * the game is paused and the ad interface is shown. Buttons tagged ButtonsScore become
 * interactable half a second after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public GameObject adsInterface;
	private GameObject highScore;
	private GameObject highScoreText;
	private GameObject score;
	private bool newHighScore = false;
	private bool activar = true;
	private float tInicial;
	private GameObject[] botones;

	private void Start () {
		botones = GameObject.FindGameObjectsWithTag ("ButtonsScore");
		actScoreInterface ();
		tInicial = Time.unscaledTime;
	}

	private void Update () {
		// Uses unscaled time because actScoreInterface may set timeScale to 0, which would stall
		// scaled time and leave the buttons locked.
		if (activar && Time.unscaledTime - tInicial > 0.5f) {
			actButtons ();	
		}
	}

	public void actButtons(){
		activar = false;
		Debug.Log ("A" + botones.Length);
		for(int i = 0;i < botones.Length;i++){
			Debug.Log("B");
			botones [i].GetComponent<Button> ().interactable = true;
		}
	}
	public void actScoreInterface () {

		// Child order is fixed: child 1 is the score text, child 2 is the new-record marker, and
		// child 3 is the best-score text.
		score = transform.GetChild (1).gameObject;
		highScore = transform.GetChild (2).gameObject;
		highScoreText = transform.GetChild (3).gameObject;

		// Position is negative as play advances, so -100 times it gives a positive score; for
		// example, -1234.567 becomes 123456.7 and is truncated to 123456.
		int scoreTotal = (int)(-100*GameManager.Instance.Position);
		GameManager.Instance.MovTotal += scoreTotal;

		if (AdManager.Instance.Activa == true && GameManager.Instance.MovTotal > 300000) {
			GameManager.Instance.MovTotal = 0;
			Time.timeScale = 0;
			AdManager.Instance.IdAdvertisment = "rewardedVideoZone";
			adsInterface.SetActive (true);
		}

		if (Social.localUser.authenticated) {
			Social.ReportScore (scoreTotal, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
			});
			// The thresholds are checked separately, so one score of 260000 reports achievements 2
			// through 5 together.
			if(scoreTotal < 10000){Social.ReportProgress("ACHIEVEMENT_ID_1", 100, (bool success) => {
			});}
			if(scoreTotal > 100000){Social.ReportProgress("ACHIEVEMENT_ID_2", 100, (bool success) => {
			});}
			if(scoreTotal > 150000){Social.ReportProgress("ACHIEVEMENT_ID_3", 100, (bool success) => {
			});}
			if(scoreTotal > 200000){Social.ReportProgress("ACHIEVEMENT_ID_4", 100, (bool success) => {
			});}
			if(scoreTotal > 250000){Social.ReportProgress("ACHIEVEMENT_ID_5", 100, (bool success) => {
			});}
			if(scoreTotal > 300000){Social.ReportProgress("ACHIEVEMENT_ID_6", 100, (bool success) => {
			});}
		}

		// The format pads to six digits, so 4321 is shown as "004321".
		score.GetComponent<Text> ().text = scoreTotal.ToString("000000");

		// The check is strictly greater, so equalling the stored best does not count as a new high
		// score.
		if (scoreTotal > GameManager.Instance.HighScore) {
			GameManager.Instance.HighScore = scoreTotal;
			newHighScore = true;
		}

		GameManager.Instance.Score = scoreTotal;

		if (newHighScore == true) {
			highScore.SetActive (true);
			highScoreText.SetActive (false);
		} else {
			highScore.SetActive (false);
			highScoreText.SetActive (true);
			highScoreText.GetComponent<Text> ().text = "Your Best: " + GameManager.Instance.HighScore.ToString("000000");
			newHighScore = false;
		}
	}
}
