/*
 * Shows the last run's score next to the stored best, with buttons to replay or return to the
 * start scene. Start reads "CurrentScore", and "BestScore" with 0 if it is absent. It then
 * authenticates the social user and, only on success, reports the current score to the
 * leaderboard. OnGUI builds a centered column on every GUI event.
 */
using UnityEngine;

public class RetryMenu : MonoBehaviour {
	private int currentScore;
	private int bestScore;

	// Use this for initialization
	void Start () {
		currentScore = PlayerPrefs.GetInt("CurrentScore");
		bestScore = PlayerPrefs.GetInt("BestScore", 0);

		Social.localUser.Authenticate (success => {
			if (success) {
				ReportScore();
			}
		});
	}

	void ReportScore() {
		Social.ReportScore(currentScore, "LEADERBOARD_ID_PLACEHOLDER", success => {});
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		
		GUILayout.BeginHorizontal();
		
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();

		// The field keeps the value read in Start. The label therefore shows the best from before
		// this run, and the new best is written to PlayerPrefs for the next visit.
		if(bestScore < currentScore) {
			PlayerPrefs.SetInt("BestScore", currentScore);
		}

		GUILayout.Label("<size=60>Best score : " + bestScore.ToString() + "</size>");
		GUILayout.Label("<size=60>Current Score : " + currentScore.ToString() + "</size>");
		
		GUILayout.BeginHorizontal();
		
		if(GUILayout.Button("<size=60>Retry</size>", GUILayout.Width(Screen.width/3))) {
			Application.LoadLevel("play");
		}
		
		GUILayout.Space(30);
				
		if(GUILayout.Button("<size=60>Main Menu</size>", GUILayout.Width(Screen.width/3))) {
			Application.LoadLevel("start");
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();

		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
}
