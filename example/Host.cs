// Plays Unity's part: builds the game's scene, loads it, runs frames and passes the player's typed
// input to the game, one command a line (see README), and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// Binding flags that reach public and private instance fields, used to read and set fields
	/// such as PlayerScript's dead and GameplayController's playerPrefab.
	/// </summary>
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Each line of standard input is one command, read until the input ends; Start runs first so
	/// that the scene exists.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	/// <summary>
	/// Engine.Load looks up the builder by name, so the registration must come first; loading only
	/// wakes the objects, and their Start methods wait for the first frame.
	/// </summary>
	public static void Start() {
		Engine.scenes["Main"] = BuildScene;
		Engine.Load("Main");
	}

	public static void Command(string line) {
		// Repeated spaces are dropped, so "frames  3" gives two words; a blank line gives no words
		// and falls to the empty case.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "": break;
			// A missing or non-numeric count throws, and the catch below prints the error instead
			// of ending the input loop.
			case "frames": Frames(int.Parse(w[1])); break;
			case "touch":
				// With the width of 1080 the touch lands at x=810 for right or 270 for left, on
				// either side of InputHandler's split at 540.
				float x = w[1] == "right" ? 0.75f : w[1] == "left" ? 0.25f : throw new ArgumentException("left or right?");
				Input.touches.Add(new Touch { position = new Vector2(x * Screen.width, 100) });
				Frames(int.Parse(w[2]));
				Input.touches.Clear();
				break;
			case "hit": Hit(w[1]); break;
			// Find sees only active objects, so a hidden button reports "no" and its name; the
			// object's first IPointerClickHandler gets an empty event.
			case "click": Need(GameObject.Find(w[1]), w[1]).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData()); break;
			case "answer":
				if (AndroidDialog.open == null) Console.WriteLine("no dialog is open");
				else AndroidDialog.open.Answer(Enum.Parse<AndroidDialogResult>(w[1]));
				break;
			case "call":
				// The argument is Type.Member, such as UIController.playGame: only a public method
				// is found, and it is called with no arguments.
				Component target = Script(w[1]);
				Need(target.GetType().GetMethod(w[1].Split('.')[1]), w[1]).Invoke(target, null);
				break;
			case "set":
				Component script = Script(w[1]);
				FieldInfo field = Need(script.GetType().GetField(w[1].Split('.')[1], Fields), w[1]);
				// The invariant culture reads a value such as 1.5 with a dot as the decimal point,
				// whatever the machine's locale.
				field.SetValue(script, Convert.ChangeType(w[2], field.FieldType, CultureInfo.InvariantCulture));
				break;
			case "state": Console.WriteLine(State()); break;
			case "prefs":
				foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value);
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		} catch (Exception e) {
			// An exception thrown inside a method called by reflection arrives wrapped, so the
			// inner one's message is printed when there is one.
			Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>
	/// Turns a failed lookup into an error that names what was missing, which Command prints as "no
	/// X".
	/// </summary>
	static T Need<T>(T thing, string name) where T : class {
		return thing ?? throw new ArgumentException("no " + name);
	}

	/// <summary>
	/// Each frame adds timeScale/60 to Time.time, so at scale 1 "frames 60" is one second of game
	/// time.
	/// </summary>
	static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	/// <summary>
	/// The text before the first dot is looked up as a full type name in the assembly that holds
	/// GameplayController, and the first live instance is returned.
	/// </summary>
	static Component Script(string typeAndMember) {
		string type = typeAndMember.Split('.')[0];
		Type t = Need(typeof(GameplayController).Assembly.GetType(type), type);
		return Need(Object.FindObjectOfType(t) as Component, type + " in the scene");
	}

	// As physics would: the lowest such collider at or above the player's feet, else the nearest below.
	static void Hit(string tag) {
		GameObject player = Need(Singleton<GameplayController>.Instance.player, "player");
		var colliders = GameObject.FindGameObjectsWithTag(tag).Where(g => g.GetComponent<Collider2D>() && g != player)
			.OrderBy(g => g.transform.position.y).ToList();
		// With the player at y=2.5 and triggers at 1, 3 and 9, the trigger at 3 is chosen; if
		// every one lies below, the highest of them is taken.
		GameObject other = Need(colliders.FirstOrDefault(g => g.transform.position.y >= player.transform.position.y) ?? colliders.LastOrDefault(), tag);
		// One frame runs at the new height before the trigger message, so Update methods see the
		// position first.
		player.transform.position = new Vector3(0, other.transform.position.y, 0);
		Engine.Frame();
		player.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
	}

	public static string State() {
		GameplayController gc = Singleton<GameplayController>.Instance;
		TerrainSpawner ts = Singleton<TerrainSpawner>.Instance;
		UIController ui = Singleton<UIController>.Instance;
		GameObject player = gc.player;
		GameObject text = Singleton<TutorialController>.Instance.textArea;
		AudioSource music = Singleton<MusicManager>.Instance.music;
		// The pieces are read from PlayerScript's dead field; without a live player the count is
		// zero.
		GameObject[] pieces = player ? (GameObject[])typeof(PlayerScript).GetField("dead", Fields).GetValue(player.GetComponent<PlayerScript>()) : new GameObject[0];
		// Prints name=value pairs separated by spaces; First throws when neither background is
		// active, and Command reports that.
		return string.Join(" ",
			"time=" + Time.time.ToString("F2"),
			"y=" + (player ? player.transform.position.y.ToString("F2") : "none"),
			"speed=\"" + Singleton<DebugInfoController>.Instance.currentSpeed.text + "\"",
			"gamePaused=" + gc.GamePaused,
			"playerPaused=" + gc.PlayerPaused,
			"level=" + (ts.currSegment ? ts.currentLevelIndex + " \"" + ts.currentLevel + "\"" : "none"),
			"segment=" + ts.currSegment,
			"deaths=" + PlayerScript.CurrentDeaths,
			"text=" + (text.activeSelf ? "\"" + text.GetComponent<Text>().text + "\"" : "hidden"),
			"menu=" + ui.menu.activeSelf,
			"end=" + ui.endScreen.activeSelf,
			"music=" + music.clip + (music.mute ? "(muted)" : ""),
			"sound=" + Singleton<SoundController>.Instance.GetComponent<AudioSource>().lastPlayed,
			"background=" + Singleton<BackgroundManager>.Instance.backgrounds.First(b => b.activeSelf).name,
			"holder=" + Camera.main.transform.parent.position.y.ToString("F2"),
			"sprite=" + (player && player.GetComponent<SpriteRenderer>().enabled),
			"pieces=" + pieces.Count(p => p.activeSelf));
	}

	/// <summary>
	/// Setting the parent before the position makes y local to the parent; SetActive comes last, so
	/// an inactive object stays a prefab until Instantiate copies it as active.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float y = 0, string tag = "Untagged", bool active = true) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.parent = parent ? parent.transform : null;
		g.transform.localPosition = new Vector3(0, y, 0);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name) where T : Component {
		return Make(name).AddComponent<T>();
	}

	/// <summary>
	/// The trigger object takes its name from its tag and carries a trigger collider, which is how
	/// Hit finds it.
	/// </summary>
	static GameObject Trigger(string tag, GameObject segment, float y) {
		GameObject g = Make(tag, segment, y, tag);
		g.AddComponent<BoxCollider2D>().isTrigger = true;
		return g;
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	// What the scene file would hold, with the Inspector's values. Prefabs are inactive.
	static void BuildScene() {
		Camera camera = Make("Main Camera", Make("CameraHolder"), 0, "MainCamera").AddComponent<Camera>();
		Make("Parallax");
		Add<GameSettings>("GameSettings");

		// The three inactive pieces go into PlayerScript's dead field; Instantiate maps that array
		// to the copy's own pieces.
		GameObject player = Make("Player", null, 0, "Untagged", false);
		player.AddComponent<PlayerScript>();
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<PolygonCollider2D>();
		player.AddComponent<Animation>();
		typeof(PlayerScript).GetField("dead", Fields).SetValue(player.GetComponent<PlayerScript>(),
			new[] { Make("piece1", player, 0, "Untagged", false), Make("piece2", player, 0, "Untagged", false), Make("piece3", player, 0, "Untagged", false) });

		GameplayController gc = Add<GameplayController>("GameplayController");
		typeof(GameplayController).GetField("playerPrefab", Fields).SetValue(gc, player);
		gc.mCamera = camera;
		gc.playerTimeScale = 1;
		gc.enviroTimeScaleMP = 1.5f;
		gc.allTimeScaleMP = 1;

		// Six inactive segment prefabs, two per level and ordered bottom to top, each with borders
		// at 0 and 10 and a hidden obstacle at 5.
		string[] levelNames = { "Ground", "Clouds", "Space" };
		var segments = new List<GameObject>();
		for (int level = 0; level < 3; level++) {
			for (int part = 0; part < 2; part++) {
				GameObject segment = Make("Segment" + level + part, null, 0, "Untagged", false);
				SegmentScript script = segment.AddComponent<SegmentScript>();
				script.currLevelIndex = level;
				script.levelName = levelNames[level];
				Make("borderBottom", segment, 0);
				Make("borderTop", segment, 10);
				Make("obstacle", Make("Obstacles", segment, 0, "Untagged", false), 5).AddComponent<BoxCollider2D>();
				// Only the first part of a level has a save point and a start trigger; the
				// tutorial trigger is only in Segment00, and the finish only in Segment21.
				if (part == 0) {
					Make("checkpointAnimation", Trigger("savePoint", segment, 1)).AddComponent<Animator>();
					Trigger("startsegment", segment, 2);
				}
				if (level == 0 && part == 0) Trigger("tutorial", segment, 3);
				if (level == 2 && part == 1) Trigger("finishTrigger", segment, 9);
				segments.Add(segment);
			}
		}
		Add<TerrainSpawner>("TerrainSpawner").segments = segments.ToArray();
		Add<InputHandler>("InputHandler");
		SoundController sound = Add<SoundController>("SoundController");
		sound.warningSound = Clip("warning");
		sound.checkpointSound = Clip("checkpoint");
		sound.deathSound = Clip("death");
		UIController ui = Add<UIController>("UIController");
		ui.menu = Make("Menu");
		ui.endScreen = Make("EndScreen", null, 0, "Untagged", false);
		TutorialController tutorial = Add<TutorialController>("TutorialController");
		tutorial.textArea = Make("TextArea", null, 0, "Untagged", false);
		tutorial.textArea.AddComponent<Text>();
		tutorial.texts = new[] { "Touch the right side to speed up", "Touch the left side to slow down", "Checkpoints save your stage" };
		Add<BackgroundManager>("BackgroundManager").backgrounds = new[] { Make("Background1"), Make("Background2", null, 0, "Untagged", false) };
		Add<DebugInfoController>("DebugInfoController").currentSpeed = Make("SpeedText").AddComponent<Text>();
		Add<RateGame>("RateGame");
		Add<MusicManager>("MusicManager");
		Add<KeyHolder>("KeyHolder");
		// ResetManager sits on an object named ResetButton, the name that click looks up.
		Add<ResetManager>("ResetButton");
	}
}
