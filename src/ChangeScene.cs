/*
 * Sends menu and game buttons to Unity scenes. ChangeToScene turns the time scale and pause back
 * on, maps a destination key to a scene name plus any sound or game-state changes, then loads that
 * scene. loadLevel only stores a level number on GameManager, so it has to run before
 * ChangeToScene("nivel") for that level to be used. The two social methods open Google Play Games
 * screens when the user is signed in; otherwise they set up and activate the platform with saved
 * games enabled and start sign-in.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ChangeScene : MonoBehaviour
{

  private string load;

	public void ChangeToScene(string lugar){

		load = string.Empty;
		// These resets run before any branch, so even the early return in "nivel" leaves the game
		// unpaused at normal speed.
		Time.timeScale = 1;
		Singleton<GameManager>.Instance.Pause = false;

		switch(lugar){
			case "main":
        // Every branch here loads the same scene; the current scene only decides the side effects,
        // so leaving Options also saves to the cloud.
        if(Application.loadedLevelName.Equals("Interfaz Options")) {
          load = "Interfaz Main";
          Singleton<GameManager>.Instance.SaveToCloud();
        }
        else if(Application.loadedLevelName.Equals("Interfaz SelectorMundos")) {
          load = "Interfaz Main";
        }
        else if(Application.loadedLevelName.Equals("InGame")) {
          load = "Interfaz Main";
          Singleton<SoundUI>.Instance.StopAllSounds();
          Singleton<SoundUI>.Instance.ChangeMusicClip(16);
          Singleton<SoundUI>.Instance.PlayMusic();
        }
        else {
          load = "Interfaz Main";
          Singleton<SoundUI>.Instance.PlayMusic();
        }
			  break;
			case "mundos":
			  load = "Interfaz SelectorMundos";
			  Singleton<GameManager>.Instance.Estado = "normal";
			  break;
			case "endless":
			  load = "InGame";
			  Singleton<GameManager>.Instance.Difficulty = 0;
			  Singleton<GameManager>.Instance.Estado = "endless";
			  Singleton<SoundUI>.Instance.StopAllSounds();
			  break;
      case "options":
        load = "Interfaz Options";
        break;
     	case "credits":
      	load = "Interfaz Credits";
        break;
      case "nivel":
        // With MundoAct 3, UltimoMundo 3, NivelAct 5 and UltimoNivel 4, all three tests hold, so
        // nothing loads; world 8 never takes this return.
        if((Singleton<GameManager>.Instance.MundoAct >= Singleton<GameManager>.Instance.UltimoMundo) &&
          (Singleton<GameManager>.Instance.NivelAct > Singleton<GameManager>.Instance.UltimoNivel) &&
          Singleton<GameManager>.Instance.MundoAct != 8) {
          return;
        }
        Singleton<SoundUI>.Instance.StopAllSounds();
        load = "InGame";
        break;
		}
		Application.LoadLevel(load);
	}

	public void loadLevel(int level){
      Singleton<GameManager>.Instance.NivelAct = level;
  }

	public void openAchievements(){
      if(Social.localUser.authenticated) {
        Social.ShowAchievementsUI();
      }
      else {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // The sign-in result is ignored, so the achievements screen does not open on this press.
        Social.localUser.Authenticate((bool success) => {
        });
      }
  }

	public void openLeaderbords(){
      if(Social.localUser.authenticated) {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
      }
      else {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // A successful sign-in here loads cloud data rather than opening the leaderboard.
        Social.localUser.Authenticate((bool success) => {
          if(success) {
            Singleton<GameManager>.Instance.LoadFromCloud();
          }
        });
      }
  }
}
