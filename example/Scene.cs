// Unity's part of the game, done in code: builds the scene (art and sound are blank placeholders
// named after their slot), runs its frames at 60 a second, and turns a player's commands into
// touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Scene {
	public const float frameTime = 1f / 60f;
	public Controls controls;
	private SpriteMaster sprites;
	/// <summary>
	/// Scene keeps its own table of every object it adds, keyed by name, so Find reaches hidden
	/// objects that GameObject.Find would skip; a name added twice keeps only the later object
	/// here.
	/// </summary>
	private Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// touches is the list handed to Input.touches at the next frame, and fingers maps each pressed
	/// object's name to the fingerId of its touch.
	/// </summary>
	private List<Touch> touches = new List<Touch>();
	private Dictionary<string, int> fingers = new Dictionary<string, int>();

	//builds the scene and runs its first frame (Awake, Start)
	public static Scene Load () {
		// Empties the player loop's objects and resets time and input, so nothing from an earlier
		// load runs or is hit by a raycast in this scene.
		PlayerLoop.Clear();
		Scene scene = new Scene();
		scene.Build();
		// This first Frame calls Awake and Start on the scripts added in Build, after their fields
		// have been set there.
		scene.Frame();
		return scene;
	}

	private void Build () {
		// The camera is added first, so Camera.main, which returns the first active object that
		// has a Camera, picks it.
		GameObject camera = Add("Main Camera", null, 0, 0);
		camera.AddComponent<Camera>();
		AudioSource song = camera.AddComponent<AudioSource>();

		// Only objects given a width get a box a touch can hit; where two active boxes overlap,
		// the raycast returns the one added earlier.
		GameObject menu = Add("MainMenu", null, 0, 0);
		Add("P1Lock", menu, 5, 0);
		Add("P2Lock", menu, -5, 0);
		Add("P1Selector", menu, 5, 0, 3, 2);
		Add("P2Selector", menu, -5, 0, 3, 2);
		Add("0PBG", menu, -3, -3, 2.5f, 1.5f);
		Add("1PBG", menu, 0, -3, 2.5f, 1.5f);
		Add("2PBG", menu, 3, -3, 2.5f, 1.5f);
		Add("PBGSel", menu, 0, -3);
		Add("Play", menu, 0, 0, 3, 2);
		Add("Exit", menu, 0, -5.5f, 3, 1.5f);
		Add("Facebook", menu, -10, -5.5f, 2, 2);
		Add("Twitter", menu, 10, -5.5f, 2, 2);
		// ReallyQuit, InGameHUD, PauseMenu and GameOver are roots, not children of MainMenu, so
		// hiding the menu does not hide them.
		GameObject quit = Add("ReallyQuit", null, 0, 0);
		Add("Yes", quit, -3, 0, 3, 2);
		Add("No", quit, 3, 0, 3, 2);
		GameObject hud = Add("InGameHUD", null, 0, 0);
		Add("P1Button", hud, 8.5f, -4.5f, 3, 3);
		Add("P2Button", hud, -8.5f, -4.5f, 3, 3);
		Add("PauseGameButton", hud, -9, 6.2f, 1.5f, 1.5f);
		GameObject pause = Add("PauseMenu", null, 0, 0);
		Add("Resume", pause, 0, 2, 4, 1.5f);
		Add("Restart", pause, 0, 0, 4, 1.5f);
		Add("MainMenuBtn", pause, 0, -2, 4, 1.5f);
		GameObject over = Add("GameOver", null, 0, 0);
		Add("RestartGO", over, -3, -3, 4, 1.5f);
		Add("MainMenuBtnGO", over, 3, -3, 4, 1.5f);
		Add("ActionText", null, 0, 2);
		// Each heli sits on its own side at x 5 for P1 and -5 for P2, as its lock, selector and
		// button do; its missile is a child at local (0.65, -0.5), and only P1's missile is then
		// mirrored on x.
		foreach (string player in new[] { "P1", "P2" }) {
			GameObject heli = Add(player, menu, player == "P1" ? 5 : -5, 3);
			heli.AddComponent<Animator>();
			GameObject missile = Add(player + "Missile", heli, 0, 0);
			missile.transform.localPosition = new Vector3(0.65f, -0.5f, 0);
			// Explosions and wrecks start at y -50, outside the view: with orthographicSize 7 the
			// camera spans y from -7 to 7.
			Add(player + "Explosion", null, 0, -50).AddComponent<Animator>();
		}
		objects["P1Missile"].transform.localScale = new Vector3(-1, 1, 1);

		//what Unity's inspector sets
		GameObject game = Add("Game", null, 0, 0);
		// These fields are filled before the first Frame, so Awake and Start already see them.
		controls = game.AddComponent<Controls>();
		game.AddComponent<Input0P>();
		game.AddComponent<Input1P>();
		game.AddComponent<Input2P>();
		game.AddComponent<MainMenu>();
		sprites = game.AddComponent<SpriteMaster>();
		SoundMaster soundMaster = game.AddComponent<SoundMaster>();
		game.AddComponent<AdMob>();
		controls.p1Dead = true;
		controls.p2Dead = true;
		controls.p1Wreck = Wrecks("P1");
		controls.p2Wreck = Wrecks("P2");

		// Eighteen blank clips named sound0 to sound17; the camera's AudioSource gets sound7,
		// which Show reports as the song.
		soundMaster.sound = Enumerable.Range(0, 18).Select(i => new AudioClip { name = "sound" + i }).ToArray();
		song.clip = soundMaster.sound[7];

		// Each slot gets count sprites named by slot and index, so Sprites("wreckSprite", 6) gives
		// wreckSprite0 to wreckSprite5; Show prints these names, which tells which sprite each
		// renderer now holds.
		sprites.buttonSprite = Sprites("buttonSprite", 5);
		sprites.heliSprite = Sprites("heliSprite", 3);
		sprites.heliTwoSprite = Sprites("heliTwoSprite", 3);
		sprites.modelSprite = Sprites("modelSprite", 3);
		sprites.originSprite = Sprites("originSprite", 3);
		sprites.wreckSprite = Sprites("wreckSprite", 6);
		sprites.scoreSprite = Sprites("scoreSprite", 6);
		sprites.actionTextSprite = Sprites("actionTextSprite", 7);
		sprites.winnerTextSprite = Sprites("winnerTextSprite", 2);
		// Renderer by name needs an object added earlier, so buttons, helis and wrecks come from
		// Add calls above, while model, origin, score and winner objects are added inline.
		sprites.button = new[] { Renderer("P1Button", sprites.buttonSprite[0]), Renderer("P2Button", sprites.buttonSprite[2]) };
		sprites.heli = new[] { Renderer("P1", sprites.heliSprite[0]), Renderer("P2", sprites.heliTwoSprite[1]) };
		// The order puts P1's two wrecks at indices 0 and 1 and P2's at 2 and 3.
		sprites.wreck = new[] { "P1Wreck0", "P1Wreck1", "P2Wreck0", "P2Wreck1" }.Select(name => Renderer(name, sprites.wreckSprite[0])).ToArray();
		sprites.model = new[] { Renderer(Add("P1Model", menu, 5, 1.5f), sprites.modelSprite[0]), Renderer(Add("P2Model", menu, -5, 1.5f), sprites.modelSprite[1]) };
		sprites.origin = new[] { Renderer(Add("P1Origin", menu, 5, -1.5f), sprites.originSprite[0]), Renderer(Add("P2Origin", menu, -5, -1.5f), sprites.originSprite[1]) };
		sprites.score = new[] { Renderer(Add("P1Score", hud, 3, 6), sprites.scoreSprite[0]), Renderer(Add("P2Score", hud, -3, 6), sprites.scoreSprite[0]) };
		sprites.actionText = Renderer("ActionText", sprites.actionTextSprite[0]);
		sprites.winnerText = Renderer(Add("WinnerText", over, 0, 4), sprites.winnerTextSprite[0]);
	}

	//an object at (x, y), with a box of width by height when it can be touched
	private GameObject Add (string name, GameObject parent, float x, float y, float width = 0, float height = 0) {
		GameObject added = new GameObject(name);
		if (parent != null) {
			added.transform.parent = parent.transform;
		}
		added.transform.position = new Vector3(x, y, 0);
		if (width > 0) {
			added.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		}
		objects[name] = added;
		return added;
	}

	/// <summary>
	/// Two wrecks per player, named by player and Wreck0 or Wreck1, each with a Rigidbody2D.
	/// </summary>
	private Rigidbody2D[] Wrecks (string player) {
		return new[] { 0, 1 }.Select(i => Add(player + "Wreck" + i, null, 0, -50).AddComponent<Rigidbody2D>()).ToArray();
	}

	private static Sprite[] Sprites (string slot, int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite { name = slot + i }).ToArray();
	}

	/// <summary>
	/// A name never added throws KeyNotFoundException from the dictionary, not Find's
	/// ArgumentException.
	/// </summary>
	private SpriteRenderer Renderer (string name, Sprite sprite) {
		return Renderer(objects[name], sprite);
	}

	private static SpriteRenderer Renderer (GameObject gameObject, Sprite sprite) {
		SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		return renderer;
	}

	//any object of the scene by its name, shown or not
	public GameObject Find (string name) {
		// The ArgumentException reaches the input loop, which prints it on standard error and
		// reads the next command.
		if (!objects.TryGetValue(name, out GameObject found)) {
			throw new ArgumentException("no object named " + name);
		}
		return found;
	}

	//runs one frame with the touches held and the keys pressed
	public void Frame () {
		// A copy is handed over, so changes to touches during the frame are seen only in the next
		// one.
		Input.touches = touches.ToArray();
		PlayerLoop.Frame(frameTime);
		// Keys last exactly one frame: they are cleared once the frame has read them.
		Input.keys.Clear();
		// An Ended touch is seen for one frame and then dropped, and every other touch becomes
		// Stationary, so Began is seen in one frame only; Touch is a struct, so each is rebuilt.
		touches.RemoveAll(touch => touch.phase == TouchPhase.Ended);
		touches = touches.Select(touch => new Touch { fingerId = touch.fingerId, position = touch.position, phase = TouchPhase.Stationary }).ToList();
	}

	//a touch begins on the object and is held until it is released
	public void Press (string name) {
		if (fingers.ContainsKey(name)) {
			throw new ArgumentException(name + " is pressed already");
		}
		// With the stub camera 1080 pixels span 14 units, so P1Button at (8.5, -4.5) maps to about
		// (1615.7, 192.9).
		Vector3 place = Camera.main.WorldToScreenPoint(Find(name).transform.position);
		int finger = 0;
		// Takes the lowest free fingerId: with fingers 0 and 1 held and 0 released, the next press
		// gets 0.
		while (fingers.ContainsValue(finger)) {
			finger++;
		}
		fingers[name] = finger;
		touches.Add(new Touch { fingerId = finger, position = place, phase = TouchPhase.Began });
		Frame();
	}

	public void Release (string name) {
		if (!fingers.Remove(name, out int finger)) {
			throw new ArgumentException(name + " is not pressed");
		}
		// The touch is still listed, since Frame drops only Ended touches; it keeps its position
		// and is marked Ended for the next frame.
		int held = touches.FindIndex(touch => touch.fingerId == finger);
		touches[held] = new Touch { fingerId = finger, position = touches[held].position, phase = TouchPhase.Ended };
		Frame();
	}

	/// <summary>
	/// Runs two frames, one with the touch Began and one with it Ended.
	/// </summary>
	public void Tap (string name) {
		Press(name);
		Release(name);
	}

	//the key is held for one frame
	public void Key (KeyCode key) {
		Input.keys.Add(key);
		Frame();
	}

	public void Wait (float seconds) {
		// The frame count is rounded: 0.5 s runs 30 frames, 0.01 s runs 1, and 0.005 s or a
		// negative time runs none.
		for (int frame = 0; frame < Math.Round(seconds / frameTime); frame++) {
			Frame();
		}
	}

	//what the screen shows, a line each
	public string Show () {
		// Only these six roots are listed, each by its own activeSelf.
		string[] screens = { "MainMenu", "ReallyQuit", "InGameHUD", "PauseMenu", "GameOver", "ActionText" };
		return "shown: " + string.Join(" ", screens.Where(name => objects[name].activeSelf)) + "\n"
			+ "action: " + sprites.actionText.sprite.name + "\n"
			+ "winner: " + sprites.winnerText.sprite.name + "\n"
			+ "score: " + sprites.score[0].sprite.name + " " + sprites.score[1].sprite.name + "\n"
			+ "buttons: " + sprites.button[0].sprite.name + " " + sprites.button[1].sprite.name + "\n"
			+ "helis: " + sprites.heli[0].sprite.name + " " + sprites.heli[1].sprite.name + "\n"
			+ Place("P1") + Place("P2") + Place("PBGSel")
			+ "song: " + Camera.main.GetComponent<AudioSource>().clip.name + "\n";
	}

	private string Place (string name) {
		Vector3 position = objects[name].transform.position;
		// Two decimals with a dot in any culture, as in "P1: 5.00 3.00".
		return string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.00} {2:0.00}\n", name, position.x, position.y);
	}

	//one typed command: tap, press or release NAME, key Space or Escape, wait SECONDS, show
	public void Run (string line) {
		// Extra spaces are dropped; no words or more than two fall to default and throw, and tap,
		// press or release without a name pass an empty name, which then throws.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length == 2 ? words[1] : "";
		switch (words.Length > 0 && words.Length <= 2 ? words[0] : "") {
			case "tap": Tap(argument); break;
			case "press": Press(argument); break;
			case "release": Release(argument); break;
			case "key":
				// TryParse is case-sensitive and also takes numbers such as 5, so IsDefined then
				// rejects any value that is not Space or Escape.
				if (!Enum.TryParse(argument, out KeyCode key) || !Enum.IsDefined(key)) {
					throw new ArgumentException("no key named " + argument);
				}
				Key(key);
				break;
			case "wait":
				// Parsed in the invariant culture, so "wait 1" runs 60 frames.
				if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
					throw new ArgumentException("not a number of seconds: " + argument);
				}
				Wait(seconds);
				break;
			case "show": Console.Write(Show()); break;
			default: throw new ArgumentException("cannot read: " + line);
		}
	}
}
