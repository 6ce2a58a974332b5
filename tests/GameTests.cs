/*
 * Runs the game headless through Levels and the stub engine, then checks what the scripts left in
 * Engine.objects, Engine.texts, PlayerPrefs and the captured console output. Each test gets a new
 * instance. Its constructor points Console at a fresh StringWriter, clears prefs and input, loads
 * the start level and runs one frame, so the menu scripts have had Awake, Start and one OnGUI
 * pass. Time is counted in the stub's fixed 0.02 s frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.Renrilio.Animations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	StringWriter output = new StringWriter();

	public GameTests() {
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Input.keys.Clear();
		Input.held = false;
		Levels.Begin();
		Levels.Frame();
	}

	static void Frames(int n) {
		for (int i = 0; i < n; i++) Levels.Frame();
	}

	/// <summary>
	/// The click's frame only requests the play level; the extra frame gives the play level's
	/// objects their Awake and Start.
	/// </summary>
	static void Play() {
		Levels.Click("Play");
		Levels.Frame();
	}

	static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	static GameObject[] Asteroids() => Engine.objects.Where(o => o.tag == "Asteroid").ToArray();
	static ScoreBoard Board() => Find("Background").GetComponent<ScoreBoard>();
	/// <summary>
	/// Clones the prefab asteroid that the spawner holds; the clone joins the level at once and
	/// gets Awake and Start on the next frame.
	/// </summary>
	static GameObject Spawn(Vector3 at) => (GameObject)Object.Instantiate(Find("Asteroids").GetComponent<CreateAsteroids>().asteroid, at, Quaternion.identity);

	[Fact]
	public void StartMenuShowsTitleAndPlayLoadsPlay() {
		Assert.Contains("In the space", Engine.texts);
		Levels.Click("Play");
		Assert.Equal("play", Application.loadedLevelName);
	}

	[Fact]
	public void MoreGamesOpensTheStoreLink() {
		Levels.Click("More games");
		Assert.Contains("open URL: market://search?q=pub:", output.ToString());
	}

	[Fact]
	public void SignedInAtStartAndSignOutSignInSwitchTheButtons() {
		Levels.Click("Leaderboard");
		Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER: ", output.ToString());
		Levels.Click("Google Sign Out");
		// The sign-out happens during OnGUI of the click's frame, which has already drawn the old
		// buttons, so the new set shows only in the next frame.
		Levels.Frame();
		Assert.DoesNotContain("Leaderboard", Engine.texts);
		Levels.Click("Google Sign In");
		Levels.Frame();
		Assert.Contains("Leaderboard", Engine.texts);
		Levels.Click("Google Sign Out");
		Levels.Begin();
		Levels.Frame();
		Assert.Contains("Google Sign Out", Engine.texts);
	}

	[Fact]
	public void ExitQuitsTheGame() {
		Levels.Click("Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuAsteroidTurnsAboutItsCentre() {
		var asteroid = Find("Asteroid").transform;
		var at = asteroid.position;
		var turned = asteroid.rotation;
		Levels.Frame();
		Assert.NotEqual(turned, asteroid.rotation);
		Assert.Equal(at, asteroid.position);
	}

	[Fact]
	public void StartScreenIsLoggedOnlyWhenAnalyticsIsThere() {
		Assert.Contains("analytics: screen start", output.ToString());
		// Destroy takes effect at the end of the next frame, which removes the object from the
		// level before the logger is added.
		Object.Destroy(Find("Analytics"));
		Levels.Frame();
		var before = output.ToString();
		new GameObject("Log").AddComponent<GoogleAnalyticsLog>();
		Levels.Frame();
		Assert.Equal(before, output.ToString());
	}

	[Fact]
	public void AsteroidsSpawnAfterATenthThenEveryFifthOfASecond() {
		Levels.Click("Play");
		Frames(4);
		Assert.Empty(Asteroids());
		Frames(1);
		var first = Assert.Single(Asteroids()).transform.position;
		Assert.InRange(first.x, -5, 5);
		Assert.Equal(new Vector3(first.x, 1, 0), first);
		// The interval shrinks by 1% a spawn but is clamped to 0.2 s (11 frames, as 0.02 s steps fall).
		Frames(105);
		Assert.Equal(10, Asteroids().Length);
	}

	[Fact]
	public void AsteroidsFlyTowardThePlayerAndScorePastTheLine() {
		Play();
		// At x = 8 even the largest clone, 4 wide and so spanning x 6 to 10, stays clear of the
		// ship's box at x −0.5 to 0.5.
		var asteroids = Enumerable.Range(0, 40).Select(i => Spawn(new Vector3(8, 1, -14.9f))).ToArray();
		Levels.Frame();
		foreach (var asteroid in asteroids) {
			Assert.InRange(asteroid.GetComponent<Rigidbody>().velocity.z, -2.4f, -0.4f);
			Assert.Contains(asteroid.transform.localScale, new[] { 1, 2, 3, 4 }.Select(n => new Vector3(n, n, n)));
			Assert.NotEqual(Quaternion.identity, asteroid.transform.rotation);
		}
		Assert.Equal(0, Board().GetScore());
		Frames(15);
		Assert.DoesNotContain(asteroids, a => a);
		Assert.Equal(40, Board().GetScore());
	}

	[Fact]
	public void OldAsteroidsScoreAndOnesThatHitTheShipDoNot() {
		Play();
		var old = Spawn(new Vector3(8, 1, 0));
		Levels.Frame();
		// Sets the private creation time 51 seconds back, so the clone counts as old without
		// waiting.
		typeof(Asteroid).GetField("createdDateTime", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(old.GetComponent<Asteroid>(), DateTime.Now.AddSeconds(-51));
		Levels.Frame();
		Assert.False(old);
		// A clone on the ship's position overlaps the ship's box in that very frame; the score
		// stays at the 1 from the old asteroid.
		var hit = Spawn(Find("Ship").transform.position);
		Levels.Frame();
		Assert.False(hit);
		Assert.Equal(1, Board().GetScore());
	}

	[Fact]
	public void ScoreIsShownEachFrame() {
		Play();
		Board().IncreseScore();
		Levels.Frame();
		Assert.Equal(new[] { "1" }, Engine.texts);
	}

	[Fact]
	public void ArrowKeysAndSideThirdsSteerAndBankTheShip() {
		Play();
		var ship = Find("Ship").transform;
		Input.keys.Add(KeyCode.LeftArrow);
		Frames(10);
		Assert.True(ship.position.x < 0 && ship.rotation.z > 0);
		Input.held = true;
		Input.mousePosition = new Vector3(Screen.width - 1, 100, 0);
		Frames(20);
		Assert.True(ship.position.x > 0 && ship.rotation.z < 0);
	}

	[Fact]
	public void SteeringStopsPastTheLimitsAndInTheMiddleThird() {
		Play();
		var ship = Find("Ship").transform;
		ship.position = new Vector3(-5.5f, 1, -10);
		Input.keys.Add(KeyCode.LeftArrow);
		Frames(5);
		Assert.Equal(-5.5f, ship.position.x);
		ship.position = new Vector3(5.5f, 1, -10);
		Input.keys = new() { KeyCode.RightArrow };
		Frames(5);
		Assert.Equal(5.5f, ship.position.x);
		Input.keys = new() { KeyCode.LeftArrow };
		Input.held = true;
		// x = 360 lies in the middle third of the 720-pixel screen; holding the mouse there stops
		// steering even though the left arrow is down.
		Input.mousePosition = new Vector3(Screen.width / 2, 100, 0);
		Frames(5);
		Assert.Equal(5.5f, ship.position.x);
	}

	[Fact]
	public void AnAsteroidHitKillsTheShipAndRetryGetsTheScore() {
		Play();
		var ship = Find("Ship").transform;
		var at = ship.position;
		Board().IncreseScore();
		Spawn(at);
		Levels.Frame();
		Assert.Contains("sound: Explosion sound", output.ToString());
		Assert.Equal(at + new Vector3(0, 0, 2), Find("Explosion(Clone)").transform.position);
		Levels.Frame();
		Assert.NotEqual(at, ship.position);
		// The test expects the retry level to load between the 142nd and the 151st frame after the
		// hit, about 2.84 to 3.02 s later.
		Frames(140);
		Assert.Equal("play", Application.loadedLevelName);
		Frames(10);
		Assert.Equal("retry", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentScore"));
	}

	[Fact]
	public void RetryScreenSavesABeatenBestAndItsButtonsLoadLevels() {
		PlayerPrefs.SetInt("BestScore", 3);
		PlayerPrefs.SetInt("CurrentScore", 5);
		Levels.Load("retry");
		Levels.Frame();
		Assert.Equal(new[] { "Best score : 3", "Current Score : 5", "Retry", "Main Menu" }, Engine.texts);
		Assert.Equal(5, PlayerPrefs.GetInt("BestScore"));
		Levels.Click("Retry");
		Assert.Equal("play", Application.loadedLevelName);
	}

	[Fact]
	public void AnUnbeatenBestStaysAndNoSavedBestReadsZero() {
		Levels.Load("retry");
		Levels.Frame();
		Assert.Contains("Best score : 0", Engine.texts);
		PlayerPrefs.SetInt("BestScore", 9);
		PlayerPrefs.SetInt("CurrentScore", 4);
		Levels.Load("retry");
		// No frame is run after loading, because the click's frame runs Awake and Start first and
		// then OnGUI, so the button works in the level's first frame.
		Levels.Click("Main Menu");
		Assert.Equal(9, PlayerPrefs.GetInt("BestScore"));
		Assert.Equal("start", Application.loadedLevelName);
	}

	[Fact]
	public void RetryReportsTheScoreToTheLeaderboardAfterSignIn() {
		PlayerPrefs.SetInt("CurrentScore", 4242);
		Levels.Load("retry");
		Levels.Click("Main Menu");
		Levels.Frame();
		Levels.Click("Leaderboard");
		// The stub platform keeps the best score per board for the whole run, and the leaderboard
		// call prints it.
		Assert.Contains("best score 4242", output.ToString());
	}

	[Fact]
	public void NoScoreIsReportedWhenSignInFails() {
		Social.Active = new RefusingPlatform();
		Levels.Load("retry");
		Levels.Frame();
		Assert.False(((RefusingPlatform)Social.Active).reported);
	}

	class RefusingPlatform : ISocialPlatform, ILocalUser {
		public bool reported;
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => callback(false);
		/// <summary>
		/// Records the call but never runs the callback.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback) => reported = true;
	}

	[Fact]
	public void RayGunLineRunsToTheHitWhileHeldStaysOnAMissAndHidesOnRelease() {
		Levels.Click("Play");
		var ship = Find("Ship");
		var line = ship.GetComponent<LineRenderer>();
		// The centre of the 720 × 1280 screen is (360, 640), which gives a ray straight along +z
		// from the camera.
		var centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.held = true;
		Input.mousePosition = centre;
		Levels.Frame();
		Assert.Equal(ship.transform.position, line.GetPosition(0));
		Assert.Equal(new Vector3(0, 1, -11.5f), line.GetPosition(1));
		Input.mousePosition = new Vector3(0, 0, 0);
		// A ray from the corner misses, so the line keeps its last end point and stays shown while
		// the button is held.
		Levels.Frame();
		Assert.True(line.enabled);
		Assert.Equal(new Vector3(0, 1, -11.5f), line.GetPosition(1));
		Input.held = false;
		Levels.Frame();
		Assert.False(line.enabled);
	}

	[Fact]
	public void ShakeJittersAboutTheCapturedPoseThenStops() {
		// A bare Transform outside any level, with Update called directly rather than through the
		// engine.
		var transform = new Transform();
		foreach (var shake in new[] { new Shake(transform), new Shake(transform, 1f, 0.25f) }) {
			var pose = transform.position = new Vector3(1, 2, 3);
			shake.DoShake();
			shake.Update();
			var off = transform.position - pose;
			// The squared offset must lie between 1e-12 and 1, so the pose moved, but by at most 1
			// unit.
			Assert.InRange(off.x * off.x + off.y * off.y + off.z * off.z, 1e-12f, 1);
			for (int i = 0; i < 40; i++) shake.Update();
			var still = transform.position;
			// After 41 updates the shake has ended, so one more update leaves the position as it
			// is.
			shake.Update();
			Assert.Equal(still, transform.position);
		}
	}
}
