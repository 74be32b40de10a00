using UnityEngine;
using UnityEngine.SocialPlatforms;

using System;

using GameSparks;
using GameSparks.Core;
using GameSparks.Api.Events;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class PlayerController : MonoBehaviour {
	string GCleaderboardId = "levelscompleted";
	string GCachievementSufixId = "levelscompleted";

	#region Enable/Disable
	private void OnEnable() {
		GS.GameSparksAvailable += HandleGameSparksAvailable;
		GS.GameSparksAuthenticated += HandleGameSparksUserAuthenticated;
	}
	
	private void OnDisable() {
		GS.GameSparksAvailable -= HandleGameSparksAvailable;
		GS.GameSparksAuthenticated -= HandleGameSparksUserAuthenticated;
	}
	#endregion

	private void Awake() {
		if (GS.Available) {
			HandleGameSparksAvailable(GS.Available);
		}
		
		if (GS.Authenticated) {
			HandleGameSparksUserAuthenticated(null);
		}
	}

	// Use this for initialization
	void Start() {
		if (IsGameCenterAvailable()) {
			Social.localUser.Authenticate(HandleGameCenterUserAuthenticated);
		}
	}

	#region Local data
	private int GetLastLevelCompleted() {
		int level = 0;

		string levelName = MadLevelManager.MadLevel.FindLastCompletedLevelName();

		if (!String.IsNullOrEmpty(levelName)) {
			MadLevelManager.MadLevelConfiguration.Level configLevel = MadLevelManager.MadLevelConfiguration.GetActive().FindLevelByName(levelName);
			Int32.TryParse(configLevel.arguments, out level);
		}
		
		return level;
	}
	#endregion
	
	public void SetLevelCompleted(int level) {
		SendLevelCompletedToGameSparks(level);
		
		SendLevelCompletedToGameCenter(level);
		SendAchievementToGameCenter(level, false);
	}

	#region Events
	private void HandleGameSparksAvailable(bool available) {
		if (available) {
			if (!GS.Authenticated) {
				new DeviceAuthenticationRequest().Send((response) => {

					if (response.HasErrors) {
						Debug.Log("Error Authenticating Device on GameSparks");
					} else {
						
					}
				});
			}
		}
	}
	
	private void HandleGameSparksUserAuthenticated(string playerId) {
		int lastLevel = GetLastLevelCompleted();
		
		//If has completed at least the first level
		if (lastLevel > 0) {
			SendLevelCompletedToGameSparks(lastLevel);
		}
	}
	
	private void HandleGameCenterUserAuthenticated(bool authenticated) {
		if (authenticated) {
			int lastLevel = GetLastLevelCompleted();

			//If has completed at least the first level
			if (lastLevel > 0) {
				SendLevelCompletedToGameCenter(lastLevel);
				SendAchievementToGameCenter(lastLevel, true);
			}
		} else {
			
		}
	}
	#endregion

	#region Communication with Services
	public void SendLevelCompletedToGameSparks(int level) {
		new LogEventRequest()
		.SetEventKey("LEVEL_COMPLETED_EVT")
		.SetEventAttribute("LEVEL", level)
		.Send((response) => {
			if (!response.HasErrors) {
				
			} else {
				
			}
		});
	}
	
	private void SendLevelCompletedToGameCenter(int level) {
		if (IsGameCenterAvailable() && Social.localUser.authenticated) {
			Social.ReportScore(level, GCleaderboardId, success => {
				if (success) {
					
				} else {
					
				}
			});
		}
	}
	
	private void SendAchievementToGameCenter(int level, bool forceAll = false) {
		if (IsGameCenterAvailable() && Social.localUser.authenticated) {
			if (level >= 12 && (level < 24 || forceAll)) {
				Social.ReportProgress("12" + GCachievementSufixId, 100.0f, success => { });
			}
			if (level >= 24 && (level < 36 || forceAll)) {
				Social.ReportProgress("24" + GCachievementSufixId, 100.0f, success => { });
			}
			if (level >= 36 && (level < 48 || forceAll)) {
				Social.ReportProgress("36" + GCachievementSufixId, 100.0f, success => { });
			}
			if (level >= 48 && (level < 60 || forceAll)) {
				Social.ReportProgress("48" + GCachievementSufixId, 100.0f, success => { });
			}
			if (level >= 60 && (level < 72 || forceAll)) {
				Social.ReportProgress("60" + GCachievementSufixId, 100.0f, success => { });
			}
			if (level >= 72 && (level < 84 || forceAll)) {
				Social.ReportProgress("72" + GCachievementSufixId, 100.0f, success => { });
			}
		}
	}
	#endregion
	
	private bool IsGameCenterAvailable() {
		#if UNITY_5_4
			return false;
		#else
			#if UNITY_IOS
				return true;
			#else
				return false;
			#endif
		#endif
	}
}
