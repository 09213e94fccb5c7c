// Stand-in for Steamworks.NET (Steam API): no Steam client runs; the user's stats and achievements are kept in memory, what StoreStats stores outlives a restart in a file of the save folder, and callbacks arrive the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Steamworks {
	/// <summary>
	/// Only two codes exist here, and every callback this stub raises carries OK; Steamworks.NET's
	/// EResult holds many more.
	/// </summary>
	public enum EResult {
		k_EResultOK = 1,
		k_EResultInvalidParam = 8
	}

	public struct AppId_t {
		public uint m_AppId;

		public AppId_t(uint value) {
			m_AppId = value;
		}
	}

	public struct CGameID {
		public ulong m_GameID;

		public CGameID(AppId_t nAppID) {
			m_GameID = nAppID.m_AppId;
		}

		public static explicit operator ulong(CGameID that) {
			return that.m_GameID;
		}
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct GameOverlayActivated_t {
		public byte m_bActive;
	}

	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);

		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		DispatchDelegate func;

		public static Callback<T> Create(DispatchDelegate func) {
			Callback<T> callback = new Callback<T>();
			callback.func = func;
			registered.Add(callback);
			return callback;
		}

		/// <summary>
		/// Unlike Steamworks.NET, which keeps calling a registered callback until it is disposed or
		/// unregistered, this stub skips and forgets the handlers of destroyed components.
		/// </summary>
		internal static void Raise(T param) {
			// a handler whose component has been destroyed is dropped, not called
			registered.RemoveAll(c => c.func.Target is UnityEngine.Object o && o == null);
			foreach (Callback<T> callback in registered.ToArray()) {
				callback.func(param);
			}
		}
	}

	public static class SteamAPI {
		static bool running;
		static bool overlayActive;
		static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		public static bool Init() {
			running = true;
			pending.Clear();
			SteamUserStats.Load();
			return true;
		}

		public static void Shutdown() {
			running = false;
			pending.Clear();
		}

		// raises the callbacks queued before this frame, as Steam's replies arrive after the call that asked for them;
		// the Steam client's overlay key, Shift+Tab, opens and closes the overlay
		public static void RunCallbacks() {
			if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Tab)) {
				overlayActive = !overlayActive;
				Queue(new GameOverlayActivated_t { m_bActive = (byte)(overlayActive ? 1 : 0) });
			}
			List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < Time.frameCount);
			pending.RemoveAll(p => p.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> p in due) {
				p.Value();
			}
		}

		internal static bool IsRunning {
			get { return running; }
		}

		internal static void Queue<T>(T param) {
			pending.Add(new KeyValuePair<int, Action>(Time.frameCount, () => Callback<T>.Raise(param)));
		}
	}

	public static class SteamUtils {
		const uint appId = 480;

		/// <summary>
		/// Always one fixed ID here; Steamworks.NET returns the ID of the app the Steam client
		/// launched.
		/// </summary>
		public static AppId_t GetAppID() {
			return new AppId_t(appId);
		}
	}

	public static class SteamUserStats {
		static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
		static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();
		static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		static readonly List<string> unlockedSinceStore = new List<string>();
		// the achievements registered for the app, with their display attributes (as the game's SteamStatsAndAchievements lists them)
		static readonly Dictionary<string, Dictionary<string, string>> achievementData = new Dictionary<string, Dictionary<string, string>> {
			{ "ACH_1", new Dictionary<string, string> { { "name", "Achievement 1" }, { "desc", "" } } },
			{ "ACH_2", new Dictionary<string, string> { { "name", "Achievement 1" }, { "desc", "" } } },
			{ "ACH_3", new Dictionary<string, string> { { "name", "Achievement 1" }, { "desc", "" } } }
		};

		static ulong GameID {
			get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
		}

		public static bool RequestCurrentStats() {
			if (!SteamAPI.IsRunning) {
				return false;
			}
			SteamAPI.Queue(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool StoreStats() {
			if (!SteamAPI.IsRunning) {
				return false;
			}
			SteamAPI.Queue(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in unlockedSinceStore) {
				SteamAPI.Queue(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
			}
			unlockedSinceStore.Clear();
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> stat in intStats) {
				lines.Add("int " + stat.Key + " " + stat.Value.ToString(CultureInfo.InvariantCulture));
			}
			foreach (KeyValuePair<string, float> stat in floatStats) {
				lines.Add("float " + stat.Key + " " + stat.Value.ToString("R", CultureInfo.InvariantCulture));
			}
			foreach (KeyValuePair<string, bool> achievement in achievements) {
				lines.Add("achievement " + achievement.Key);
			}
			File.WriteAllLines(StoreFile, lines);
			return true;
		}

		static string StoreFile {
			get { return Path.Combine(Application.persistentDataPath, "steamUserStats.txt"); }
		}

		// a new start of the client: the user's stats and achievements are the ones last stored
		internal static void Load() {
			intStats.Clear();
			floatStats.Clear();
			achievements.Clear();
			unlockedSinceStore.Clear();
			if (!File.Exists(StoreFile)) {
				return;
			}
			foreach (string line in File.ReadAllLines(StoreFile)) {
				string[] words = line.Split(' ');
				if (words[0] == "int") {
					intStats[words[1]] = int.Parse(words[2], CultureInfo.InvariantCulture);
				} else if (words[0] == "float") {
					floatStats[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
				} else {
					achievements[words[1]] = true;
				}
			}
		}

		/// <summary>
		/// Reads stats at any time; the Steam API returns false until the stats requested through
		/// RequestCurrentStats have arrived.
		/// </summary>
		public static bool GetStat(string pchName, out int pData) {
			return intStats.TryGetValue(pchName, out pData);
		}

		public static bool GetStat(string pchName, out float pData) {
			return floatStats.TryGetValue(pchName, out pData);
		}

		// a stat keeps the type it was first set with, as a stat's type is fixed in the app's data
		public static bool SetStat(string pchName, int nData) {
			// A name never set before is accepted here; Steam returns false for a stat the app's
			// data does not define.
			if (floatStats.ContainsKey(pchName)) {
				return false;
			}
			intStats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData) {
			if (intStats.ContainsKey(pchName)) {
				return false;
			}
			floatStats[pchName] = fData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			achievements.TryGetValue(pchName, out pbAchieved);
			return achievementData.ContainsKey(pchName);
		}

		public static bool SetAchievement(string pchName) {
			if (!achievementData.ContainsKey(pchName)) {
				return false;
			}
			if (!achievements.ContainsKey(pchName) || !achievements[pchName]) {
				achievements[pchName] = true;
				unlockedSinceStore.Add(pchName);
			}
			return true;
		}

		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) {
			Dictionary<string, string> attributes;
			string value;
			if (achievementData.TryGetValue(pchName, out attributes) && attributes.TryGetValue(pchKey, out value)) {
				return value;
			}
			return "";
		}
	}
}
