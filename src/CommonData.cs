/*
 * Holds game settings and unlock flags as static fields, so every scene shares one copy without an
 * instance. DataBaseHelper copies each field to and from PlayerPrefs under a key spelled like the
 * field. The initializers here stay in effect until a load replaces them.
 */
using UnityEngine;

/// <summary>
/// Этот класс отвечает за хранение внутриигровых переменных
/// </summary>

public class CommonData : MonoBehaviour
{	
	/// <summary>
	/// Статические переменные, которые хранят состояния внутриигровых переменных
	/// </summary>
	
	public static int gameMusic = 1;
	public static int menuMusic = 1;
	public static float sensivity = 1;
	public static int scores = 0;
	public static int firstMotorcycle = 1;
	public static int secondMotorcycle = 0;
	public static int thirdMotorcycle = 0;
	public static int fourthMotorcycle = 0;
	public static int fifthMotorcycle = 0;
	public static int selectedMotorcycle = 0;
	/// <summary>
	/// UserActions_Trace toggles the lights2 set for values 3, 7, 11, 15 and 19, and the single
	/// lights object for any other value.
	/// </summary>
	public static int selectedTrace = 3;
	/// <summary>
	/// This and the next nineteen fields form one flag per track and time of day; Load_Trace writes
	/// these initial values when a key is absent.
	/// </summary>
	public static int firstTraceMorning = 1;
	public static int firstTraceDay = 0;
	public static int firstTraceEvening = 0;
	public static int firstTraceNight = 0;
	public static int secondTraceMorning = 0;
	public static int secondTraceDay = 0;
	public static int secondTraceEvening = 0;
	public static int secondTraceNight = 0;
	public static int thirdTraceMorning = 0;
	public static int thirdTraceDay = 0;
	public static int thirdTraceEvening = 0;
	public static int thirdTraceNight = 0;
	public static int fourthTraceMorning = 0;
	public static int fourthTraceDay = 0;
	public static int fourthTraceEvening = 0;
	public static int fourthTraceNight = 0;
	public static int fifthTraceMorning = 0;
	public static int fifthTraceDay = 0;
	public static int fifthTraceEvening = 0;
	public static int fifthTraceNight = 0;
}
