using UnityEngine;
using Steamworks;


public class SteamController : MonoBehaviour {

    private CGameID gameID;
    protected Callback<UserStatsReceived_t> userStatsReceived;
    protected Callback<UserStatsStored_t> userStatsStored;
    protected Callback<UserAchievementStored_t> userAchievementsStored;

	void Start () {
        if (SteamManager.Initialized)
        {
            gameID = new CGameID(SteamUtils.GetAppID());
            userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            SteamUserStats.RequestCurrentStats();
        }
        Global.LoadStats();

    }
	
	void Update () {
#if UNITY_EDITOR
        if (Input.GetKeyDown("q"))
        {
            float res = Global.playerStatsData.GetStat("bestScore") + 1;
            SetStat("bestScore", res);
        }
#endif
           
	}


    public static void SetStat(string name, float data)
    {
        SteamUserStats.SetStat(name, data);
        SteamUserStats.StoreStats();

        Global.playerStatsData.SetStat(name, data);
        Global.SaveStats();
    }
    
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;
        if ((ulong)this.gameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                float data;
                SteamUserStats.GetStat("bestScore", out data);
                Global.playerStatsData.SetStat("bestScore", data);
                SteamUserStats.GetStat("avgScore", out data);
                Global.playerStatsData.SetStat("avgScore", data);
                SteamUserStats.GetStat("plays", out data);
                Global.playerStatsData.SetStat("plays", data);
                SteamUserStats.GetStat("wins", out data);
                Global.playerStatsData.SetStat("wins", data);
                SteamUserStats.GetStat("loses", out data);
                Global.playerStatsData.SetStat("loses", data);
                SteamUserStats.GetStat("mostEnemiesKilled", out data);
                Global.playerStatsData.SetStat("mostEnemiesKilled", data);
                SteamUserStats.GetStat("mostCreditsCollected", out data);
                Global.playerStatsData.SetStat("mostCreditsCollected", data);
                SteamUserStats.GetStat("mostWeakPointsRipped", out data);
                Global.playerStatsData.SetStat("mostWeakPointsRipped", data);
                SteamUserStats.GetStat("mostBossFatalities", out data);
                Global.playerStatsData.SetStat("mostBossFatalities", data);
                SteamUserStats.GetStat("mostItemsObtained", out data);
                Global.playerStatsData.SetStat("mostItemsObtained", data);

                SteamUserStats.GetStat("totalEnemiesKilled", out data);
                Global.playerStatsData.SetStat("totalEnemiesKilled", data);
                SteamUserStats.GetStat("totalCreditsCollected", out data);
                Global.playerStatsData.SetStat("totalCreditsCollected", data);
                SteamUserStats.GetStat("totalWeakPointsRipped", out data);
                Global.playerStatsData.SetStat("totalWeakPointsRipped", data);
                SteamUserStats.GetStat("totalBossFatalities", out data);
                Global.playerStatsData.SetStat("totalBossFatalities", data);
                SteamUserStats.GetStat("totalItemsObtained", out data);
                Global.playerStatsData.SetStat("totalItemsObtained", data);


            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)this.gameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - some failed to validate");
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)this.gameID;
                this.OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }
}
