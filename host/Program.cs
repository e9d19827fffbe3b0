// The start: does the engine's part. It builds the two scenes as the Unity scenes hold them, runs
// frames of the engine stand-in and reads one typed command a line, printing the view after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {

	// The race's start line: Distance Covered counts from here, and the finish is 300 m on.
	const float startLine = -534.8726f;
	static int seenLoads;

	public static void Main () {
		Console.Write (Start ());
		string line;
		while (!Application.quitting && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Console.Write (Command (line));
		}
	}

	// Registers and loads the menu, runs one frame and returns the view.
	public static string Start () {
		Engine.scenes.Clear ();
		Engine.scenes.Add (new KeyValuePair<string, Action> ("MainMenu", MainMenu));
		Engine.scenes.Add (new KeyValuePair<string, Action> ("Scene", Scene));
		Application.quitting = false;
		seenLoads = 0;
		Engine.Load (0);
		Engine.Frame ();
		return View ();
	}

	public static string Command (string line) {
		string[] w = line.Trim ().Split (' ');
		switch (w[0]) {
		case "frames":
			Frames (int.Parse (w[1]));
			break;
		case "key":
			Input.keys.Add ((KeyCode)Enum.Parse (typeof (KeyCode), w[1]));
			Engine.Frame ();
			break;
		case "click":
			GUI.click = new Vector2 (float.Parse (w[1]), float.Parse (w[2]));
			Engine.Frame ();
			break;
		case "touch":
			Input.touches = new Touch[] { new Touch { position = new Vector2 (float.Parse (w[1]), float.Parse (w[2])), phase = TouchPhase.Stationary } };
			Frames (int.Parse (w[3]));
			Input.touches = new Touch[0];
			break;
		case "send":
			(GameObject.Find ("Menu") ?? GameObject.Find ("Player")).SendMessage (w[1]);
			Engine.Frame ();
			break;
		default:
			return "unknown command: " + line + "\n";
		}
		return View ();
	}

	static void Frames (int n) {
		for (int i = 0; i < n && !Application.quitting; i++) {
			Engine.Frame ();
		}
	}

	static string View () {
		StringBuilder view = new StringBuilder ();
		if (seenLoads != Engine.loads) {
			seenLoads = Engine.loads;
			view.AppendLine ("scene " + Engine.scenes[Application.loadedLevel].Key);
		}
		Debug.lines.ForEach (l => view.AppendLine ("log " + l));
		Debug.lines.Clear ();
		foreach (GameObject go in GameObject.all.Where (g => g.transform.position.Equals (Vector3.zero))) {
			view.AppendLine ("shown " + go.name);
		}
		// Sound is not drawn, so each AudioSource says whether it plays and how far it has played.
		foreach (GameObject go in GameObject.all.Where (g => g.audio != null)) {
			view.AppendLine (string.Format ("sound {0} {1} {2:0.00}", go.name, go.audio.isPlaying ? "playing" : "paused", go.audio.time));
		}
		GUI.drawn.ForEach (d => view.AppendLine (d));
		return view.ToString ();
	}

	// Every object has its place: only a shown panel stands at the origin.
	static GameObject Place (string name, float x, float y, float z) {
		GameObject go = new GameObject (name);
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	static void MainMenu () {
		GameObject bike = Place ("Bike", 0, 0, 5);
		bike.AddComponent<AudioSource> ();
		MainMenuScript menu = Place ("Menu", 0, 1, -10).AddComponent<MainMenuScript> ();
		menu.rateURL = "https://example.com/rate";
		menu.moreURL = "https://example.com/more";
		menu.loading = Resources.Load<Texture2D> ("loading");
		menu.sound = new GUIStyle ();
		menu.level2 = new GUIStyle ();
		menu.level3 = new GUIStyle ();
		menu.mainmenugo = Place ("MainMenu", 10, 10, 10);
		menu.racemodego = Place ("RaceMode", 10, 10, 10);
		menu.levelsgo = Place ("Levels", 10, 10, 10);
		menu.quitgo = Place ("Quit", 10, 10, 10);
		menu.bike = bike;
	}

	static void Scene () {
		GameObject player = Place ("Player", 0, 0, startLine);
		player.AddComponent<AudioSource> ();
		Common common = player.AddComponent<Common> ();
		player.AddComponent<CoinAct> ().pausego = Place ("Pause", 10, 10, 10).transform;
		player.AddComponent<MotorControl> ().distance = startLine + 300;
		// The player's plain 20 m/s loses to Bike1 and beats Bike2 and Bike3; the booster beats Bike1.
		common.playerBike = player;
		common.bike1 = Bike<OpponentMotorControll1> ("Bike1", -2, 25);
		common.bike2 = Bike<OpponentMotorControll2> ("Bike2", 2, 18);
		common.bike3 = Bike<OpponentMotorControll3> ("Bike3", 4, 16);
		Place ("ObjectController", 0, 1, -10).AddComponent<ObjectController> ();
	}

	static GameObject Bike<T> (string name, float x, float speed) where T : OpponentMotorControll1, new () {
		GameObject bike = Place (name, x, 0, startLine);
		bike.AddComponent<T> ().speed = speed;
		return bike;
	}
}
