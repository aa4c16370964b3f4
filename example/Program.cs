// The host's part of the engine: the build settings and scenes, the prefabs under Resources, the
// frame loop, and typed commands handed to the scripts as clicks and triggers.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Instance members of any visibility, so `Set` can reach private fields and `Execute` can
	/// reach private methods by reflection.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// One silent clip shared by the prefab's `sndButton` field and each level's `SceneController`
	/// audio source.
	/// </summary>
	static readonly AudioClip blank = new AudioClip { name = "blank" };

	/// <summary>
	/// Lists the scene names, installs `Build` as the scene builder and registers three prefabs
	/// under Resources names before `Main` loads any scene.
	/// </summary>
	static Program () {
		// Gives 19 names: "mainmenu", then "level1" through "level18" from Range(1, 18).
		Application.levels = new[] { "mainmenu" }.Concat (Enumerable.Range (1, 18).Select (i => "level" + i)).ToArray ();
		Application.build = Build;

		GameObject ads = Make ("AdsControl");
		ads.AddComponent<UnityAds> ();
		Set (ads.AddComponent<AutorateControl> (), "sndButton", blank);
		ads.AddComponent<Canvas> ();
		Resources.Add ("AdsControl", ads);

		GameObject revive = Make ("Revive_project");
		Revive_Manager manager = revive.AddComponent<Revive_Manager> ();
		// The canvas starts inactive under the revive root, so the panel made under it is active
		// itself but not in the hierarchy until the canvas is switched on.
		GameObject canvas = Make ("ReviveCanvas", revive, false), panel = Make ("PanelRevive", canvas);
		Set (manager, "myCanvas", canvas);
		Set (manager, "panel_revive", panel);
		Set (manager, "txtCount", Make ("TxtCount", panel).AddComponent<Text> ());
		Set (manager, "panel_select_pos", Make ("PanelSelectPos", canvas, false));
		manager.revivePos = Make ("RevivePos", revive, false).AddComponent<Revive_Pos_Control> ().transform;
		Resources.Add ("Revive_project", revive);

		GameObject crack = Make ("Bike crack");
		crack.tag = "bikebody";
		// Carries the same tag as the level's bike object.
		Resources.Add ("Player/Bike crack", crack);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		// A null parent leaves the object at the root.
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	static Text Label (string name, GameObject parent = null, bool active = true) {
		return Make (name, parent, active).AddComponent<Text> ();
	}

	// Sets a private [SerializeField] field, as the engine's loader does.
	static void Set (object target, string field, object value) {
		// `GetField` returns null for a misspelled name, so the call then throws
		// `NullReferenceException`.
		target.GetType ().GetField (field, Any).SetValue (target, value);
	}

	/// <summary>
	/// "mainmenu" gets only a loading label; every other name gets the same level layout of camera,
	/// bike and controller.
	/// </summary>
	static void Build (string scene) {
		if (scene == "mainmenu") {
			LoadingText loading = Make ("Loading").AddComponent<LoadingText> ();
			loading.textObject = loading.gameObject.AddComponent<Text> ();
			loading.textString = "Loading";
			loading.waitTime = 0.5f;
			return;
		}
		GameObject camera = Make ("Main Camera"), bike = Make ("Bike");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0, 0, -10);
		camera.AddComponent<Camera> ();
		// The follow camera is pointed at the bike made on the same line above.
		camera.AddComponent<tk2dTileMapDemoFollowCam> ().target = bike.transform;
		bike.tag = "bikebody";
		bike.transform.position = new Vector3 (10, 2, 0);

		SceneController c = Make ("SceneController").AddComponent<SceneController> ();
		c.gameObject.AddComponent<AudioSource> ().clip = blank;
		c.scoreKeeper = c.gameObject.AddComponent<ScoreKeeperScript> ();
		c.guiTimeText = Label ("Time");
		c.pauseResume = Make ("PauseResume").AddComponent<Toggle> ();
		c.PausePanel = Make ("PausePanel", null, false);
		// The game-over panel starts inactive, so its labels and button stay hidden until it is
		// shown; the complete text and Next button are also off themselves.
		GameObject over = c.GameoverPanel = Make ("GameoverPanel", null, false);
		c.gameoverText = Label ("GameoverText", over);
		c.gamecompleteText = Label ("GamecompleteText", over, false);
		c.theTime = Label ("TheTime", over);
		c.score = Label ("Score", over);
		c.theBestScore = Label ("TheBestScore", over);
		c.next = Make ("Next", over, false).AddComponent<Button> ();
	}

	public static void Begin (string scene) {
		Application.LoadLevel (scene);
	}

	public static void Main (string[] args) {
		Begin (args.Length > 0 ? args[0] : "level1");
		string line;
		// Echoes and runs each input line until end of input.
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Execute (line);
		}
	}

	public static void Execute (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			// Runs before every command, an empty line included, so newly built objects start
			// before anything steps or is called.
			Engine.StartAll ();
			if (words.Length == 0)
				return;
			// "wait s" runs round(s / Engine.step) steps; with a step of 0.02, "wait 1" gives 50.
			if (words[0] == "wait")
				for (long i = (long) Math.Round (double.Parse (words[1]) / Engine.step); i > 0; i--)
					Engine.Step ();
			else if (words[0] == "mouse")
				Input.mousePosition = new Vector3 (float.Parse (words[1]), float.Parse (words[2]), 0);
			else if (words[0] == "show")
				foreach (GameObject g in GameObject.all.Where (g => g.activeInHierarchy)) {
					Text text = g.GetComponent<Text> ();
					Canvas canvas = g.GetComponent<Canvas> ();
					Console.WriteLine (g.name + " " + g.transform.position + (text == null ? "" : " \"" + text.text + "\"")
						+ (canvas == null ? "" : canvas.enabled ? " canvas on" : " canvas off"));
				}
			else {
				// Any other first word names an object; the second word names a method on the
				// first of its components that has one, and later words become the arguments.
				GameObject target = GameObject.Find (words[0]) ?? throw new Exception ("no active object " + words[0]);
				var hit = target.GetComponents<Component> ().Select (c => (c, m: c.GetType ().GetMethod (words[1], Any)))
					.FirstOrDefault (h => h.m != null);
				if (hit.m == null)
					throw new Exception (words[0] + " has no method " + words[1]);
				// Each word is converted to its parameter's type; too few words throws, which the
				// catch below reports.
				object[] args = hit.m.GetParameters ().Select ((p, i) => Convert.ChangeType (words[i + 2], p.ParameterType)).ToArray ();
				object result = hit.m.Invoke (hit.c, args);
				if (hit.m.ReturnType != typeof (void))
					Console.WriteLine (result);
			}
		} catch (Exception e) {
			// `Invoke` wraps a method's own exception, so the inner message is shown; errors never
			// end the input loop.
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}
}
