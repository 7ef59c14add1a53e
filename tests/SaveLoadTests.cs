/*
 * Checks DataBaseHelper against PlayerPrefs: an absent scores key loads and stores 0 whatever
 * CommonData holds, a saved sensivity outlives a later change, thirdTraceDay loads from CommonData
 * and is stored, sixthTraceDay gives 0 and stays absent, and a double for scores throws
 * PlayerPrefsException.
 */
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest {

	[Fact]
	public void MissingKeyStoresItsDefaultAndStoredValueComesBack() {
		CommonData.scores = 700;
		Assert.Equal(0, DataBaseHelper.Load_scores());
		Assert.Equal(0, PlayerPrefs.GetInt("scores"));

		CommonData.sensivity = 0.5f;
		DataBaseHelper.Save_sensivity();
		CommonData.sensivity = 1;
		Assert.Equal(0.5f, DataBaseHelper.Load_sensivity());
	}

	[Fact]
	public void TraceKeys() {
		CommonData.thirdTraceDay = 1;
		Assert.Equal(1, DataBaseHelper.Load_Trace("thirdTraceDay"));
		Assert.Equal(1, PlayerPrefs.GetInt("thirdTraceDay"));

		Assert.Equal(0, DataBaseHelper.Load_Trace("sixthTraceDay"));
		Assert.False(PlayerPrefs.HasKey("sixthTraceDay"));
	}

	[Fact]
	public void ValueOfAnotherTypeIsRefused() {
		Assert.Throws<PlayerPrefsException>(() => PlayerPrefsHelper.Save("scores", 1.5));
		Assert.False(PlayerPrefs.HasKey("scores"));
	}
}
