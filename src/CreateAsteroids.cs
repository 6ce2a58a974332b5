using UnityEngine;

public class CreateAsteroids : MonoBehaviour {
	public GameObject asteroid;

	private float spawnDelay;
	private float SPAWN_DELAY = 0.1f;

	// Use this for initialization
	void Start () {
		spawnDelay = SPAWN_DELAY;
	}
	
	// Update is called once per frame
	void Update () {
		spawnDelay -= Time.deltaTime;

		if(spawnDelay <= 0) {
			Instantiate(asteroid, new Vector3(Random.Range(-5f, 5f), 1f, 0f), Quaternion.identity);
			// Shrinks the interval by 1% per spawn, clamped to 0.2–1 s. From the 0.1 start, 0.099
			// clamps to 0.2, and 0.198 clamps back to 0.2.
			SPAWN_DELAY = Mathf.Clamp(SPAWN_DELAY * 0.99f, 0.2f, 1f);
			spawnDelay = SPAWN_DELAY;
		}
	}
}
