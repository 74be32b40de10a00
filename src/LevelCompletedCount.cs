/*
 * Shows, on each level-select page, how many players completed that page's level group, counting
 * smoothly up or down and fading the text in or out. Update polls the grid layout's page number
 * and refreshes the target count when it changes. The leaderboard's LeaderboardRefreshed event
 * triggers the same refresh. RefreshCountPlayer maps the page index to a leaderboard counter, and
 * UpdateText moves currentCount toward that target each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedCount : MonoBehaviour {
	public MadLevelManager.MadLevelGridLayout madGridLayout;

	private Text text;
	private int index;
	private int countPlayer;
	private float currentCount;
	private float countSpeed;

	void OnEnable() {
		Singleton<MyApplication>.Instance.leaderboardController.LeaderboardRefreshed += RefreshCountPlayer;
	}

	void OnDisable() {
		Singleton<MyApplication>.Instance.leaderboardController.LeaderboardRefreshed -= RefreshCountPlayer;
	}

	void Awake () {
		text = gameObject.GetComponent<Text> ();
	}

	void Start () {
		// Text starts fully transparent, so it only fades in once a positive count is known.
		text.color = new Color (text.color.r, text.color.g, text.color.b, 0);
		// A new request is sent only if data was already loaded once; otherwise the first load
		// comes from the leaderboard's authentication handler.
		if(Singleton<MyApplication>.Instance.leaderboardController.loaded) {
			Singleton<MyApplication>.Instance.leaderboardController.RefreshLeaderboards();
		}
	}

	//Update is called once per frame
	void Update () {
		//Check for index changed
		if (index != madGridLayout.GetCurrentPageNumber ()) {
			index = madGridLayout.GetCurrentPageNumber ();
			RefreshCountPlayer ();
		}
		UpdateText ();
	}

	private void UpdateText() {
		if (countPlayer > 0) {
			if ((int)currentCount != countPlayer) {
				// Moves by countSpeed units per second and clamps at the target in the direction
				// of travel, so the count never overshoots.
				currentCount += countSpeed * Time.deltaTime;
				if (countSpeed > 0) {
					currentCount = Mathf.Min (currentCount, countPlayer);
				} else {
					currentCount = Mathf.Max (currentCount, countPlayer);					
				}
			}
			text.text = ((int)currentCount).ToString () + " PLAYERS\nCOMPLETED THESE LEVELS";
			if (text.color.a < 1) {
				Color newColor = text.color;
				// Alpha changes at 2 per second, so a full fade takes half a second; the fade-out
				// below uses the same rate.
				newColor.a = Mathf.Min (text.color.a + Time.deltaTime * 2, 1);
				text.color = newColor;
			}
		} else if (text.color.a > 0) {
			Color newColor = text.color;
			newColor.a = Mathf.Max (text.color.a - Time.deltaTime * 2, 0);
			text.color = newColor;
		}
	}

	//Refresh count
	private void RefreshCountPlayer() {
		if (Singleton<MyApplication>.Instance.leaderboardController.loaded) {
			countPlayer = PlayerCountForIndex (index);
			// The first non-zero target is shown at once and later changes animate. countSpeed
			// spreads the gap over 0.5 seconds, e.g. going from 100 to 160 gives 120 per second.
			if (currentCount == 0) {
				currentCount = countPlayer;
			} else {
				countSpeed = (countPlayer - currentCount) / 0.5f;				
			}
		}
	}

	private int PlayerCountForIndex(int aIndex) {
		int count = 0;
		switch (aIndex) {
		case 1: count = Singleton<MyApplication>.Instance.leaderboardController.completed12; break;
		case 2: count = Singleton<MyApplication>.Instance.leaderboardController.completed24; break;
		case 3: count = Singleton<MyApplication>.Instance.leaderboardController.completed36; break;
		case 4: count = Singleton<MyApplication>.Instance.leaderboardController.completed48; break;
		case 5: count = Singleton<MyApplication>.Instance.leaderboardController.completed60; break;
		case 6: count = Singleton<MyApplication>.Instance.leaderboardController.completed72; break;
		// Page 7 and any unlisted index map to 0, which makes UpdateText fade the text out.
		case 7: count = 0; break;
		default: break;
		}
		return count;
	}
}
