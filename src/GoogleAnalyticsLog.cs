using UnityEngine;

public class GoogleAnalyticsLog : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The instance may be absent; the start screen is then not logged.
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("start");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
