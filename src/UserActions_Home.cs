/*
 * Runs the home menu. Awake loads saved settings, coins and unlock flags into CommonData and
 * restores the toggles; Update redraws the motorcycle picker and the loading bar each frame;
 * public Action_ methods handle button presses. The flow goes from the motorcycle picker, through
 * Action_Next to the trace screen, then to Action_Game, which encodes trace and time as one
 * selectedTrace number, saves it and loads the "Trace" scene. Buying a trace takes two steps: an
 * Action_BuyTrace_N method writes a price into textPriceTrace, and Action_BuyTrace reads it back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class UserActions_Home : MonoBehaviour {

	// ------------------------- VARIABLES 

	public GameObject[] imagesMoto;
	public GameObject buttonForStart;
	public GameObject imageBorder;
	public GameObject loadingCanvas;
	public Image progressBar;
	public Text textScores, textPrice, textPriceTrace;
	public Text textExitButton;

	public AsyncOperation asyncOperator;
	public GameObject canvasMotos, canvasTraces, canvasBack, canvasSetTrace, canvasSetTime, canvasBuyTrace, canvasSettings;
	public GameObject giftMore, giftGames, giftClose;
	public GameObject imageLock, imageLockMorning, imageLockDay, imageLockEvening, imageLockNight;
	public GameObject buttonNext, buttonGame;
	public Toggle[] togglesTrace, togglesTime;

	public AudioUpdater au;
	public Slider sensivitySlider;
	public Toggle toggleGameMusic, toggleMenuMusic;
	public AudioSource music;

	// ------------------------- EVENTS

	private void Awake() {
		
		// Saved progress is read back first: _FirstRender restores the toggles from selectedTrace.
		DataBaseHelper.Load_gameMusic();
		DataBaseHelper.Load_menuMusic();
		DataBaseHelper.Load_sensivity();
		DataBaseHelper.Load_scores();
		DataBaseHelper.Load_selectedMotorcycle();
		DataBaseHelper.Load_firstMotorcycle();
		DataBaseHelper.Load_secondMotorcycle();
		DataBaseHelper.Load_thirdMotorcycle();
		DataBaseHelper.Load_fourthMotorcycle();
		DataBaseHelper.Load_fifthMotorcycle();
		DataBaseHelper.Load_selectedTrace();

		// Loads the twenty unlock flags, one per trace and time pair. Their keys are built like
		// "firstTraceMorning", the same keys Action_BuyTrace passes to Save_Trace.
		foreach (var trace in new[] { "first", "second", "third", "fourth", "fifth" }) {
			foreach (var time in new[] { "Morning", "Day", "Evening", "Night" }) {
				DataBaseHelper.Load_Trace(trace + "Trace" + time);
			}
		}

		// The settings controls start from the loaded values, so Action_SettingOk saves them
		// unchanged if the player touches nothing.
		sensivitySlider.value = CommonData.sensivity;
		toggleGameMusic.isOn = CommonData.gameMusic == 1;
		toggleMenuMusic.isOn = CommonData.menuMusic == 1;

		_FirstRender();
	}

	private void Update() {

		// Escape always opens the quit confirmation, even on the trace screen, whereas the
		// on-screen button goes through Action_Exit.
		if (Input.GetKeyDown(KeyCode.Escape)) {

			_Exit();
		}

		// Redrawn every frame, so changes from Action_Right, Action_Left and Action_BuyMoto appear
		// without an explicit refresh.
		_RenderUI();

		// asyncOperator is assigned only in Action_Game. Before that, the null access throws and
		// the empty catch ignores it, so the bar stays as it is.
		try {
			progressBar.fillAmount = asyncOperator.progress;
		} catch (System.Exception) {
			
		}
	}

	public void Action_GetMoney() {

		// The 3000-coin reward is added only when AdsController invokes the _GetMoney callback
		// passed here.
		AdsController.This.API_ShowRewardedVideo(_GetMoney);
	}

	private void _GetMoney() {
		
		CommonData.scores += 3000;
		DataBaseHelper.Save_scores();
	}

	public void Action_Settings() {
		
		canvasSettings.SetActive(true);
	}

	public void Action_SettingOk() {
		
		// Each value is written to CommonData and saved at once. The music flags are stored as 1
		// or 0, which matches the CommonData.gameMusic == 1 checks used elsewhere.
		CommonData.sensivity = sensivitySlider.value;
		DataBaseHelper.Save_sensivity();

		CommonData.gameMusic = toggleGameMusic.isOn ? 1 : 0;
		DataBaseHelper.Save_gameMusic();

		CommonData.menuMusic = toggleMenuMusic.isOn ? 1 : 0;
		DataBaseHelper.Save_menuMusic();
		
		// Applies the new gameMusic flag to the menu's audio sources immediately, because
		// AudioUpdater uses the flag directly as the volume.
		this.au.SwitchMusic();
		
		canvasSettings.SetActive(false);
	}

	public void Action_GiftClose() {
		
		giftMore.SetActive(false);
		giftGames.SetActive(false);
		giftClose.SetActive(false);
	}

	public void Action_Gift() {
		
		giftMore.SetActive(true);
		giftGames.SetActive(true);
		giftClose.SetActive(true);
	}

	public void Action_CloseBuyTrace() {
		
		canvasBuyTrace.SetActive(false);
	}

	public void Action_BuyMoto() {
		
		// Only indices 1 to 4 have a case, so on index 0 this does nothing. The prices match those
		// _RenderUI shows. If coins are short the method returns with nothing changed; otherwise
		// coins are saved before the unlock flag. Example: 25000 coins on index 1 leave 5000 and
		// unlock the second motorcycle.
		switch (CommonData.selectedMotorcycle) {
			
			case 1: 
				if (CommonData.scores < 20000) return;
				CommonData.scores -= 20000;
				DataBaseHelper.Save_scores();
				CommonData.secondMotorcycle = 1;
				DataBaseHelper.Save_secondMotorcycle();
				imageLock.SetActive(false);
				break; 

			case 2: 
				if (CommonData.scores < 50000) return;
				CommonData.scores -= 50000;
				DataBaseHelper.Save_scores();
				CommonData.thirdMotorcycle = 1;
				DataBaseHelper.Save_thirdMotorcycle();
				imageLock.SetActive(false);
				break; 

			case 3: 
				if (CommonData.scores < 100000) return;
				CommonData.scores -= 100000;
				DataBaseHelper.Save_scores();
				CommonData.fourthMotorcycle = 1;
				DataBaseHelper.Save_fourthMotorcycle();
				imageLock.SetActive(false);
				break; 

			case 4: 
				if (CommonData.scores < 500000) return;
				CommonData.scores -= 500000;
				DataBaseHelper.Save_scores();
				CommonData.fifthMotorcycle = 1;
				DataBaseHelper.Save_fifthMotorcycle();
				imageLock.SetActive(false);
				break; 
		}
	}

	public void Action_BuyTrace() {
		
		// The price is the third space-separated word of the dialog text, so this relies on the
		// "Buy for N" format the Action_BuyTrace_N methods write; "Buy for 6000" yields 6000.
		int priceCurrent = System.Convert.ToInt32(textPriceTrace.text.Split(' ')[2]);

		// With too few coins the method returns before anything changes, and the dialog stays
		// open.
		if (CommonData.scores < priceCurrent) return;
		CommonData.scores -= priceCurrent;
		DataBaseHelper.Save_scores();

		// Each price is a multiple of 1000, so dividing by 1000 picks the unlock case; for example
		// 6000 gives case 6, secondTraceNight.
		int price = priceCurrent / 1000;

		Debug.Log(price);

		// Only the case number decides which flag is saved and which lock image is hidden; which
		// trace screen is showing is not consulted.
		switch (price) {
			
			case 1: 
				CommonData.firstTraceMorning = 1;
				DataBaseHelper.Save_Trace("firstTraceMorning");
				imageLockMorning.SetActive(false);
				break;
			
			case 2: 
				CommonData.firstTraceNight = 1;
				DataBaseHelper.Save_Trace("firstTraceNight");
				imageLockNight.SetActive(false);
				break;
			
			case 3: 
				CommonData.firstTraceEvening = 1;
				DataBaseHelper.Save_Trace("firstTraceEvening");
				imageLockEvening.SetActive(false);
				break;
			
			case 4: 
				CommonData.secondTraceDay = 1;
				DataBaseHelper.Save_Trace("secondTraceDay");
				imageLockDay.SetActive(false);
				break;
			
			case 5: 
				CommonData.secondTraceMorning = 1;
				DataBaseHelper.Save_Trace("secondTraceMorning");
				imageLockMorning.SetActive(false);
				break;
			
			case 6: 
				CommonData.secondTraceNight = 1;
				DataBaseHelper.Save_Trace("secondTraceNight");
				imageLockNight.SetActive(false);
				break;
			
			case 7: 
				CommonData.secondTraceEvening = 1;
				DataBaseHelper.Save_Trace("secondTraceEvening");
				imageLockEvening.SetActive(false);
				break;
			
			case 8: 
				CommonData.thirdTraceDay = 1;
				DataBaseHelper.Save_Trace("thirdTraceDay");
				imageLockDay.SetActive(false);
				break;
			
			case 9: 
				CommonData.thirdTraceMorning = 1;
				DataBaseHelper.Save_Trace("thirdTraceMorning");
				imageLockMorning.SetActive(false);
				break;
			
			case 10: 
				CommonData.thirdTraceNight = 1;
				DataBaseHelper.Save_Trace("thirdTraceNight");
				imageLockNight.SetActive(false);
				break;
			
			case 11: 
				CommonData.thirdTraceEvening = 1;
				DataBaseHelper.Save_Trace("thirdTraceEvening");
				imageLockEvening.SetActive(false);
				break;
			
			case 12: 
				CommonData.fourthTraceDay = 1;
				DataBaseHelper.Save_Trace("fourthTraceDay");
				imageLockDay.SetActive(false);
				break;
			
			case 13: 
				CommonData.fourthTraceMorning = 1;
				DataBaseHelper.Save_Trace("fourthTraceMorning");
				imageLockMorning.SetActive(false);
				break;
			
			case 14: 
				CommonData.fourthTraceNight = 1;
				DataBaseHelper.Save_Trace("fourthTraceNight");
				imageLockNight.SetActive(false);
				break;
			
			case 15: 
				CommonData.fourthTraceEvening = 1;
				DataBaseHelper.Save_Trace("fourthTraceEvening");
				imageLockEvening.SetActive(false);
				break;
			
			case 16: 
				CommonData.fifthTraceDay = 1;
				DataBaseHelper.Save_Trace("fifthTraceDay");
				imageLockDay.SetActive(false);
				break;
			
			case 17: 
				CommonData.fifthTraceMorning = 1;
				DataBaseHelper.Save_Trace("fifthTraceMorning");
				imageLockMorning.SetActive(false);
				break;
			
			case 18: 
				CommonData.fifthTraceNight = 1;
				DataBaseHelper.Save_Trace("fifthTraceNight");
				imageLockNight.SetActive(false);
				break;
			
			case 19: 
				CommonData.fifthTraceEvening = 1;
				DataBaseHelper.Save_Trace("fifthTraceEvening");
				imageLockEvening.SetActive(false);
				break;
		}

		// Reached only after a purchase, because the early return above keeps the dialog open when
		// coins are short.
		canvasBuyTrace.SetActive(false);
	}

	/// <summary>
	/// Opens the buy dialog with a price chosen by which block selectedTrace falls in: below 8
	/// gives 4000, then 8000, 12000 and 16000 for the next blocks of four. At 20 or more the dialog
	/// stays closed.
	/// </summary>
	public void Action_BuyTrace_1() {
		
		if (CommonData.selectedTrace < 8) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 4000;

		} else if (CommonData.selectedTrace < 12) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 8000;
		}
		else if (CommonData.selectedTrace < 16) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 12000;
		}
		else if (CommonData.selectedTrace < 20) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 16000;
		}
	}

	/// <summary>
	/// Prices here are 1000, 5000, 9000, 13000 and 17000 for selectedTrace below 4, 8, 12, 16 and
	/// 20. Action_BuyTrace later turns the price into a case number, so 9000 selects case 9.
	/// </summary>
	public void Action_BuyTrace_0() {
		
		if (CommonData.selectedTrace < 4) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 1000;

		} else if (CommonData.selectedTrace < 8) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 5000;
		}
		else if (CommonData.selectedTrace < 12) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 9000;
		}
		else if (CommonData.selectedTrace < 16) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 13000;
		}
		else if (CommonData.selectedTrace < 20) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 17000;
		}
	}

	/// <summary>
	/// Prices here are 2000, 6000, 10000, 14000 and 18000 by block of four, which become cases 2,
	/// 6, 10, 14 and 18 in Action_BuyTrace.
	/// </summary>
	public void Action_BuyTrace_2() {
		
		if (CommonData.selectedTrace < 4) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 2000;

		} else if (CommonData.selectedTrace < 8) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 6000;
		}
		else if (CommonData.selectedTrace < 12) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 10000;
		}
		else if (CommonData.selectedTrace < 16) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 14000;
		}
		else if (CommonData.selectedTrace < 20) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 18000;
		}
	}

	/// <summary>
	/// Prices here are 3000, 7000, 11000, 15000 and 19000 by block of four. A selectedTrace of 20
	/// or more leaves both the dialog and its text unchanged.
	/// </summary>
	public void Action_BuyTrace_3() {
		
		if (CommonData.selectedTrace < 4) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 3000;

		} else if (CommonData.selectedTrace < 8) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 7000;
		}
		else if (CommonData.selectedTrace < 12) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 11000;
		}
		else if (CommonData.selectedTrace < 16) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 15000;
		}
		else if (CommonData.selectedTrace < 20) {
			
			canvasBuyTrace.SetActive(true);
			textPriceTrace.text = "Buy for " + 19000;
		}
	}

	public void Action_SetTraceOk() {
		
		canvasSetTrace.SetActive(false);
	}

	public void Action_SetTimeOk() {
		
		canvasSetTime.SetActive(false);
	}

	public void Action_Exit() {
		
		// On the trace screen this button acts as BACK and restores the motorcycle picker with its
		// Next button; anywhere else it opens the quit confirmation.
		if (canvasTraces.activeSelf) {
			
			canvasTraces.SetActive(false);
			canvasMotos.SetActive(true);
			buttonNext.SetActive(true);
			buttonGame.SetActive(false);
			textExitButton.text = "EXIT";

		} else {
			
			canvasBack.SetActive(true);
		}
	}

	public void Action_ExitYes() {
		
		Application.Quit();
	}

	public void Action_ExitNo() {
		
		canvasBack.SetActive(false);
	}

	/// <summary>
	/// Shows which of this trace's four time slots are still locked. A selectedTrace of 0 to 3
	/// already belongs to this trace and is kept. Any other value is reset to 0 and the time
	/// toggles are cleared, so Action_Game asks for a time again.
	/// </summary>
	public void Action_Trace1() {
		
		imageLockMorning.SetActive(CommonData.firstTraceMorning == 0);
		imageLockDay.SetActive(CommonData.firstTraceDay == 0);
		imageLockEvening.SetActive(CommonData.firstTraceEvening == 0);
		imageLockNight.SetActive(CommonData.firstTraceNight == 0);

		if (CommonData.selectedTrace == 0 || CommonData.selectedTrace == 1 || CommonData.selectedTrace == 2 || CommonData.selectedTrace == 3) {
			
			return;
		}

		CommonData.selectedTrace = 0;

		foreach (Toggle toggle in togglesTime) {
			toggle.isOn = false;
		}
	}

	/// <summary>
	/// Same as Action_Trace1 for the block 4 to 7, resetting to 4.
	/// </summary>
	public void Action_Trace2() {
		
		imageLockMorning.SetActive(CommonData.secondTraceMorning == 0);
		imageLockDay.SetActive(CommonData.secondTraceDay == 0);
		imageLockEvening.SetActive(CommonData.secondTraceEvening == 0);
		imageLockNight.SetActive(CommonData.secondTraceNight == 0);

		if (CommonData.selectedTrace == 4 || CommonData.selectedTrace == 5 || CommonData.selectedTrace == 6 || CommonData.selectedTrace == 7) {
			
			return;
		}

		CommonData.selectedTrace = 4;

		foreach (Toggle toggle in togglesTime) {
			toggle.isOn = false;
		}
	}

	/// <summary>
	/// Same as Action_Trace1 for the block 8 to 11, resetting to 8.
	/// </summary>
	public void Action_Trace3() {
		
		imageLockMorning.SetActive(CommonData.thirdTraceMorning == 0);
		imageLockDay.SetActive(CommonData.thirdTraceDay == 0);
		imageLockEvening.SetActive(CommonData.thirdTraceEvening == 0);
		imageLockNight.SetActive(CommonData.thirdTraceNight == 0);

		if (CommonData.selectedTrace == 8 || CommonData.selectedTrace == 9 || CommonData.selectedTrace == 10 || CommonData.selectedTrace == 11) {
			
			return;
		}

		CommonData.selectedTrace = 8;

		foreach (Toggle toggle in togglesTime) {
			toggle.isOn = false;
		}
	}

	/// <summary>
	/// Same as Action_Trace1 for the block 12 to 15, resetting to 12.
	/// </summary>
	public void Action_Trace4() {
		
		imageLockMorning.SetActive(CommonData.fourthTraceMorning == 0);
		imageLockDay.SetActive(CommonData.fourthTraceDay == 0);
		imageLockEvening.SetActive(CommonData.fourthTraceEvening == 0);
		imageLockNight.SetActive(CommonData.fourthTraceNight == 0);

		if (CommonData.selectedTrace == 12 || CommonData.selectedTrace == 13 || CommonData.selectedTrace == 14 || CommonData.selectedTrace == 15) {
			
			return;
		}

		CommonData.selectedTrace = 12;

		foreach (Toggle toggle in togglesTime) {
			toggle.isOn = false;
		}
	}

	/// <summary>
	/// Same as Action_Trace1 for the block 16 to 19, resetting to 16.
	/// </summary>
	public void Action_Trace5() {
		
		imageLockMorning.SetActive(CommonData.fifthTraceMorning == 0);
		imageLockDay.SetActive(CommonData.fifthTraceDay == 0);
		imageLockEvening.SetActive(CommonData.fifthTraceEvening == 0);
		imageLockNight.SetActive(CommonData.fifthTraceNight == 0);

		if (CommonData.selectedTrace == 16 || CommonData.selectedTrace == 17 || CommonData.selectedTrace == 18 || CommonData.selectedTrace == 19) {
			
			return;
		}

		CommonData.selectedTrace = 16;

		foreach (Toggle toggle in togglesTime) {
			toggle.isOn = false;
		}
	}

	/// <summary>
	/// Stops at the last index of imagesMoto, which keeps the array lookup in _RenderUI in range;
	/// Action_Left stops at 0 for the same reason.
	/// </summary>
	public void Action_Right() {
		
		if (CommonData.selectedMotorcycle < this.imagesMoto.Length - 1) {
			
			CommonData.selectedMotorcycle++;
		}
	}

	public void Action_Left() {
		
		if (CommonData.selectedMotorcycle > 0) {
			
			CommonData.selectedMotorcycle--;
		}
	}

	public void Action_Play() {
		
		buttonForStart.SetActive(false);
		imageBorder.SetActive(true);
	}

	public void Action_Next() {
		
		// The motorcycle choice is saved here, when leaving the picker, not on each arrow press.
		// The button text switches to BACK to match the back behaviour in Action_Exit.
		DataBaseHelper.Save_selectedMotorcycle();
		canvasMotos.SetActive(false);
		canvasTraces.SetActive(true);
		buttonNext.SetActive(false);
		buttonGame.SetActive(true);
		textExitButton.text = "BACK";
	}

	public void Action_Game() {

		bool isSelectedTrace = false;
		bool isSelectedTime = false;

		// Missing choices are checked in order: with no trace on, canvasSetTrace opens; only when
		// a trace is on does a missing time open canvasSetTime.
		foreach (Toggle toggle in togglesTrace) {
			
			if (toggle.isOn) {
				
				isSelectedTrace = true;
				break;
			}
		}

		foreach (Toggle toggle in togglesTime) {
			
			if (toggle.isOn) {
				
				isSelectedTime = true;
				break;
			}
		}

		if (!isSelectedTrace) {
			
			_SetData(true);
			return;

		} else if (!isSelectedTime) {
			
			_SetData();
			return;
		}

		// Encodes the choice as trace index * 4 + time index, taking the first toggle that is on
		// in each array. Trace 2 with time 3 gives 11, and _FirstRender decodes the same scheme.
		int traceNumber = 0;

		for (int i = 0; i < this.togglesTrace.Length; i++) {
			
			if (this.togglesTrace[i].isOn) {
				
				traceNumber = i;
				break;
			}
		}

		traceNumber *= 4;

		for (int i = 0; i < this.togglesTime.Length; i++) {
			
			if (this.togglesTime[i].isOn) {
				
				traceNumber += i;
				break;
			}
		}

		CommonData.selectedTrace = traceNumber;

		DataBaseHelper.Save_selectedTrace();

		// The loading canvas appears and the menu music stops before loading starts. While the
		// scene loads, Update copies asyncOperator.progress into progressBar.
		loadingCanvas.SetActive(true);

		music.Stop();
		asyncOperator = SceneManager.LoadSceneAsync("Trace");
		asyncOperator.allowSceneActivation = true;
	}

	// ------------------------- PRIVATE FUNCTIONS

	private void _RenderUI() {
		
		// All motorcycle images are hidden and then the one at selectedMotorcycle is shown, so
		// exactly one stays active.
		this.textScores.text = CommonData.scores + "";

		foreach (GameObject image in this.imagesMoto) {
			image.SetActive(false);
		}

		this.imagesMoto[CommonData.selectedMotorcycle].SetActive(true);

		// Each index takes its lock state from the matching ownership flag and shows a fixed
		// price.
		switch (CommonData.selectedMotorcycle) {
		
			case 0: 
				if (CommonData.firstMotorcycle == 1) {
					imageLock.SetActive(false);

				} else {
					imageLock.SetActive(true);
				}
				
				textPrice.text = 10000 + "";
				break;

			case 1: 
				if (CommonData.secondMotorcycle == 1) {
					imageLock.SetActive(false);

				} else {
					imageLock.SetActive(true);
				}

				textPrice.text = 20000 + "";
				break;

			case 2: 
				if (CommonData.thirdMotorcycle == 1) {
					imageLock.SetActive(false);

				} else {
					imageLock.SetActive(true);
				}

				textPrice.text = 50000 + "";
				break;

			case 3: 
				if (CommonData.fourthMotorcycle == 1) {
					imageLock.SetActive(false);

				} else {
					imageLock.SetActive(true);
				}

				textPrice.text = 100000 + "";
				break;

			case 4: 
				if (CommonData.fifthMotorcycle == 1) {
					imageLock.SetActive(false);

				} else {
					imageLock.SetActive(true);
				}

				textPrice.text = 500000 + "";
				break;
		}

		// Next can be clicked only for an owned motorcycle, so a locked one can't reach the trace
		// screen.
		buttonNext.GetComponent<Button>().interactable = !imageLock.activeSelf;
	}

	private void _FirstRender() {
		
		// All toggles are cleared first so that only the trace and time decoded from selectedTrace
		// are turned on.
		foreach (var toggle in togglesTrace) {
			toggle.isOn = false;
		}

		foreach (var toggle in togglesTime) {
			toggle.isOn = false;
		}

		// The trace index is selectedTrace / 4, written as ranges. For example, 9 falls in 8 to 11
		// and turns on togglesTrace[2]. Any value of 16 or more falls through to togglesTrace[4].
		if (CommonData.selectedTrace < 4) {
			
			togglesTrace[0].isOn = true;

		} else if (CommonData.selectedTrace < 8) {
			
			togglesTrace[1].isOn = true;

		} else if (CommonData.selectedTrace < 12) {
			
			this.togglesTrace[2].isOn = true;

		} else if (CommonData.selectedTrace < 16) {
			
			this.togglesTrace[3].isOn = true;

		} else {
			
			this.togglesTrace[4].isOn = true;
		}

		// The time index is selectedTrace mod 4, written as lists. For example, 9 is in the second
		// list and turns on togglesTime[1]. Values in none of the three lists fall through to
		// togglesTime[3].
		if (CommonData.selectedTrace == 0 || CommonData.selectedTrace == 4 || CommonData.selectedTrace == 8 || 
			CommonData.selectedTrace == 12 || CommonData.selectedTrace == 16) {
			
			togglesTime[0].isOn = true;

		} else if (CommonData.selectedTrace == 1 || CommonData.selectedTrace == 5 || CommonData.selectedTrace == 9 || 
			CommonData.selectedTrace == 13 || CommonData.selectedTrace == 17) {
			
			togglesTime[1].isOn = true;

		} else if (CommonData.selectedTrace == 2 || CommonData.selectedTrace == 6 || CommonData.selectedTrace == 10 || 
			CommonData.selectedTrace == 14 || CommonData.selectedTrace == 18) {
			
			togglesTime[2].isOn = true;

		} else {
			
			togglesTime[3].isOn = true;
		}

		// The lock images follow the restored trace, the same way the Action_TraceN handlers set
		// them when a trace is picked.
		if (CommonData.selectedTrace == 0 || CommonData.selectedTrace == 1 || CommonData.selectedTrace == 2 || CommonData.selectedTrace == 3) {
			
			imageLockMorning.SetActive(CommonData.firstTraceMorning == 0);
			imageLockDay.SetActive(CommonData.firstTraceDay == 0);
			imageLockEvening.SetActive(CommonData.firstTraceEvening == 0);
			imageLockNight.SetActive(CommonData.firstTraceNight == 0);

		} else if (CommonData.selectedTrace == 4 || CommonData.selectedTrace == 5 || CommonData.selectedTrace == 6 || CommonData.selectedTrace == 7) {
			
			imageLockMorning.SetActive(CommonData.secondTraceMorning == 0);
			imageLockDay.SetActive(CommonData.secondTraceDay == 0);
			imageLockEvening.SetActive(CommonData.secondTraceEvening == 0);
			imageLockNight.SetActive(CommonData.secondTraceNight == 0);
		}

		else if (CommonData.selectedTrace == 8 || CommonData.selectedTrace == 9 || CommonData.selectedTrace == 10 || CommonData.selectedTrace == 11) {
			
			imageLockMorning.SetActive(CommonData.thirdTraceMorning == 0);
			imageLockDay.SetActive(CommonData.thirdTraceDay == 0);
			imageLockEvening.SetActive(CommonData.thirdTraceEvening == 0);
			imageLockNight.SetActive(CommonData.thirdTraceNight == 0);
		}

		else if (CommonData.selectedTrace == 12 || CommonData.selectedTrace == 13 || CommonData.selectedTrace == 14 || CommonData.selectedTrace == 15) {
			
			imageLockMorning.SetActive(CommonData.fourthTraceMorning == 0);
			imageLockDay.SetActive(CommonData.fourthTraceDay == 0);
			imageLockEvening.SetActive(CommonData.fourthTraceEvening == 0);
			imageLockNight.SetActive(CommonData.fourthTraceNight == 0);
		}

		else {
			
			imageLockMorning.SetActive(CommonData.fifthTraceMorning == 0);
			imageLockDay.SetActive(CommonData.fifthTraceDay == 0);
			imageLockEvening.SetActive(CommonData.fifthTraceEvening == 0);
			imageLockNight.SetActive(CommonData.fifthTraceNight == 0);
		}
	}

	private void _Exit() {
		
		canvasBack.SetActive(true);
	}

	/// <summary>
	/// Opens one dialog: true asks for a trace, and the default false asks for a time.
	/// </summary>
	private void _SetData(bool isTrace = false) {
		
		if (isTrace) {
			
			canvasSetTrace.SetActive(true);

		} else {
			
			canvasSetTime.SetActive(true);
		}
	}
}
