/*
 * Fetches per-group completion counts from GameSparks once the player is authenticated and keeps
 * them in public fields for other components. The subscription in OnEnable covers authentication
 * that happens later, while Awake handles a session that is already authenticated.
 * RefreshLeaderboards sends a server event request. Its callback fills the six counters, sets
 * loaded, and raises LeaderboardRefreshed for listeners such as the count display.
 */
using UnityEngine;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

//Leaderboard controller
public class LeaderboardController : MonoBehaviour {

	//Leaderboards refreshed action
	public System.Action LeaderboardRefreshed;
	/// <summary>
	/// Set only after a successful response with a positive first counter, and never reset to false
	/// in this class.
	/// </summary>
	public bool loaded;

	//Leaderboards completedCount
	public int completed12 = 0;
	public int completed24 = 0;
	public int completed36 = 0;
	public int completed48 = 0;
	public int completed60 = 0;
	public int completed72 = 0;

	void OnEnable()
	{
		GS.GameSparksAuthenticated += HandleGameSparksUserAuthenticated;
	}

	void OnDisable()
	{
		GS.GameSparksAuthenticated -= HandleGameSparksUserAuthenticated;
	}

	void Awake()
	{
		if (GS.Authenticated)
		{
			// Passes null because the handler ignores the player id.
			HandleGameSparksUserAuthenticated(null);
		}
	}

	void HandleGameSparksUserAuthenticated(string playerId)
	{
		RefreshLeaderboards();
	}

	//Refresh all leaderboards (completed count)
	public void RefreshLeaderboards() {
		// The request is asynchronous, so the fields keep their previous values until this
		// callback runs.
		new LogEventRequest().SetEventKey("GET_LEVEL_COMPLETED_COUNT").Send((response) =>
			{
				if (!response.HasErrors) {
					// A missing key yields a null nullable int, which is stored as 0; each key is
					// read twice, once to test and once to cast.
					completed12 = response.ScriptData.GetInt("COMPLETED_12") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_12");
					completed24 = response.ScriptData.GetInt("COMPLETED_24") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_24");
					completed36 = response.ScriptData.GetInt("COMPLETED_36") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_36");
					completed48 = response.ScriptData.GetInt("COMPLETED_48") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_48");
					completed60 = response.ScriptData.GetInt("COMPLETED_60") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_60");
					completed72 = response.ScriptData.GetInt("COMPLETED_72") == null ? 0 : (int)response.ScriptData.GetInt("COMPLETED_72");

					// loaded depends only on completed12, so a response where only later groups
					// are positive leaves it false.
					if (completed12 > 0) {
						loaded = true;
					}

					if(LeaderboardRefreshed != null) {
						LeaderboardRefreshed();
					}

				}else {
					// On error the counters and loaded stay unchanged and LeaderboardRefreshed is
					// not raised.
					Debug.Log("Error Loading Level Completed Count...");
				}
			});
	}

	
}
