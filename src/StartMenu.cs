/*
 * Title screen. Start makes Google Play Games the active Social platform with debug logging and
 * tries to sign in. It also sizes the buttons and picks spin angles for a referenced asteroid,
 * which Update turns about its collider's center every frame. OnGUI draws a column of Play, More
 * games and Exit. Between them go either sign-in or sign-out plus a leaderboard button, chosen by
 * the current sign-in state.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {
	public Font font;

	public Color color;
	public Texture googlePlayServiceButton;
	public GameObject asteroid;

	private string leaderboardKey = "LEADERBOARD_ID_PLACEHOLDER";
	private float xRotation;
	private float yRotation;
	private float zRotation;

	/// <summary>
	/// Read once in Start. Integer division gives a quarter of the width.
	/// </summary>
	private float buttonWidth;
	private float spaceSize = 30;

	void OnGUI() {
		// GUI.skin is only usable inside OnGUI, so the fonts are assigned on every call.
		GUI.skin.box.font = font;
		GUI.skin.button.font = font;
		GUI.skin.label.font = font;

		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.BeginVertical();

		GUILayout.FlexibleSpace();
		GUILayout.Label("<color=blue><size=60>In the space</size></color>");

		GUILayout.Space(spaceSize);
		
		if(GUILayout.Button("<size=60>Play</size>", GUILayout.Width(buttonWidth))) {
			Application.LoadLevel("play");
		}
		
		GUILayout.Space(spaceSize);

		if(GUILayout.Button("<size=60>More games</size>", GUILayout.Width(buttonWidth))) {
			Application.OpenURL("market://search?q=pub:Renrilio+Pub");
		}

		GUILayout.Space(spaceSize);

		// Google Play Services
		if(Social.localUser.authenticated == true){
			if(GUILayout.Button("<size=60>Google Sign Out</size>", GUILayout.Width(buttonWidth))) {
				((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
			}

			GUILayout.Space(spaceSize);

			if(GUILayout.Button("<size=60>Leaderboard</size>", GUILayout.Width(buttonWidth))) {
				((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardKey);
			}
		} else {
			if(GUILayout.Button("<size=60>Google Sign In</size>", GUILayout.Width(buttonWidth))) {
				Social.localUser.Authenticate(success =>{});
			}
		}
		
		GUILayout.Space(spaceSize);
		
		if(GUILayout.Button("<size=60>Exit</size>", GUILayout.Width(buttonWidth))) {
			Application.Quit();
		}

		GUILayout.Space(spaceSize);
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		// Extra space to the right of the column makes the two flexible spaces split unevenly,
		// which shifts the column left of center.
		GUILayout.Space(200);
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	// Use this for initialization
	void Start () {
		buttonWidth = Screen.width / 4;
		xRotation = Random.Range (-1.0f, 1.0f);
		yRotation = Random.Range (-1.0f, 1.0f);
		zRotation = Random.Range (-1.0f, 1.0f);

		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		// Activation must come before Authenticate and the PlayGamesPlatform casts in OnGUI, since
		// it makes that platform Social.Active.
		GooglePlayGames.PlayGamesPlatform.Activate();

		Social.localUser.Authenticate (success => {
		});
	}
	
	// Update is called once per frame
	void Update () {
		asteroid.transform.RotateAround(asteroid.collider.bounds.center, new Vector3(-1, 0, 0), -xRotation);
		asteroid.transform.RotateAround(asteroid.collider.bounds.center, new Vector3(0, -1, 0), -yRotation);		
		asteroid.transform.RotateAround(asteroid.collider.bounds.center, new Vector3(0, 0, -1), -zRotation);		
	}
}
