using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class Options {
	public bool music = true;
	public bool sound = true;
	public bool particles = true;
	public bool lights = true;
	public bool background2D = true;
	public bool background3D = true;
}

/// <summary>
/// Game state kept across scenes: options, progress, the current run and the cloud save.
/// </summary>
public class GameManager : Singleton<GameManager> {

	// Levels in each world, as in the shipped level files.
	[SerializeField] private int _nivelesMundo = 2;
	private const string partidaNube = "progreso";

	private Options _options = new Options();
	private string _estado = "normal";
	private int _difficulty = 0;
	private int _mundoAct = 1;
	private int _nivelAct = 1;
	private int _ultimoMundo = 1;
	private int _ultimoNivel = 1;
	private int _highScore = 0;
	private int _score = 0;
	private int _movTotal = 0;
	private float _position = 0;
	private float _speed = 1;
	private bool _pause = false;
	private bool _showLogos = true;
	private bool _showBuyAd = false;
	private bool esfera1, esfera2;
	// Highest difficulty each finished level was played at, by mundo * _nivelesMundo + nivel.
	private Dictionary<int, int> nivelesAcabados = new Dictionary<int, int>();

	public Options Options { get { return _options; } }
	public string Estado { get { return _estado; } set { _estado = value; } }
	public int Difficulty { get { return _difficulty; } set { _difficulty = value; } }
	public int MundoAct { get { return _mundoAct; } set { _mundoAct = value; } }
	public int NivelAct { get { return _nivelAct; } set { _nivelAct = value; } }
	public int UltimoMundo { get { return _ultimoMundo; } set { _ultimoMundo = value; } }
	public int UltimoNivel { get { return _ultimoNivel; } set { _ultimoNivel = value; } }
	public int HighScore { get { return _highScore; } set { _highScore = value; } }
	public int Score { get { return _score; } set { _score = value; } }
	public int MovTotal { get { return _movTotal; } set { _movTotal = value; } }
	public float Position { get { return _position; } set { _position = value; } }
	public float Speed { get { return _speed; } set { _speed = value; } }
	public bool Pause { get { return _pause; } set { _pause = value; } }
	public bool ShowLogos { get { return _showLogos; } set { _showLogos = value; } }
	public bool ShowBuyAd { get { return _showBuyAd; } set { _showBuyAd = value; } }

	public void setEsfera1 () {
		esfera1 = true;
	}

	public void setEsfera2 () {
		esfera2 = true;
	}

	/// <summary>
	/// Changes scene through the ChangeScene on this object, which is added when there is none.
	/// </summary>
	public void changeToScene (string lugar) {
		ChangeScene cambio = GetComponent<ChangeScene>();
		if (cambio == null) {
			cambio = gameObject.AddComponent<ChangeScene>();
		}
		cambio.ChangeToScene(lugar);
	}

	/// <summary>
	/// Position in the level of the piece placed last on the track (the object with Movement).
	/// </summary>
	public int ultimaPos () {
		Transform via = FindObjectOfType<Movement>().transform;
		return via.GetChild(via.childCount - 1).GetComponent<ViaColor>().position;
	}

	/// <summary>
	/// mundo and nivel count from 0; the highest difficulty is kept.
	/// </summary>
	public void FinishLevel (int mundo, int nivel, int dificultad) {
		int clave = mundo * _nivelesMundo + nivel;
		if (diffLevel(mundo, nivel) < dificultad) {
			nivelesAcabados[clave] = dificultad;
		}
	}

	/// <summary>
	/// Difficulty the level of the current world was finished at; -1 when it never was.
	/// </summary>
	public int diffLevel (int nivel) {
		return diffLevel(_mundoAct - 1, nivel);
	}

	private int diffLevel (int mundo, int nivel) {
		int dificultad;
		return nivelesAcabados.TryGetValue(mundo * _nivelesMundo + nivel, out dificultad) ? dificultad : -1;
	}

	/// <summary>
	/// Reports the world's achievement for that difficulty once all its levels stand at it or above.
	/// </summary>
	public void compruebaLogros (int mundo, int dificultad) {
		if (!Social.localUser.authenticated) {
			return;
		}
		for (int nivel = 0; nivel < _nivelesMundo; nivel++) {
			if (diffLevel(mundo, nivel) < dificultad) {
				return;
			}
		}
		Social.ReportProgress("ACHIEVEMENT_ID_MUNDO" + (mundo + 1) + "_DIF" + dificultad, 100, (bool success) => {
		});
	}

	public void SaveToCloud () {
		abrirPartida((ISavedGameClient partidas, ISavedGameMetadata partida) => {
			string progreso = _ultimoMundo + ";" + _ultimoNivel + ";" + _highScore + ";" + string.Join(",", nivelesAcabados.Select(n => n.Key + ":" + n.Value));
			partidas.CommitUpdate(partida, new SavedGameMetadataUpdate(), Encoding.UTF8.GetBytes(progreso), (SavedGameRequestStatus estado, ISavedGameMetadata guardada) => {
			});
		});
	}

	/// <summary>
	/// Reads the cloud save back; with no save yet nothing changes.
	/// </summary>
	public void LoadFromCloud () {
		abrirPartida((ISavedGameClient partidas, ISavedGameMetadata partida) => {
			partidas.ReadBinaryData(partida, (SavedGameRequestStatus estado, byte[] datos) => {
				if (estado != SavedGameRequestStatus.Success || datos.Length == 0) {
					return;
				}
				string[] partes = Encoding.UTF8.GetString(datos).Split(';');
				_ultimoMundo = int.Parse(partes[0]);
				_ultimoNivel = int.Parse(partes[1]);
				_highScore = int.Parse(partes[2]);
				nivelesAcabados.Clear();
				foreach (string nivel in partes[3].Split(',', StringSplitOptions.RemoveEmptyEntries)) {
					string[] par = nivel.Split(':');
					nivelesAcabados[int.Parse(par[0])] = int.Parse(par[1]);
				}
			});
		});
	}

	/// <summary>
	/// When signed in, opens the progress save and hands it on.
	/// </summary>
	private void abrirPartida (Action<ISavedGameClient, ISavedGameMetadata> usar) {
		if (!Social.localUser.authenticated) {
			return;
		}
		ISavedGameClient partidas = PlayGamesPlatform.Instance.SavedGame;
		partidas.OpenWithAutomaticConflictResolution(partidaNube, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus estado, ISavedGameMetadata partida) => {
			if (estado == SavedGameRequestStatus.Success) {
				usar(partidas, partida);
			}
		});
	}
}
