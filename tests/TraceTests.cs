/*
 * Drives the race scene with Host commands such as key presses, tilt, waits and button actions,
 * and checks speed, steering, traffic, collisions, scoring, world shifting and the pause menus
 * through object state and screen lines. Moto looks the bike up by its Motocycle tag on every use,
 * so it follows a reloaded scene. Car copies the generator's first car prefab at height 0.931,
 * turned 270° about Y, a chosen distance ahead of the bike and in a chosen lane z, so a test can
 * stage a pass, bump, crash or near miss. Tests that depend on spawns or lane changes seed Random
 * first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The race's jobs, through scene "Trace" as the program builds it.
/// </summary>
public class TraceTests : GameTest {

	private static MotoController Moto {
		get { return GameObject.FindWithTag("Motocycle").GetComponent<MotoController>(); }
	}

	/// <summary>
	/// A copy of the first car prefab, placed as PreventTransportGenerator places one.
	/// </summary>
	private static GameObject Car(float ahead, float lane) {
		var generator = GameObject.Find("Prevent Transport Generator").GetComponent<PreventTransportGenerator>();
		var position = new Vector3(Moto.transform.position.x + ahead, 0.931f, lane);
		return UnityEngine.Object.Instantiate(generator.prefabsCars[0], position, Quaternion.Euler(0, 270, 0));
	}

	[Fact]
	public void RideWithThrottleBrakeAndCoasting() {
		Load("Trace");
		var screen = Run("press UpArrow", "wait 2");
		// From the starting 20 kmh, 2 s of throttle gives 36 to 36.5, a gain of about 8 kmh each
		// second.
		Assert.InRange(Moto.speed, 36, 36.5f);
		Shown(screen, "Text Speed: \"36 kmh\"", "Motocycle motor: playing, volume 0.26", "Speedometer Arrow: at 123.84°");
		Assert.InRange(GameObject.Find("Biker").transform.localRotation.eulerAngles.x, 359.8f, 359.81f);
		Assert.NotEqual(0, GameObject.Find("Wheel Front").transform.localRotation.eulerAngles.z);
		// The camera follows 0.242 behind the bike along x.
		Assert.Equal(Moto.transform.position.x - 0.242f, GameObject.FindWithTag("MainCamera").transform.position.x, 3);

		Run("release UpArrow", "wait 1");
		// Coasting for 1 s loses about 4 kmh, from about 36 to 32.
		Assert.InRange(Moto.speed, 32, 32.5f);
		Run("press DownArrow", "wait 0.5");
		// Braking for 0.5 s takes off about 10 more, roughly 20 kmh a second.
		Assert.InRange(Moto.speed, 21.5f, 22);
		Run("wait 1");
		// Speed does not go below 20 kmh: another second of braking stops exactly there.
		Assert.Equal(20, Moto.speed);
		// The distance text is the bike's x divided by 400, formatted with one optional decimal.
		Assert.Equal((Moto.transform.position.x / 400).ToString("0.#"), GameObject.FindWithTag("Text Distance").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void EachBikeHasItsTopSpeedAndAcceleration() {
		Load("Trace");
		Moto.speed = 118;
		Run("press UpArrow", "wait 0.5");
		// Bike 1 (selectedMotorcycle 0) is capped at 120 kmh, even with the throttle held from
		// 118.
		Assert.Equal(120, Moto.speed);

		CommonData.selectedMotorcycle = 4;
		Load("Trace");
		Run("release UpArrow", "press UpArrow", "wait 1");
		// Bike 5 (index 4) gains about 24 kmh in one second from 20, and it is capped at 210.
		Assert.InRange(Moto.speed, 44, 44.5f);
		Moto.speed = 205;
		Shown(Run("wait 0.5"), "Text Hight: \".5 s\"");
		Assert.Equal(210, Moto.speed);
	}

	[Fact]
	public void SteerByTiltUpToTheShoulder() {
		CommonData.sensivity = 0.5f;
		Load("Trace");
		Run("tilt 0.1", "wait 1");
		// At sensivity 0.5, a tilt of 0.1 moves the bike toward lower z, reaching about 249.2
		// after 1 s.
		Assert.InRange(Moto.transform.position.z, 249.1f, 249.3f);

		var screen = Run("tilt 0.4", "press UpArrow", "wait 3");
		// A strong tilt pushes the bike onto the shoulder at z 245.431, where it is held at 20 kmh
		// with the collide sound despite the throttle.
		Assert.True(Moto.transform.position.z <= 245.431f);
		Assert.Equal(20, Moto.speed);
		Shown(screen, "Text Speed: \"20 kmh\"", "Collide: playing, volume 1");

		Run("tilt -0.4", "wait 1");
		// Tilting back frees the bike from the shoulder, and the held throttle raises its speed
		// again.
		Assert.True(Moto.transform.position.z > 245.431f);
		Assert.True(Moto.speed > 20);
	}

	[Fact]
	public void CarsSpawnAheadFromFiftyKmhAndCountOncePassed() {
		Random.InitState(1);
		Load("Trace");
		// At the starting 20 kmh, ten seconds spawn no car.
		Run("wait 10");
		Assert.Null(GameObject.FindWithTag("Prevent Transport"));

		var passed = Car(2, 251.2f);
		Moto.speed = 60;
		// At 60 kmh with throttle, the placed car is overtaken, removed from Engine.Objects and
		// counted once; a new car appears 100 to 135 ahead, in one of the seven lanes listed
		// below.
		var screen = Run("press UpArrow", "wait 2.5");
		Assert.DoesNotContain(passed, Engine.Objects);
		Shown(screen, "Text Cars: \"1\"");
		var spawned = GameObject.FindWithTag("Prevent Transport");
		Assert.InRange(spawned.transform.position.x - Moto.transform.position.x, 100, 135);
		Assert.Contains(spawned.transform.position.z, new[] { 246.36f, 247.498f, 248.71f, 250, 251.2f, 252.414f, 253.6f });
	}

	[Fact]
	public void LaneChangeWithBlinkersOnlyWhenTheSideIsClear() {
		Load("Trace");
		// The car beside the bike has the bike on its right and another car on its left.
		var car = Car(2, 251.2f).GetComponent<PreventTransportScript>();
		Car(2, 252.414f);
		Random.InitState(16);
		bool blinkedLeft = false, blinkedRight = false;
		for (int frame = 0; frame < 150; frame++) {
			Run("wait 0.02");
			// For the first 10 frames the car keeps its lane.
			if (frame < 10) Assert.Equal(251.2f, car.transform.position.z);
			blinkedLeft |= car.turnerLeft.activeSelf;
			blinkedRight |= car.turnerRight.activeSelf;
		}
		Assert.InRange(car.transform.position.z, 248.2f, 249.5f);
		Assert.True(blinkedRight);
		// It signals only to the right, away from the car on its left, and ends between z 248.2
		// and 249.5.
		Assert.False(blinkedLeft);
	}

	[Fact]
	public void BumpBelowEightyKmh() {
		Load("Trace");
		Moto.speed = 60;
		Car(6, 250);
		var screen = Run("wait 0.5");
		// At 60 kmh, below 80, running into a car 6 ahead in the bike's lane only drops the speed
		// to 20 and shows a sign; no crash canvas appears.
		Assert.Equal(20, Moto.speed);
		Assert.Contains("Sign", screen);
		Shown(screen, "Collide: playing, volume 1");
		Hidden(screen, "Canvas Crush");
	}

	[Fact]
	public void CrashFromEightyKmhShowsTheResultsAndAddsThePoints() {
		PlayerPrefs.SetInt("scores", 1000);
		Load("Home");
		// Starting from Home takes the menu route into the race: Action_Game loads Trace over the
		// 0.1 s wait.
		Run("Action_Next", "Action_Game", "wait 0.1");
		StaticData.Score = 3;
		StaticData.Bonuses = 1;
		Moto.speed = 100;
		Car(6, 250);
		var screen = Run("wait 0.5");
		Shown(screen, "Canvas Crush", "Broken Glass: playing, volume 1", "Motocycle motor: playing, volume 0");
		Assert.False(Moto.men.activeSelf);
		var camera = GameObject.FindWithTag("MainCamera").GetComponent<Rigidbody>();
		Assert.False(camera.isKinematic);
		Assert.InRange(camera.force.y, 190, 200);

		// Expected total: distance × 10, plus 30 for Score 3 and 100 for Bonuses 1.
		int total = (int)(StaticData.Distanse * 10) + 30 + 100;
		// The points are already in prefs while the crash canvas is showing.
		Assert.Equal(1000 + total, PlayerPrefs.GetInt("scores"));
		Car(-6, 250);
		// A second car, placed behind the bike, must not add the points again; after 2 s the lose
		// canvas replaces the crash canvas and time is stopped.
		screen = Run("wait 2");
		Assert.Equal(0, Time.timeScale);
		Shown(screen, "Canvas Lose", "Text Result Cars: \"3\"", "Text Points Dangerous: \"100\"", "Text Points Total: \"" + total + "\"");
		Hidden(screen, "Canvas Crush");
		Assert.Equal(1000 + total, PlayerPrefs.GetInt("scores"));
	}

	[Fact]
	public void CrashThresholdIsEightyKmh() {
		Load("Trace");
		Moto.speed = 79.9f;
		Car(2, 250);
		// Just under 80 kmh the hit is only a bump.
		Hidden(Run("wait 0.1"), "Canvas Crush");

		Load("Trace");
		Moto.speed = 80.1f;
		Car(2, 250);
		// Just over 80 kmh the same hit is a crash.
		Shown(Run("wait 0.1"), "Canvas Crush");
	}

	[Fact]
	public void NearMissAtTopSpeedGivesABonus() {
		Load("Trace");
		Moto.speed = 60;
		Car(6, 248.71f);
		// At 60 kmh, passing a car in the neighbouring lane earns no bonus.
		Shown(Run("press UpArrow", "wait 0.5"), "Text Bonuse: \"0\"");

		Moto.speed = 115;
		Car(6, 251.2f);
		var screen = Run("wait 0.2");
		// At 115 kmh, near bike 1's cap of 120, a car passed in the other neighbouring lane gives
		// one bonus and the danger sound, and no crash.
		Assert.Contains("Text Bonuse: \"1\" x", screen);
		Shown(screen, "Danger: playing, volume 1");
		Hidden(screen, "Canvas Crush");
	}

	[Fact]
	public void RoadTilesMoveAheadAndTheWorldShiftsBack() {
		Load("Trace");
		// A missing entry among the shifting objects is passed over.
		var shifter = GameObject.Find("Global Shifter").GetComponent<GlobalShifter>();
		shifter.shiftingObjects = new GameObject[] { null }.Concat(shifter.shiftingObjects).ToArray();
		Moto.transform.position = new Vector3(495, 1, 250);
		var car = Car(20, 246.36f);
		Run("wait 1");
		// The bike started at x 495; after about 6.7 units of travel the world has shifted back,
		// so the bike now sits between 0 and 10.
		Assert.InRange(Moto.transform.position.x, 0, 10);
		Assert.Equal("Terrain 2", car.transform.parent.name);
		// The car now belongs to Terrain 2 and stays 25 to 27 ahead of the bike after the shift.
		Assert.InRange(car.transform.position.x - Moto.transform.position.x, 25, 27);
		Assert.Equal(-250, GameObject.Find("Terrain 2").transform.position.x);
		Assert.Equal(250, GameObject.Find("Terrain 3").transform.position.x);
		// Distance keeps counting across the shift: (495 + about 6.7) / 400 ≈ 1.25, shown as 1.3.
		Assert.Equal("1.3", GameObject.FindWithTag("Text Distance").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void PauseResumeSettingsAndEscape() {
		CommonData.sensivity = 0.7f;
		Load("Trace");
		float x = Moto.transform.position.x;
		var screen = Run("Action_Pause", "wait 1");
		Shown(screen, "Canvas Pause", "Motocycle motor: playing, volume 0");
		// While paused the bike does not move in a whole second, and the motor is silent.
		Assert.Equal(x, Moto.transform.position.x);

		Shown(Run("Action_Settings"), "Slider Sensivity: 0.7");
		screen = Run("sensivitySlider 0.4", "Action_SettingOk");
		Shown(screen, "Canvas Pause");
		// Settings opened from the pause menu show and save sensivity, then return to the pause
		// canvas.
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("sensivity"));

		screen = Run("Action_Resume", "wait 1");
		Hidden(screen, "Canvas Pause", "Canvas Settings");
		Shown(screen, "Motocycle motor: playing, volume 0.1");
		// At 20 kmh one second covers about 20 / 3 ≈ 6.7 along x, so more than 6.
		Assert.True(Moto.transform.position.x > x + 6);

		Shown(Run("press Escape", "release Escape"), "Canvas Back");
		// Escape during the race opens the exit question and stops time.
		Assert.Equal(0, Time.timeScale);
		Hidden(Run("Action_Resume"), "Canvas Back");
	}

	[Fact]
	public void RestartAndHome() {
		Load("Trace");
		Run("Action_Pause", "Action_Restart");
		Assert.Equal(1, Time.timeScale);
		// Restart sets the time scale back to 1 and starts a new run; the one 0.02 s frame that
		// follows, at 20 kmh, moves the bike 20 × 0.02 / 3 ≈ 0.133.
		Assert.Equal(0.02f / 3 * 20, Moto.transform.position.x, 3);
		Hidden(Host.Screen(), "Canvas Pause");

		Run("Action_Pause", "Action_Home");
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
		// Home loads the menu scene with the time scale back at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ASecondRunStartsFromZero() {
		Load("Trace");
		Car(2, 251.2f);
		Moto.speed = 60;
		Shown(Run("wait 2.5"), "Text Cars: \"1\"");
		Run("Action_Pause", "Action_Home", "Action_Next", "Action_Game", "wait 0.1");
		// The passed-car count, the Hight time and StaticData.Score start from zero in a new race
		// and do not carry over.
		Shown(Host.Screen(), "Text Cars: \"0\"", "Text Hight: \"0.0 s\"");
		Assert.Equal(0, StaticData.Score);
	}

	[Fact]
	public void HeadlightsByTrace() {
		CommonData.selectedTrace = 7;
		Load("Trace");
		var screen = Run("Action_Light");
		Shown(screen, "Lights 2 Left", "Lights 2 Right", "Button Light");
		// On trace 7 the Light button turns on the Lights 2 pair and not the single Lights object;
		// a second press leaves the button at half alpha.
		Hidden(screen, "Lights");
		Shown(Run("Action_Light"), "Button Light: alpha 0.5");

		CommonData.selectedTrace = 6;
		Load("Trace");
		screen = Run("Action_Light");
		// On trace 6 the same button turns on Lights instead.
		Shown(screen, "Lights");
		Hidden(screen, "Lights 2 Left");
	}
}
