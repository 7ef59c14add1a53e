using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from erased prefs and CommonData's initial values.
/// </summary>
public abstract class GameTest {

	protected GameTest() {
		PlayerPrefs.DeleteAll();
		typeof(CommonData).TypeInitializer.Invoke(null, null);
	}
}
