/*
 * Drives one spawned asteroid. Start gives it random per-frame spin angles, a random push along
 * negative z and a random size, and finds the ScoreBoard on the object tagged "Background". Each
 * frame it spins about its collider's center, and once it is past z = -15 or older than 50 seconds
 * it adds a point and destroys itself. A "Player"-tagged hit destroys it with no point.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour {
	private static float SPEED = 20f;
	private static float ROTATION_SPEED = 20f;

	private float xRotation;
	private float yRotation;
	private float zRotation;

	private ScoreBoard scoreBoard;

	private System.DateTime createdDateTime;

	// Use this for initialization
	void Start () {
		xRotation = Random.Range(-2f, 2f);
		yRotation = Random.Range(-2f, 2f);
		zRotation = Random.Range(-2f, 2f);

		this.rigidbody.AddForce(0, 0, -Random.Range(20f, 120f));

		// The int overload of Random.Range excludes its upper bound, so the uniform scale is 1, 2,
		// 3 or 4.
		int scaleValue = Random.Range(1, 5);
		this.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);

		scoreBoard = GameObject.FindWithTag("Background").GetComponent("ScoreBoard") as ScoreBoard;

		createdDateTime = System.DateTime.Now;
	}

	// Update is called once per frame
	void Update () {
		this.transform.RotateAround(this.collider.bounds.center, new Vector3(-1, 0, 0), -xRotation);
		this.transform.RotateAround(this.collider.bounds.center, new Vector3(0, -1, 0), -yRotation);		
		this.transform.RotateAround(this.collider.bounds.center, new Vector3(0, 0, -1), -zRotation);		

		if (this.transform.position.z < -15) {
			this.scoreBoard.IncreseScore();
			Destroy (this.gameObject);
		}

		var span = System.DateTime.Now - createdDateTime;
		if(50 < span.TotalSeconds) {
			this.scoreBoard.IncreseScore();
			Destroy (this.gameObject);
		}
	}

	void OnCollisionEnter(Collision collision){
		if (collision.collider.tag == "Player") {
			Destroy(this.gameObject);
		}
	}
}
