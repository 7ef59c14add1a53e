using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of scenes "Home" and "Trace" in code, wired as the scenes wire them, with the
/// active state that a player first sees. Missing art is an empty object.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Names of objects without a UI component that the screen shows while they are active.
	/// </summary>
	public static readonly HashSet<string> shown = new HashSet<string> { "Lights", "Lights 2 Left", "Lights 2 Right", "Turner Left", "Turner Right" };

	public static void Register() {
		SceneManager.Register("Home", BuildHome);
		SceneManager.Register("Trace", BuildTrace);
	}

	// ------------------------- HOME

	private static void BuildHome() {
		// Created first, so its Awake loads the saved values before AudioUpdater reads them.
		var home = Add<UserActions_Home>("User Actions");
		// The tap map is emptied before this build's first Tap, so taps reach only this scene's
		// buttons and none left from the previous scene.
		Host.actions = home;
		Host.buttons.Clear();
		var canvas = Node("Canvas Home");
		home.textScores = Label("Text Scores", canvas);
		home.textExitButton = Label("Button Exit", canvas, "EXIT");
		// The exit label is its own button. The menu turns its text between EXIT and BACK as the
		// trace page opens and closes.
		Tap(home.textExitButton.gameObject, "Action_Exit");
		home.buttonForStart = Tap(Add<Button>("Button Play", canvas).gameObject, "Action_Play");
		Tap(Node("Button Settings", canvas), "Action_Settings");
		Tap(Node("Button Get Money", canvas), "Action_GetMoney");
		Tap(Node("Button Gift", canvas), "Action_Gift");
		home.imageBorder = Add<Image>("Image Border", canvas, false).gameObject;
		home.giftMore = Add<Button>("Gift More", canvas, false).gameObject;
		home.giftGames = Add<Button>("Gift Games", canvas, false).gameObject;
		home.giftClose = Tap(Add<Button>("Gift Close", canvas, false).gameObject, "Action_GiftClose");

		home.canvasMotos = Add<Image>("Canvas Motos", canvas).gameObject;
		// Image Moto 1..5 sit at index 0..4 and start hidden; the menu shows the browsed bike's.
		home.imagesMoto = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			home.imagesMoto[i] = Add<Image>("Image Moto " + (i + 1), home.canvasMotos, false).gameObject;
		}
		Tap(Node("Button Left", home.canvasMotos), "Action_Left");
		Tap(Node("Button Right", home.canvasMotos), "Action_Right");
		home.imageLock = Tap(Add<Image>("Image Lock", home.canvasMotos).gameObject, "Action_BuyMoto");
		home.textPrice = Label("Text Price", home.canvasMotos);
		home.buttonNext = Tap(Add<Button>("Button Next", canvas).gameObject, "Action_Next");
		home.buttonGame = Tap(Add<Button>("Button Game", canvas, false).gameObject, "Action_Game");

		home.canvasTraces = Add<Image>("Canvas Traces", canvas, false).gameObject;
		home.togglesTrace = new Toggle[5];
		for (int i = 0; i < 5; i++) {
			home.togglesTrace[i] = Add<Toggle>("Toggle Trace " + (i + 1), home.canvasTraces);
			// Index i reaches Action_Trace(i + 1). Being a toggle, it gets no Button from Tap.
			Tap(home.togglesTrace[i].gameObject, "Action_Trace" + (i + 1));
		}
		home.togglesTime = new Toggle[4];
		var times = new[] { "Morning", "Day", "Evening", "Night" };
		// The lock over a time sells it: Action_BuyTrace_0..3 sell Morning, Day, Night, Evening.
		var sellers = new[] { "Action_BuyTrace_0", "Action_BuyTrace_1", "Action_BuyTrace_3", "Action_BuyTrace_2" };
		var locks = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			home.togglesTime[i] = Add<Toggle>("Toggle " + times[i], home.canvasTraces);
			locks[i] = Tap(Add<Image>("Image Lock " + times[i], home.togglesTime[i].gameObject).gameObject, sellers[i]);
		}
		// The locks follow times, not sellers: locks[2] is Evening's, though Action_BuyTrace_3
		// sells it.
		home.imageLockMorning = locks[0];
		home.imageLockDay = locks[1];
		home.imageLockEvening = locks[2];
		home.imageLockNight = locks[3];

		home.canvasBack = Add<Image>("Canvas Back", canvas, false).gameObject;
		Label("Text Question", home.canvasBack, "Exit the game?");
		Tap(Node("Button Yes", home.canvasBack), "Action_ExitYes");
		Tap(Node("Button No", home.canvasBack), "Action_ExitNo");
		home.canvasSetTrace = Add<Image>("Canvas Set Trace", canvas, false).gameObject;
		Label("Text Set Trace", home.canvasSetTrace, "Choose a trace");
		Tap(Node("Button Ok", home.canvasSetTrace), "Action_SetTraceOk");
		home.canvasSetTime = Add<Image>("Canvas Set Time", canvas, false).gameObject;
		Label("Text Set Time", home.canvasSetTime, "Choose a time");
		Tap(Node("Button Ok", home.canvasSetTime), "Action_SetTimeOk");
		home.canvasBuyTrace = Add<Image>("Canvas Buy Trace", canvas, false).gameObject;
		home.textPriceTrace = Label("Text Price Trace", home.canvasBuyTrace);
		Tap(Node("Button Buy", home.canvasBuyTrace), "Action_BuyTrace");
		Tap(Node("Button Close", home.canvasBuyTrace), "Action_CloseBuyTrace");
		home.canvasSettings = Add<Image>("Canvas Settings", canvas, false).gameObject;
		home.sensivitySlider = Add<Slider>("Slider Sensivity", home.canvasSettings);
		home.toggleGameMusic = Add<Toggle>("Toggle Game Music", home.canvasSettings);
		home.toggleMenuMusic = Add<Toggle>("Toggle Menu Music", home.canvasSettings);
		Tap(Node("Button Ok", home.canvasSettings), "Action_SettingOk");
		home.loadingCanvas = Add<Image>("Canvas Loading", canvas, false).gameObject;
		home.progressBar = Add<Image>("Progress Bar", home.loadingCanvas);
		home.progressBar.fillAmount = 0;

		home.music = Sound("Music", null, 0);
		home.music.Play();
		var au = Add<AudioUpdater>("Audio Updater");
		// Its volume follows the saved Game Music setting, not Menu Music: gameMusic 0 leaves it
		// playing at volume 0.
		au.audios = new[] { home.music };
		home.au = au;
		Add<AdsController>("Ads").gameObject.AddComponent<UnityAdsExample>();
	}

	// ------------------------- TRACE

	private static void BuildTrace() {
		var trace = Add<UserActions_Trace>("User Actions");
		Host.actions = trace;
		// Emptied as in BuildHome. Both scenes use Action_Settings and Action_SettingOk, which
		// would otherwise gather buttons of both.
		Host.buttons.Clear();

		var moto = Add<MotoController>("Motocycle", null, true, "Motocycle");
		Box(moto.gameObject, new Vector3(2, 0.8f, 0.5f));
		moto.useAccelerometr = true;
		moto.modelsMotos = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			moto.modelsMotos[i] = Node("Moto Model " + (i + 1), moto.gameObject);
		}
		moto.men = Node("Biker", moto.gameObject, true, "Biker");
		// Placed while the bike is at the origin. As children they keep x ±0.7 and 0.6 below its
		// centre once it moves.
		Add<WheelScript>("Wheel Front", moto.gameObject).transform.localPosition = new Vector3(0.7f, -0.6f, 0);
		Add<WheelScript>("Wheel Back", moto.gameObject).transform.localPosition = new Vector3(-0.7f, -0.6f, 0);
		var motor = Sound("Motocycle motor", moto.gameObject, 0);
		motor.tag = "Motocycle motor";
		moto._brokenGlass = Sound("Broken Glass", moto.gameObject, 1.5f);
		moto._collide = Sound("Collide", moto.gameObject, 0.5f);
		moto._sign1 = Sound("Sign 1", moto.gameObject, 1);
		moto._sign2 = Sound("Sign 2", moto.gameObject, 1);
		moto._sign3 = Sound("Sign 3", moto.gameObject, 1);
		// These have no UI component, so the screen shows them only through Scenes.shown, while
		// active; they start off.
		trace.lights = Node("Lights", moto.gameObject, false);
		trace.lights2 = new[] { Node("Lights 2 Left", moto.gameObject, false), Node("Lights 2 Right", moto.gameObject, false) };
		// Placed once its children are made: they move with it.
		moto.transform.position = new Vector3(0, 1, 250);

		var camera = Node("Main Camera", null, true, "MainCamera");
		// On z 250 like the bike, 2 above it and 0.242 toward -x.
		camera.transform.position = new Vector3(-0.242f, 3, 250);
		camera.AddComponent<Rigidbody>().isKinematic = true;

		var hud = Node("Canvas HUD");
		// No field keeps these labels; only their names and tags lead to them.
		Label("Text Speed", hud).tag = "Text Speed";
		Label("Text Distance", hud).tag = "Text Distance";
		Label("Text Hight", hud).tag = "Text Hight";
		Label("Text Cars", hud).tag = "Text Cars";
		Add<Image>("Speedometer Arrow", hud, true, "Speedometer Arrow");
		var textBonuse = Label("Text Bonuse", hud, "0");
		textBonuse.gameObject.AddComponent<DangerousTextExtender>();
		trace.buttonLight = Add<Image>("Button Light", hud);
		trace.buttonLight.color = new Color(1, 1, 1, 0.5f);
		Tap(trace.buttonLight.gameObject, "Action_Light");
		Tap(Node("Button Pause", hud), "Action_Pause");
		// A pedal acts while it is held: its press and its release are two taps.
		Tap(Node("Pedal Throttle", hud), "Action_Accelerate", "Action_ResetAccelerate");
		Tap(Node("Pedal Brake", hud), "Action_Braking", "Action_ResetBraking");

		// The bike and the trace actions share each of these canvases under their own field names.
		trace.canvasCrush = moto.canvasCrush = Add<Image>("Canvas Crush", null, false).gameObject;
		trace.canvasLose = moto.canvasLoose = Add<Image>("Canvas Lose", null, false).gameObject;
		var ss = moto.ss = Add<ScoreSoluter>("Score Soluter");
		ss.mc = moto;
		ss.textDistance = Label("Text Result Distance", trace.canvasLose);
		ss.textHight = Label("Text Result Hight", trace.canvasLose);
		ss.textCars = Label("Text Result Cars", trace.canvasLose);
		ss.textDangerous = Label("Text Result Dangerous", trace.canvasLose);
		ss.textMoneysDistance = Label("Text Points Distance", trace.canvasLose);
		ss.textMoneysHight = Label("Text Points Hight", trace.canvasLose);
		ss.textMoneysCars = Label("Text Points Cars", trace.canvasLose);
		ss.textMoneysDangerous = Label("Text Points Dangerous", trace.canvasLose);
		ss.textMoneysTotal = Label("Text Points Total", trace.canvasLose);
		Tap(Node("Button Restart", trace.canvasLose), "Action_Restart");
		Tap(Node("Button Home", trace.canvasLose), "Action_Home");
		trace.canvasPause = Add<Image>("Canvas Pause", null, false).gameObject;
		Tap(Node("Button Resume", trace.canvasPause), "Action_Resume");
		// Tap appends, so Action_Restart lists the lose screen's button first and this one second.
		Tap(Node("Button Restart", trace.canvasPause), "Action_Restart");
		Tap(Node("Button Home", trace.canvasPause), "Action_Home");
		Tap(Node("Button Settings", trace.canvasPause), "Action_Settings");
		trace.canvasBack = Add<Image>("Canvas Back", null, false).gameObject;
		Label("Text Question", trace.canvasBack, "Exit the race?");
		Tap(Node("Button Yes", trace.canvasBack), "Action_Home");
		Tap(Node("Button No", trace.canvasBack), "Action_Resume");
		trace.canvasSettings = Add<Image>("Canvas Settings", null, false).gameObject;
		trace.sensivitySlider = Add<Slider>("Slider Sensivity", trace.canvasSettings);
		trace.toggleGameMusic = Add<Toggle>("Toggle Game Music", trace.canvasSettings);
		trace.toggleMenuMusic = Add<Toggle>("Toggle Menu Music", trace.canvasSettings);
		Tap(Node("Button Ok", trace.canvasSettings), "Action_SettingOk");
		trace.canvasReloading = Add<Image>("Canvas Reloading", null, false).gameObject;

		var danger = Sound("Danger", null, 1);
		foreach (var side in new[] { "Left", "Right" }) {
			var checker = Add<BonuseChecker>("Bonuse Checker " + side);
			// The left centre is at z 249.2795 and the right at 250.7205. Their 0.4 deep boxes
			// span 249.0795..249.4795 and 250.5205..250.9205, clear of the bike's 249.75..250.25.
			checker.transform.position = new Vector3(1, 1, side == "Left" ? 250 - 0.7205f : 250 + 0.7205f);
			Box(checker.gameObject, new Vector3(1, 0.8f, 0.4f));
			checker.mc = moto;
			checker.m = moto.gameObject;
			checker.textBonuse = textBonuse;
			checker._danger = danger;
		}

		// Three 500 long tiles in a ring; the bike starts on the first.
		var terrains = new TerrainScript[3];
		for (int i = 0; i < 3; i++) {
			terrains[i] = Add<TerrainScript>("Terrain " + (i + 1));
			// The boxes span x -250..250, 250..750 and 750..1250, y -1..0.5 and z 240..260. The
			// bike's box bottom at y 0.6 starts 0.1 above Terrain 1.
			terrains[i].transform.position = new Vector3(-250 + 500 * i, 0, 250);
			Box(terrains[i].gameObject, new Vector3(500, 1.5f, 20)).center = new Vector3(250, -0.25f, 0);
		}
		for (int i = 0; i < 3; i++) {
			// (i + 2) % 3 is i - 1 wrapped: Terrain 1's left is Terrain 3, whose right is Terrain
			// 1.
			terrains[i].neighborLeft = terrains[(i + 2) % 3].gameObject;
			terrains[i].neighborRight = terrains[(i + 1) % 3].gameObject;
		}
		Add<GlobalShifter>("Global Shifter").shiftingObjects = new[] { moto.gameObject, camera, terrains[0].gameObject, terrains[1].gameObject, terrains[2].gameObject };

		var generator = Add<PreventTransportGenerator>("Prevent Transport Generator");
		generator.prefabsCars = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			generator.prefabsCars[i] = Car("Car " + (i + 1));
		}

		var au = Add<AudioUpdater>("Audio Updater");
		// Every sound built here is listed; one added to the build but not here stays outside the
		// updater.
		au.audios = new[] { motor, moto._brokenGlass, moto._collide, moto._sign1, moto._sign2, moto._sign3, danger };
		trace.au = au;
	}

	/// <summary>
	/// A car prefab: its lane checkers inside its box, left toward +Z and right toward -Z as it
	/// faces the road, and its two blinkers.
	/// </summary>
	private static GameObject Car(string name) {
		var script = Add<PreventTransportScript>(name, null, true, "Prevent Transport");
		var car = script.gameObject;
		Box(car, new Vector3(4.4f, 3, 1));
		var checkers = new GameObject[6];
		var names = new[] { "Back", "Center", "Forward" };
		for (int i = 0; i < 6; i++) {
			checkers[i] = Node("Checker " + names[i % 3] + (i < 3 ? " Left" : " Right"), car);
			// Left checkers sit at x 0.4 and right at -0.4; Back is at z 2, Center at 0, Forward
			// at -2. So i % 3 picks the place and i < 3 the side.
			checkers[i].transform.localPosition = new Vector3(i < 3 ? 0.4f : -0.4f, 0, 2 - 2 * (i % 3));
		}
		script.checkerBackLeft = checkers[0];
		script.checkerCenterLeft = checkers[1];
		script.checkerForwardLeft = checkers[2];
		script.checkerBackRight = checkers[3];
		script.checkerCenterRight = checkers[4];
		script.checkerForwardRight = checkers[5];
		script.turnerLeft = Node("Turner Left", car, false);
		script.turnerRight = Node("Turner Right", car, false);
		Engine.MakePrefab(car);
		return car;
	}

	// ------------------------- HELPERS

	/// <summary>
	/// Makes the object the button that a tap on it reaches these methods of the scene's
	/// UserActions_* through; a toggle is its own button.
	/// </summary>
	private static GameObject Tap(GameObject button, params string[] methods) {
		// A Toggle takes taps itself and gets no Button; anything else gets one Button, however
		// often it is passed in.
		if (button.GetComponent<Button>() == null && button.GetComponent<Toggle>() == null) button.AddComponent<Button>();
		foreach (var method in methods) {
			// Lists keep call order, and a button passed twice for one method is listed twice.
			if (!Host.buttons.ContainsKey(method)) Host.buttons[method] = new List<GameObject>();
			Host.buttons[method].Add(button);
		}
		return button;
	}

	private static GameObject Node(string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		var node = new GameObject(name) { tag = tag };
		if (parent != null) node.transform.parent = parent.transform;
		node.SetActive(active);
		return node;
	}

	private static T Add<T>(string name, GameObject parent = null, bool active = true, string tag = "Untagged") where T : Component, new() {
		return Node(name, parent, active, tag).AddComponent<T>();
	}

	private static Text Label(string name, GameObject parent, string text = "") {
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A sound that plays for clipLength seconds, or until stopped when 0.
	/// </summary>
	private static AudioSource Sound(string name, GameObject parent, float clipLength) {
		var sound = Add<AudioSource>(name, parent);
		sound.clipLength = clipLength;
		return sound;
	}

	private static BoxCollider Box(GameObject owner, Vector3 size) {
		var box = owner.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}
}
