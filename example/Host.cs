// The engine's part of the start: builds the scenes in code, turns typed commands into input, contacts and frames, and tells what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	static readonly string[] productIds = { "5000wrongwaydodge", "50000wrongwaydodge", "500000wrongwaydodge", "5000000wrongwaydodge" };

	// The objects that persist, then TheGame.
	public static void Boot(string prefsFile)
	{
		// Reset comes first so a second Boot starts with no objects, frame 0, no queued store
		// answers and no owned purchases; a null prefs path then keeps prefs in memory only.
		Engine.Reset();
		PlayerPrefs.Load(prefsFile);
		// RunFrame destroys every root not marked kept and then calls this with the loaded name,
		// so it must be set before the first frame; an unknown name only logs, which leaves just
		// the kept objects.
		Engine.buildScene = name =>
		{
			if (name == "TheGame") BuildTheGame();
			else Debug.Log("no scene " + name);
		};
		// These are made before the load so they awake and start in frame 1, where the first one's
		// Start marks it kept; a root that is not kept by the end of that frame is destroyed by
		// the scene change.
		new GameObject("ChartboostPersistentObject", typeof(ChartboostPersistentObject));
		var iap = new GameObject("IAPPersistentObject", typeof(IAPPersistentObject)).GetComponent<IAPPersistentObject>();
		// One array is shared by all three store lists, so they hold the same four ids.
		iap.googleIABProductIDs = iap.iTunesProductIDs = iap.amazonProductIDs = productIds;
		new GameObject("AmazonAdsPersistentObject", typeof(AmazonAdsPersistentObject));
		new GameObject("TapjoyPersistentObject", typeof(TapjoyPersistentObject));
		// LoadLevel only records the name. Frame 1 starts the objects above and then builds
		// TheGame, and frame 2 awakens and starts the new scene before the first command.
		Application.LoadLevel("TheGame");
		Frames(2);
	}

	public static void BuildTheGame()
	{
		var cameraObj = new GameObject("Main Camera", typeof(Camera), typeof(SmoothCamera2D));
		cameraObj.transform.position = new Vector3(0, 0, -10);
		var gameManager = new GameObject("GameManager", typeof(PaperManager), typeof(LevelManager), typeof(AdsCaller), typeof(showOtherAds), typeof(AudioSource));
		var manager = gameManager.GetComponent<PaperManager>();
		var levels = gameManager.GetComponent<LevelManager>();
		cameraObj.GetComponent<SmoothCamera2D>().manager = manager;

		var background = new GameObject("Background", typeof(SpriteRenderer), typeof(BGRand));
		Make("BackgroundEdge", background, typeof(SpriteRenderer));
		manager.background = background.GetComponent<BGRand>();
		// Sprites carry only a name, which Screen prints in its bg field.
		manager.background.bgList.AddRange(new[] { new Sprite { name = "bgDay" }, new Sprite { name = "bgNight" } });
		manager.background.cam = cameraObj.GetComponent<Camera>();
		manager.background.white = new Color(1, 1, 1);
		manager.background.black = new Color(0, 0, 0);

		new GameObject("MusicObj", typeof(AudioSource), typeof(DontDestroy));

		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 480);
		var grid = Make("LevelGrid", canvas, typeof(RectTransform), typeof(GenerateButton));
		// With anchorMin left at (0, 0), the grid stretches over the canvas: its rect is 800 x 1 +
		// 0 by 480 x 1 + 0, that is 800 x 480.
		grid.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		var generate = grid.GetComponent<GenerateButton>();
		// Two by two cells, one for each of the four levels built below.
		generate.xNum = generate.yNum = 2;
		generate.xSpacing = 200;
		generate.ySpacing = 150;
		generate.lvlMgr = levels;

		manager.inGameObj = Make("InGame", canvas, typeof(RectTransform));
		manager.scoreUI = Label("Score", manager.inGameObj);
		manager.targetScoreUI = Label("Target", manager.inGameObj);
		manager.targetScoreUI.color = new Color(0, 1, 0);
		manager.timerUI = Label("Timer", manager.inGameObj);
		manager.levelUI = Label("Level", manager.inGameObj);
		manager.nextLevelObj = Make("NextLevel", canvas, typeof(RectTransform));
		manager.overObj = Make("GameOver", canvas, typeof(RectTransform));
		manager.menuButObj = Make("MenuButtons", canvas, typeof(RectTransform));
		manager.levelSelecObj = grid;
		manager.tuto = Make("Tutorial", canvas, typeof(RectTransform), typeof(RemoveOnClick));
		manager.textPopUpObj = Make("TargetPopUp", canvas, typeof(RectTransform), typeof(FonctionsToCallWhenAnimEnds));
		manager.textPopUpTargetText = Label("TargetPopUpText", manager.textPopUpObj);
		// Of the canvas children only LevelGrid and MenuButtons stay active, so until a script
		// changes them Screen lists just those two panels.
		foreach (var hidden in new[] { manager.inGameObj, manager.nextLevelObj, manager.overObj, manager.tuto, manager.textPopUpObj })
			hidden.SetActive(false);

		new GameObject("Replay", typeof(ReplayLevel)).GetComponent<ReplayLevel>().lvlManager = levels;
		var menu = new GameObject("Menu", typeof(GenericButtons)).GetComponent<GenericButtons>();
		menu.googlePromo = "https://example.com/promo/google";
		menu.amazonPromo = "https://example.com/promo/amazon";
		menu.iosPromo = "https://example.com/promo/ios";

		levels.objToDelete.AddRange(new[] { grid, manager.nextLevelObj, manager.overObj, manager.menuButObj });
		levels.lastLevel = 1;
		manager.hitSoundList.AddRange(new[] { Clip("hit1"), Clip("hit2") });
		manager.wohoo = Clip("wohoo");
		manager.boo = Clip("boo");
		manager.swoosh = Clip("swoosh");

		// Templates sit under an inactive object, so they never run.
		var prefabs = new GameObject("Prefabs");
		// RunFrame and GameObject.Find skip anything not active in hierarchy, so templates here
		// neither run nor answer send, hit or Head lookups. A clone made by Instantiate has no
		// parent, so it is active unless its own flag is off.
		prefabs.SetActive(false);
		var button = Make("LevelButton", prefabs, typeof(RectTransform), typeof(Button), typeof(LevelButton));
		var buttonRect = button.GetComponent<RectTransform>();
		buttonRect.anchorMin = buttonRect.anchorMax = new Vector2(0, 1);
		buttonRect.anchoredPosition = new Vector2(150, -100);
		buttonRect.sizeDelta = new Vector2(120, 100);
		button.GetComponent<LevelButton>().lvlMgr = levels;
		Label("Text", button);
		// Instantiate copies this flag, so each clone of the button starts inactive until a script
		// turns it on.
		button.SetActive(false);
		generate.butPref = button;

		var boom = Make("Boom", prefabs, typeof(SpriteRenderer), typeof(BoomScript), typeof(RemoveAtEnd));
		boom.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		boom.GetComponent<BoomScript>().boomList.AddRange(new[] { new Sprite { name = "boomPow" }, new Sprite { name = "boomBam" } });
		var pixel = Make("Pixel", prefabs, typeof(SpriteRenderer), typeof(ParticlePixel));

		// Level 1 has no bomb, and levels 2 to 4 have one at (3, 1). targetList gets 10, 20, 30
		// and 40, in the same order as levelList.
		for (int i = 1; i <= 4; i++)
		{
			var level = Make("Level" + i, prefabs);
			// The hero itself has no body. Its parts are kinematic, so the gravity step leaves
			// them still until a script clears isKinematic.
			var hero = Make("Hero", level, typeof(ComicHItEffect));
			var effect = hero.GetComponent<ComicHItEffect>();
			// The boom template lies outside the level, so a cloned level's effect still points at
			// this one shared template, while fields that point inside the level move to the
			// copies.
			effect.boomPref = boom;
			effect.scaleRange = new Vector2(1.5f, 2.5f);
			effect.scaleSpeedRange = new Vector2(4, 6);
			effect.rotationRange = new Vector2(10, 40);
			effect.rotationSpeedRange = new Vector2(3, 5);
			// Positions are world values that a clone keeps: the head at y -1.5 sits above the
			// body at -2.3, with the arrow between them at -2.
			effect.head = Part("Head", hero, new Vector3(-5, -1.5f, 0));
			Part("Body", hero, new Vector3(-5, -2.3f, 0));
			var arrow = Make("Arrow", level, typeof(ArrowPaper));
			arrow.transform.position = new Vector3(-5, -2, 0);
			arrow.GetComponent<ArrowPaper>().hero = effect;
			// These carry no components, so nothing touches them on its own; contacts come only
			// from the hit command.
			Make("BarGround", level).transform.position = new Vector3(0, -4.5f, 0);
			Make("Wall", level).transform.position = new Vector3(8, 0, 0);
			if (i > 1)
			{
				var bomb = Make("Bomb", level, typeof(BombScript), typeof(ParticleExplosion));
				bomb.transform.position = new Vector3(3, 1, 0);
				bomb.GetComponent<BombScript>().explosion = Clip("explosion");
				var explosion = bomb.GetComponent<ParticleExplosion>();
				explosion.pixPref = pixel;
				// Particles sits inside the level, so each cloned level's explosion gets its own
				// copy of it.
				explosion.parent = Make("Particles", level);
				explosion.spriteList.Add(new Sprite { name = "pixel" });
				explosion.colorList.AddRange(new[] { new Color(1, 0.5f, 0), new Color(1, 1, 0) });
				explosion.partNum = 8;
				explosion.exploTimer = 1;
				explosion.rotation = new Vector2(0, 360);
				explosion.speedAmounts = new Vector2(2, 4);
				explosion.scaleAmounts = new Vector2(0.1f, 0.3f);
				explosion.colorAmounts = new Vector2(2, 4);
				explosion.destroyWhenDone = true;
			}
			levels.levelList.Add(level);
			levels.targetList.Add(10 * i);
		}
	}

	/// <summary>
	/// Setting transform.parent also adds the child to the parent's list, which activeInHierarchy,
	/// Screen's panel list and Instantiate rely on.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		var obj = new GameObject(name, components);
		obj.transform.parent = parent.transform;
		return obj;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static Rigidbody2D Part(string name, GameObject hero, Vector3 position)
	{
		var part = Make(name, hero, typeof(Rigidbody2D), typeof(BodyPart));
		part.transform.position = position;
		var body = part.GetComponent<Rigidbody2D>();
		body.isKinematic = true;
		return body;
	}

	/// <summary>
	/// Stops early once the game quits, so a wait after Application.Quit runs no more frames.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.RunFrame();
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same on any machine; text that is not a number throws
	/// FormatException, which Program catches and logs.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// One typed command; see README.md.
	public static void Run(string line)
	{
		// Empty entries are dropped, so extra spaces do no harm; a blank line gives no words and
		// returns without a frame.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case null:
				return;
			case "wait" when w.Length == 2:
				// Seconds become frames of 1/60 s: wait 0.5 gives 30 frames, wait 0.01 rounds 0.6
				// up to 1, and 0 or less runs none.
				Frames((int)Math.Round(Number(w[1]) / Time.deltaTime));
				return;
			// Press and drag both hold the pointer at the given screen position. Only the first
			// held frame after a release sees GetMouseButtonDown.
			case "press" when w.Length == 3:
			case "drag" when w.Length == 3:
				Input.SetPointer(true, new Vector3(Number(w[1]), Number(w[2]), 0));
				break;
			case "release":
				// Release keeps the last position, so the up event reports where the pointer was.
				Input.SetPointer(false, Input.mousePosition);
				break;
			case "tap" when w.Length == 3:
				// Down and up fall on two frames in a row; the return skips the extra frame the
				// end of the switch would add.
				Run("press " + w[1] + " " + w[2]);
				Run("release");
				return;
			case "level" when w.Length == 2:
				// Only an interactable button of the grid on screen answers.
				var grid = GameObject.Find("LevelGrid");
				// levelNum is compared as text, so "level 1" matches levelNum 1 but "level 01"
				// does not.
				if (grid)
					foreach (Transform t in grid.transform)
						if (t.GetComponent<LevelButton>().levelNum + "" == w[1] && t.GetComponent<Button>().interactable)
							t.gameObject.SendMessage("setLevel");
				break;
			case "send" when w.Length >= 3:
				var target = GameObject.Find(w[1]);
				string arg = string.Join(" ", w.Skip(3));
				// A whole number is sent as an int, other text as the words joined, and no
				// argument as null: "send X m 3" sends 3, and "send X m 1.5" sends the string
				// "1.5".
				object value = int.TryParse(arg, out int n) ? n : arg == "" ? null : arg;
				if (target) target.SendMessage(w[2], value);
				else Debug.Log("no active object " + w[1]);
				break;
			case "hit" when w.Length == 3:
				GameObject part = GameObject.Find(w[1]), other = GameObject.Find(w[2]);
				// The contact point is the first object's position, and both objects get
				// OnCollisionEnter2D.
				if (part && other) Engine.Contact(part, other, part.transform.position);
				else Debug.Log("nothing to hit");
				break;
			default:
				// Unknown commands, and known ones with the wrong word count (which fail their
				// when guards), land here and run no frame.
				Debug.Log("unknown command: " + line);
				return;
		}
		// Each accepted command ends with one frame, so its effect shows in the next Screen line.
		Frames(1);
	}

	// One line of what the screen shows.
	public static string Screen()
	{
		var manager = GameObject.Find("GameManager")?.GetComponent<PaperManager>();
		// Before TheGame is built, or after it is gone, there is no manager to read.
		if (manager == null) return "(no game scene)";
		// Active canvas children, in the order they were made: [LevelGrid MenuButtons] at the
		// start.
		var panels = GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name);
		// Templates are inactive, so this finds only a head in play, and "-" is printed when there
		// is none.
		var head = GameObject.Find("Head");
		return string.Format("[{0}] score {1} target {2} timer {3} {4} | bg {5} {6} | camera {7} head {8}",
			string.Join(" ", panels), manager.scoreUI.text, manager.targetScoreUI.text, manager.timerUI.text, manager.levelUI.text,
			manager.background.GetComponent<SpriteRenderer>().sprite, Camera.main.backgroundColor,
			Camera.main.transform.position, head ? head.transform.position.ToString() : "-");
	}
}
