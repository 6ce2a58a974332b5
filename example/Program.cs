// The engine's part: it builds the levels from code, runs frames and takes a player's commands.
using System;
using System.Linq;
using UnityEngine;

// Reads one command per line from standard input, applies it to the current level and, if the
// command is accepted, prints the level name and the texts that the last OnGUI pass drew. Levels
// builds each level's objects in code after Engine.Load has emptied the old level. Frame steps the
// engine, then loads any level requested during that frame. Click holds a button text in
// Engine.click for that one frame, so GUILayout.Button with that text returns true.
Levels.Begin();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	// Empty entries are dropped so that repeated spaces don't make empty words; a blank line gives
	// no words, matches no case and prints the usage.
	if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) {
		Console.WriteLine("commands: frames N | click TEXT | keys [LeftArrow] [RightArrow] | mouse [X Y] | show");
		continue;
	}
	// Engine.Load clears the texts, so after a click that switched levels the list is empty until
	// the new level's first frame.
	Console.WriteLine(Application.loadedLevelName + ": " + string.Join(" | ", Engine.texts));
}

static bool Command(string[] words) {
	switch (words.FirstOrDefault()) {
	case "frames" when words.Length == 2 && int.TryParse(words[1], out var frames):
		for (int i = 0; i < frames; i++) Levels.Frame();
		return true;
	// Words after the first are joined with single spaces, so "click Google Sign In" matches a
	// button labelled with those three words.
	case "click" when words.Length > 1:
		Levels.Click(string.Join(" ", words.Skip(1)));
		return true;
	// A bare "keys" matches too, because All is true for no words, and it releases both arrows;
	// key names are case-sensitive.
	case "keys" when words.Skip(1).All(k => Enum.IsDefined(typeof(KeyCode), k)):
		Input.keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToHashSet();
		return true;
	case "mouse" when words.Length == 1:
		Input.held = false;
		return true;
	case "mouse" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
		Input.held = true;
		Input.mousePosition = new Vector3(x, y, 0);
		return true;
	case "show":
		foreach (var o in Engine.objects) Console.WriteLine(o.name + " at " + o.transform.position + " turned " + o.transform.rotation);
		var ray = Engine.objects.Select(o => o.GetComponent<LineRenderer>()).FirstOrDefault(l => l && l.enabled);
		if (ray) Console.WriteLine("ray gun line from " + ray.GetPosition(0) + " to " + ray.GetPosition(1));
		return true;
	}
	return false;
}

// The three levels, built as their scenes would hold them, and the frame step.
public static class Levels {
	public static void Begin() {
		Screen.width = 720;
		Screen.height = 1280;
		Load("start");
	}

	public static void Load(string name) {
		Engine.Load(name);
		if (name == "start") {
			var menu = new GameObject("Menu");
			var asteroid = new GameObject("Asteroid");
			asteroid.transform.position = new Vector3(0, 0, 5);
			asteroid.AddComponent<Collider>();
			menu.AddComponent<StartMenu>().asteroid = asteroid;
			menu.AddComponent<GoogleAnalyticsLog>();
			new GameObject("Analytics").AddComponent<GoogleAnalytics>();
		} else if (name == "play") {
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.position = new Vector3(0, 1, -16);
			camera.AddComponent<Camera>();
			new GameObject("Background") { tag = "Background" }.AddComponent<ScoreBoard>();

			var ship = new GameObject("Ship") { tag = "Player" };
			ship.transform.position = new Vector3(0, 1, -10);
			ship.AddComponent<Rigidbody>().drag = 3;
			ship.AddComponent<Collider>();
			var player = ship.AddComponent<PlayerController>();
			player.explosion = new GameObject("Explosion", true);
			player.explosionSound = new GameObject("Explosion sound").AddComponent<AudioSource>();
			ship.AddComponent<RayGun>().lineMaterial = new Material();
			ship.AddComponent<LineRenderer>().enabled = false;

			var asteroid = new GameObject("Asteroid", true) { tag = "Asteroid" };
			asteroid.AddComponent<Rigidbody>();
			asteroid.AddComponent<Collider>();
			asteroid.AddComponent<Asteroid>();
			new GameObject("Asteroids").AddComponent<CreateAsteroids>().asteroid = asteroid;
		} else if (name == "retry") {
			new GameObject("Menu").AddComponent<RetryMenu>();
		}
	}

	// One frame, then the level that Application.LoadLevel asked for.
	public static void Frame() {
		Engine.Frame();
		// Loading waits until the frame has ended, so the whole frame runs on the old level;
		// Engine.Load then resets requested.
		if (Engine.requested != null) Load(Engine.requested);
	}

	// One frame in which the player clicks the button with that text.
	public static void Click(string text) {
		Engine.click = text;
		Frame();
		Engine.click = null;
	}
}
