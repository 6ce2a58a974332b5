using UnityEngine;

public class ScoreBoard : MonoBehaviour {
	private int score;
	private string scoreLabel = "0";

	void OnGUI() {
		GUI.Label (new Rect(10, 10, 100, 200), scoreLabel);
	}

	// Use this for initialization
	void Start () {
		score = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilt every frame with a rich-text size tag.
		scoreLabel = "<size=60>" + score.ToString() + "</size>";
	}

	/// <summary>
	/// Called by each asteroid that passes or times out.
	/// </summary>
	public void IncreseScore(){
		score++;
	}

	public int GetScore(){
		return score;
	}
}
