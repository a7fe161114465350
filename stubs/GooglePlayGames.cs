// Stand-in for the Google Play Games plug-in (a sign-in service): sign-in succeeds once the
// platform is activated, reported scores and achievement progress are kept in memory and printed
// by the list screens, and each saved game is a file in a folder (PLAYGAMES_SAVES, else a folder
// in the system's temp folder), so a save outlives the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instancia;
		readonly Dictionary<string, List<long>> puntuaciones = new Dictionary<string, List<long>>();
		readonly Dictionary<string, double> logros = new Dictionary<string, double>();

		public static PlayGamesPlatform Instance { get { return instancia ?? (instancia = new PlayGamesPlatform()); } }

		/// <summary>
		/// The configuration is ignored here; a fresh instance replaces any earlier one.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instancia = new PlayGamesPlatform(); }

		/// <summary>Makes the platform Social's active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			// Sign-in always succeeds at once in this stub. The real plug-in goes through a Google
			// sign-in that can fail.
			authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated)
			{
				if (!puntuaciones.ContainsKey(board)) puntuaciones[board] = new List<long>();
				puntuaciones[board].Add(score);
			}
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated) logros[achievementID] = Math.Max(progress, logros.GetValueOrDefault(achievementID));
			callback(authenticated);
		}

		public void ShowAchievementsUI()
		{
			// This only logs the kept progress, where the real plug-in opens its achievements
			// screen.
			Debug.Log("Achievements: " + string.Join(", ", logros.Select(l => l.Key + " " + l.Value + "%")));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			List<long> lista = puntuaciones.GetValueOrDefault(leaderboardId) ?? new List<long>();
			Debug.Log("Leaderboard " + leaderboardId + ": " + string.Join(", ", lista.OrderByDescending(p => p)));
		}

		public ISavedGameClient SavedGame { get { return new Partidas(this); } }

		class Metadatos : ISavedGameMetadata
		{
			public string Filename { get; set; }
		}

		class Partidas : ISavedGameClient
		{
			readonly PlayGamesPlatform plataforma;
			public Partidas(PlayGamesPlatform plataforma) { this.plataforma = plataforma; }

			static string Ruta(ISavedGameMetadata metadatos)
			{
				string carpeta = Environment.GetEnvironmentVariable("PLAYGAMES_SAVES") ?? Path.Combine(Path.GetTempPath(), "playgames-saves");
				Directory.CreateDirectory(carpeta);
				return Path.Combine(carpeta, metadatos.Filename);
			}

			SavedGameRequestStatus Estado() { return plataforma.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError; }

			/// <summary>
			/// The data source and conflict strategy are ignored. Each save is a local file named
			/// by filename, not a cloud save, so no conflicts arise.
			/// </summary>
			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				callback(Estado(), plataforma.authenticated ? new Metadatos { Filename = filename } : null);
			}

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{
				// A file that has never been written reads back as zero bytes with Success.
				if (!plataforma.authenticated) completedCallback(Estado(), null);
				else completedCallback(Estado(), File.Exists(Ruta(metadata)) ? File.ReadAllBytes(Ruta(metadata)) : new byte[0]);
			}

			public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				if (plataforma.authenticated) File.WriteAllBytes(Ruta(metadata), updatedBinaryData);
				callback(Estado(), metadata);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, AuthenticationError }

	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public struct SavedGameMetadataUpdate { }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}
}
