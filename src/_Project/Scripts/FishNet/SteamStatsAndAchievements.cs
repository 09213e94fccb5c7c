using UnityEngine;
using Steamworks;

/// <summary>
/// Reads this game's stats and achievements from Steam, keeps them in fields, and writes changed
/// stats back on a later Update. Nothing here runs while SteamManager is not initialized.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// ToString of these names is passed to the Steam achievement calls, so each name must match an
	/// achievement ID registered for the app.
	/// </summary>
	private enum AchievementName : int
	{
		ACH_1,
		ACH_2,
		ACH_3,
	};

	// Our GameID
	private CGameID gameID;

	// Did we get the stats from Steam?
	private bool hasRequestedStats;
	/// <summary>
	/// Stays false until OnUserStatsReceived gets an OK result, and Update does no achievement or
	/// stat work before then.
	/// </summary>
	private bool isStatsValid;

	// Should we store stats this frame?
	private bool shouldStoreStats;

	// Callbacks
	protected Callback<UserStatsReceived_t> userStatsReceived;
	/// <summary>
	/// These callback objects are kept in fields so they stay referenced while the component is
	/// alive.
	/// </summary>
	protected Callback<UserStatsStored_t> userStatsStored;
	protected Callback<UserAchievementStored_t> userAchievementsStored;

    float currentEnemiesKilled = 0;
    float currentCreditsCollected = 0;
    float currentItemsCollected = 0;

    int totalEnemiesKilled = 0;
    int totalCreditsCollected = 0;
    int totalItemsCollected = 0;

	// Achievements
	private Achievement[] m_Achievements = new Achievement[] {
		new Achievement(AchievementName.ACH_1, "Achievement 1",""),
		new Achievement(AchievementName.ACH_2, "Achievement 1",""),
		new Achievement(AchievementName.ACH_3, "Achievement 1","")
	};

    void OnEnable()
	{
		// If Steam is not up here, no callbacks are registered, and stats can never become valid
		// for this enable.
		if (!SteamManager.Initialized) { return; }

		// Cache the GameID for use in the Callbacks
		gameID = new CGameID(SteamUtils.GetAppID());

		// Callbacks
		userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		userAchievementsStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the editor.
		hasRequestedStats = false;
		isStatsValid = false;
    }

    //contains achievement functionality as well as statistics
    void Update()
	{
		if (!SteamManager.Initialized) { return; }

		// Get info from Steam
		if (!hasRequestedStats)
		{
			// Set to true even if Steam isn't initialized
			if (!SteamManager.Initialized) { hasRequestedStats = true; return; }
			// This only sends the request. The data arrives later through OnUserStatsReceived,
			// which sets isStatsValid.
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			hasRequestedStats = bSuccess;
		}

		if (!isStatsValid) { return; }

		// Evaluate achievements
		foreach (Achievement achievement in m_Achievements)
		{
			// Achievements already unlocked, locally or from Steam, are skipped.
			if (achievement.hasBeenAchieved) { continue; }

			switch (achievement.achievementID)
			{
				case AchievementName.ACH_1:
                    break;
                
                case AchievementName.ACH_2:
                    break;
                
                case AchievementName.ACH_3:
                    break;
                    
			}
		}

		//Store stats in the Steam database if necessary
		if (shouldStoreStats)
		{
			// The stat names must match the stat API names configured for the app. The int
			// overload is used because the totals are ints.
			SteamUserStats.SetStat("TotalEnemiesKilled", totalEnemiesKilled);
            SteamUserStats.SetStat("TotalCreditsCollected", totalCreditsCollected);
            SteamUserStats.SetStat("TotalItemsCollected", totalItemsCollected);
            
			// StoreStats only queues the upload. The server result comes back through
			// OnUserStatsStored.
			bool bSuccess = SteamUserStats.StoreStats();
			// If this failed, we never sent anything to the server, try
			// again later.
			shouldStoreStats = !bSuccess;
		}        
    }

	//-----------------------------------------------------------------------------
	// Purpose: Unlock this achievement
	//-----------------------------------------------------------------------------
	#region Unlock Achievement
	private void UnlockAchievement(Achievement achievement)
	{
		// The local flag is set first so the next evaluation pass skips this achievement. The
		// upload waits until Update sees shouldStoreStats.
		achievement.hasBeenAchieved = true;

		SteamUserStats.SetAchievement(achievement.achievementID.ToString());

		shouldStoreStats = true;
	}
	#endregion

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	#region OnUserStatsReceived
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized) { return; }

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
            if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("Received stats and achievements from Steam\n");

				isStatsValid = true;

				// Load achievements
				foreach (Achievement ach in m_Achievements)
				{
					// The out argument writes straight into the field, which is why Achievement
					// exposes fields rather than properties.
					bool ret = SteamUserStats.GetAchievement(ach.achievementID.ToString(), out ach.hasBeenAchieved);
					if (ret)
					{
						// Only on success are the placeholder name and description replaced by
						// Steam's values.
						ach.displayName = SteamUserStats.GetAchievementDisplayAttribute(ach.achievementID.ToString(), "name");
						ach.description = SteamUserStats.GetAchievementDisplayAttribute(ach.achievementID.ToString(), "desc");
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.achievementID + "\nIs it registered in the Steam Partner site?");
					}
				}

                SteamUserStats.GetStat("TotalEnemiesKilled", out totalEnemiesKilled);
                SteamUserStats.GetStat("TotalCreditsCollected", out totalCreditsCollected);
                SteamUserStats.GetStat("TotalItemsCollected", out totalItemsCollected);

			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
    }
	#endregion

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	#region OnUserStatsStored
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				// The fake result carries OK and this game's ID, so it passes both checks in
				// OnUserStatsReceived and reloads everything.
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)gameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
    }
	#endregion

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	#region OnAchievementStored
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
			// A max progress of 0 means a full unlock. Any other value is a progress notification.
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
	#endregion

    #region Achievement Helper Class
    /// <summary>
    /// A mutable record for one achievement. Its fields are filled in place by the Steam calls.
    /// </summary>
    class Achievement
	{
		public Achievement(AchievementName ID, string name, string desc)
		{
			achievementID = ID;
			displayName = name;
			description = desc;
			hasBeenAchieved = false;
		}
		public AchievementName achievementID;
		public string displayName;
		public string description;
		public bool hasBeenAchieved;
	}
	#endregion
}
