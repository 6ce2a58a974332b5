/*
 * Moves the ship sideways by physics force, from the arrow keys or from holding a press in the
 * left or right third of the screen, and tilts it toward the direction of travel. Force toward a
 * side is added only while x is inside -5 to 5. An "Asteroid" hit runs Die. It plays the explosion
 * sound, starts the shake and spawns the explosion prefab. After three seconds it loads the
 * "retry" scene and saves the score as "CurrentScore", which RetryMenu reads.
 */
using UnityEngine;
using System.Collections;
using Com.Renrilio.Animations;

public class PlayerController : MonoBehaviour {
	private static float SPEED = 0.1f;
	private static float LEFT_LIMIT = -5.0f;
	private static float RIGHT_LIMIT = 5.0f;

	public GameObject explosion;
	public AudioSource explosionSound;


	private Shake shake;

	private Vector3 targetPostion;

	private int moveDirection;

	private float leftClickArea;
	private float rightClickArea;

	private ScoreBoard scoreBoard;
	private bool dead;

	// Use this for initialization
	void Start () {
		shake = new Shake(this.transform);
		targetPostion = this.transform.position;

		// Integer division happens before the float conversion. A 1280-pixel-wide screen gives 426
		// and 852, so presses at x ≤ 426 steer left and at x ≥ 852 steer right.
		leftClickArea = Screen.width / 3;
		rightClickArea = Screen.width / 3 * 2;

		scoreBoard = GameObject.FindWithTag("Background").GetComponent("ScoreBoard") as ScoreBoard;
	}

	void FixedUpdate(){
		if (Input.GetKey(KeyCode.LeftArrow) && LEFT_LIMIT < this.transform.position.x) {
			moveDirection = -1;
		} else if (Input.GetKey(KeyCode.RightArrow) && this.transform.position.x < RIGHT_LIMIT) {
			moveDirection = 1;
		} else {
			moveDirection = 0;
		}

		// A held press overrides the keys, and a press in the middle third sets no movement.
		if(Input.GetMouseButton(0) == true) {
			if(Input.mousePosition.x <= leftClickArea && LEFT_LIMIT < this.transform.position.x) {
				moveDirection = -1;
			} else if(rightClickArea <= Input.mousePosition.x && this.transform.position.x < RIGHT_LIMIT) {
				moveDirection = 1;
			} else {
				moveDirection = 0;
			}
		}

		if (moveDirection == -1) {
			this.rigidbody.AddForce(-10f, 0f, 0f);
			// Blends toward a z component of 0.2. In FixedUpdate, deltaTime is the fixed step, so
			// a 0.02 step gives a blend factor of 0.006 and the tilt builds slowly.
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, new Quaternion(this.transform.rotation.x, this.transform.rotation.y, 0.2f, this.transform.rotation.w), Time.deltaTime * 0.3f);
		} else if (moveDirection == 1) {
			this.rigidbody.AddForce(10f, 0f, 0f);
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, new Quaternion(this.transform.rotation.x, this.transform.rotation.y, -0.2f, this.transform.rotation.w), Time.deltaTime * 0.3f);
		} else {
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, new Quaternion(this.transform.rotation.x, this.transform.rotation.y, 0.0f, this.transform.rotation.w), Time.deltaTime * 0.3f);
		}

		shake.Update();
	}

	void OnCollisionEnter(Collision collision){
		if (collision.collider.tag == "Asteroid") {
			this.Die();
		}
	}

	public void Die(){
		// Stops repeated asteroid hits from starting the coroutine again.
		if (dead) return;
		dead = true;
		StartCoroutine("DieAction");
	}

	private IEnumerator DieAction() {
		this.explosionSound.audio.Play();
		shake.DoShake();
		Instantiate(explosion, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 2), Quaternion.identity);
		
		yield return new WaitForSeconds(3);
		
		Application.LoadLevel("retry");

		PlayerPrefs.SetInt("CurrentScore", scoreBoard.GetScore());
	}
}
