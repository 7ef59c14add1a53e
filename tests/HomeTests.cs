/*
 * Drives the menu scene with Host commands, such as Action_ button presses, toggle and slider
 * settings, key presses and waits, and checks the screen lines that result and the stored
 * PlayerPrefs. Prefs that a test needs are set before Load, because the GameTest constructor
 * erases them and the tests expect the scene to show the stored values once it is built. Hidden
 * also rejects a line that starts with the name and a colon, so a hidden "Image Lock" covers that
 * image in any state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The menu's jobs, through scene "Home" as the program builds it.
/// </summary>
public class HomeTests : GameTest {

	[Fact]
	public void SavedProgressIsRestored() {
		PlayerPrefs.SetInt("scores", 25000);
		PlayerPrefs.SetInt("selectedMotorcycle", 1);
		PlayerPrefs.SetInt("secondMotorcycle", 1);
		PlayerPrefs.SetInt("selectedTrace", 6);
		PlayerPrefs.SetInt("secondTraceEvening", 1);
		PlayerPrefs.SetFloat("sensivity", 0.4f);
		PlayerPrefs.SetInt("gameMusic", 0);
		Load("Home");

		// selectedMotorcycle 1 is shown as Moto 2, and with secondMotorcycle set Next stays
		// enabled; gameMusic 0 unchecks Game Music and leaves the menu music playing at volume 0,
		// while Menu Music, which has no stored key, stays checked.
		Shown(Run("Action_Settings"), "Text Scores: \"25000\"", "Image Moto 2", "Button Next", "Slider Sensivity: 0.4", "Toggle Game Music: [ ]", "Toggle Menu Music: [x]", "Music: playing, volume 0");
		Hidden(Host.Screen(), "Image Lock");
		var screen = Run("Action_SettingOk", "Action_Next");
		// selectedTrace 6 comes back as Trace 2 with Evening checked; only Evening has a stored
		// unlock, so the Morning lock remains.
		Shown(screen, "Toggle Trace 2: [x]", "Toggle Evening: [x]", "Image Lock Morning");
		Hidden(screen, "Image Lock Evening");
	}

	[Fact]
	public void BrowseBikes() {
		Load("Home");
		Shown(Host.Screen(), "Image Moto 1", "Text Price: \"10000\"", "Button Next");
		Hidden(Host.Screen(), "Image Lock");

		// Bike 2 is locked at 20000, so Next is disabled until it is bought.
		Shown(Run("Action_Right"), "Image Moto 2", "Image Lock", "Text Price: \"20000\"", "Button Next: disabled");
		// Four more presses from bike 2 leave bike 5 on screen and not a sixth, so Right goes no
		// further than the last bike.
		Hidden(Run("Action_Right", "Action_Right", "Action_Right", "Action_Right"), "Image Moto 4");
		Shown(Host.Screen(), "Image Moto 5", "Text Price: \"500000\"");

		var screen = Run("Action_Next");
		// Next on a locked bike keeps the bike canvas and stores no selection, so
		// selectedMotorcycle reads 0.
		Shown(screen, "Canvas Motos", "Button Next: disabled");
		Hidden(screen, "Canvas Traces");
		Assert.Equal(0, PlayerPrefs.GetInt("selectedMotorcycle"));
	}

	[Fact]
	public void BuyBike() {
		PlayerPrefs.SetInt("scores", 30000);
		Load("Home");

		var screen = Run("Action_Right", "Action_BuyMoto");
		// Buying bike 2 at 20000 leaves 30000 − 20000 = 10000, removes its lock and stores
		// secondMotorcycle 1.
		Shown(screen, "Text Scores: \"10000\"", "Button Next");
		Hidden(screen, "Image Lock");
		Assert.Equal(1, PlayerPrefs.GetInt("secondMotorcycle"));

		// With 10000 left, the purchase of bike 3 changes neither its lock nor the stored balance.
		Shown(Run("Action_Right", "Action_BuyMoto"), "Text Scores: \"10000\"", "Image Lock");
		Assert.Equal(10000, PlayerPrefs.GetInt("scores"));
	}

	[Fact]
	public void NextAndBack() {
		Load("Home");
		var screen = Run("Action_Next");
		Shown(screen, "Canvas Traces", "Button Game", "Button Exit: \"BACK\"");
		Hidden(screen, "Canvas Motos", "Button Next");

		// On the trace canvas the Exit button reads BACK and returns to the bikes instead of
		// opening the exit question, which stays hidden.
		screen = Run("Action_Exit");
		Shown(screen, "Canvas Motos", "Button Next", "Button Exit: \"EXIT\"");
		Hidden(screen, "Canvas Traces", "Canvas Back");
	}

	[Fact]
	public void ChooseTrace() {
		PlayerPrefs.SetInt("secondTraceDay", 1);
		Load("Home");
		var screen = Run("Action_Next", "Action_Trace2");
		Shown(screen, "Toggle Trace 2: [x]", "Toggle Morning: [ ]", "Image Lock Morning", "Image Lock Evening", "Image Lock Night");
		Hidden(screen, "Image Lock Day");
		// Picking trace 2 already stores selectedTrace 4 in CommonData, with Morning unchecked.
		Assert.Equal(4, CommonData.selectedTrace);

		// Evening of trace 2 is locked, so switching it on leaves it unchecked; Day, unlocked by
		// secondTraceDay, can be checked.
		Shown(Run("togglesTime 2 on"), "Toggle Evening: [ ]");
		Shown(Run("togglesTime 1 on", "Action_Trace2"), "Toggle Day: [x]");
		// Switching to trace 1 clears the Day choice and drops the Morning lock, because the locks
		// follow the checked trace.
		Hidden(Run("togglesTrace 0 on"), "Image Lock Morning");
		Shown(Host.Screen(), "Toggle Trace 1: [x]", "Toggle Trace 2: [ ]", "Toggle Day: [ ]");
	}

	[Fact]
	public void BuyTraceTime() {
		PlayerPrefs.SetInt("scores", 2500);
		Load("Home");
		// The offer opened by Action_BuyTrace_3 costs 3000, more than the 2500 held, so confirming
		// leaves the dialog open and the balance unchanged.
		Shown(Run("Action_Next", "Action_BuyTrace_3", "Action_BuyTrace"), "Canvas Buy Trace", "Text Price Trace: \"Buy for 3000\"", "Text Scores: \"2500\"");
		Hidden(Run("Action_CloseBuyTrace"), "Canvas Buy Trace");

		var screen = Run("Action_BuyTrace_2", "Action_BuyTrace");
		// The Action_BuyTrace_2 offer costs 2000 (2500 − 2000 = 500); buying it closes the dialog
		// and unlocks Night, stored under firstTraceNight.
		Shown(screen, "Text Scores: \"500\"");
		Hidden(screen, "Canvas Buy Trace", "Image Lock Night");
		Assert.Equal(1, PlayerPrefs.GetInt("firstTraceNight"));
	}

	[Fact]
	public void StartRace() {
		PlayerPrefs.SetInt("thirdTraceDay", 1);
		Load("Home");
		// With no time checked, Game opens Set Time, and with no trace checked it opens Set Trace;
		// in neither case does it start loading.
		Shown(Run("Action_Next", "togglesTime 0 off", "Action_Game"), "Canvas Set Time");
		Hidden(Run("Action_SetTimeOk"), "Canvas Set Time");
		Shown(Run("togglesTrace 0 off", "Action_Game"), "Canvas Set Trace");
		Hidden(Run("Action_SetTraceOk"), "Canvas Set Trace");

		// Trace 3, whose Day is unlocked by thirdTraceDay, with Day checked starts loading: the
		// bar is empty, the menu music is gone and selectedTrace 9 is saved.
		var screen = Run("togglesTrace 2 on", "togglesTime 1 on", "Action_Game");
		Shown(screen, "Progress Bar: fill 0");
		Hidden(screen, "Music");
		Assert.Equal(9, PlayerPrefs.GetInt("selectedTrace"));
		// SceneManager.Advance adds 0.3 a frame, so one 0.02 s frame fills the bar to 0.3; the
		// next 0.1 s lets progress reach 0.9 and Trace become the active scene.
		Shown(Run("wait 0.02"), "Progress Bar: fill 0.3");
		Run("wait 0.1");
		Assert.Equal("Trace", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SettingsAreSavedAndMuteTheMusic() {
		Load("Home");
		var screen = Run("Action_Settings", "sensivitySlider 0.3", "toggleGameMusic off", "Action_SettingOk");
		// Turning Game Music off mutes the playing menu music, and OK writes both settings to
		// prefs.
		Shown(screen, "Music: playing, volume 0");
		Hidden(screen, "Canvas Settings");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("sensivity"));
		Assert.Equal(0, PlayerPrefs.GetInt("gameMusic"));

		Shown(Run("Action_Settings", "toggleGameMusic on", "Action_SettingOk"), "Music: playing, volume 1");
	}

	[Fact]
	public void RewardedVideoGives3000Points() {
		Load("Home");
		// The rewarded video adds 3000 to the erased balance of 0, on screen and in prefs.
		Shown(Run("Action_GetMoney"), "Text Scores: \"3000\"");
		Assert.Equal(3000, PlayerPrefs.GetInt("scores"));
	}

	[Fact]
	public void GiftAndPlay() {
		Load("Home");
		Shown(Run("Action_Gift"), "Gift More", "Gift Games", "Gift Close");
		Hidden(Run("Action_GiftClose"), "Gift More", "Gift Games", "Gift Close");
		var screen = Run("Action_Play");
		Shown(screen, "Image Border");
		Hidden(screen, "Button Play");
	}

	[Fact]
	public void ExitQuestion() {
		Load("Home");
		// On the menu, Escape opens the same exit question as the Exit button.
		Shown(Run("press Escape", "release Escape"), "Canvas Back");
		Hidden(Run("Action_ExitNo"), "Canvas Back");
		Shown(Run("Action_Exit"), "Canvas Back");

		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Run("Action_ExitYes");
		// Application.quitting is static, so the handler is removed before the assertion to keep
		// it out of later tests.
		Application.quitting -= onQuit;
		Assert.True(quit);
	}
}
