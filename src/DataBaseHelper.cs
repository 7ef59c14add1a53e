/*
 * Mirrors CommonData fields into PlayerPrefs through PlayerPrefsHelper, using each field's name as
 * its key. Each Load_ method reads the stored value into its CommonData field and returns it.
 * PlayerPrefsHelper.Load throws when the key is absent, so the catch path writes a default back
 * and the next load takes the try path. Save_ methods store whatever the field holds at call time,
 * so callers assign CommonData first and save afterwards, as Action_SettingOk does. The per-track
 * flags go through Load_Trace and Save_Trace, which pick the field from a string key.
 */
using System;
using UnityEngine;

/// <summary>
/// Класс отвечает за загрузку и сохранение данных игрока в PlayerPrefs
/// </summary>

public class DataBaseHelper : MonoBehaviour
{
	#region Загрузка/сохранение переменных по сравнению с CommonData

	#region музыка
	
	/// <summary>
	/// On a first run the key is missing and Load throws; the catch sets the music flag to 1 and
	/// stores it, and Action_SettingOk's toggle reads 1 as on.
	/// </summary>
	public static int Load_gameMusic()
	{
		try
		{
			// Passing the field's type makes Load call PlayerPrefs.GetInt, so the returned boxed
			// int unboxes with this cast.
			CommonData.gameMusic = (int)PlayerPrefsHelper.Load("gameMusic", CommonData.gameMusic.GetType());
		}
		catch(Exception)
		{
			CommonData.gameMusic = 1;
			// Storing the default creates the key, so later calls no longer throw.
			Save_gameMusic();
		}
		return CommonData.gameMusic;
	}
	
	/// <summary>
	/// Same pattern as Load_gameMusic, with its own key and a fallback of 1.
	/// </summary>
	public static int Load_menuMusic()
	{
		try
		{
			CommonData.menuMusic = (int)PlayerPrefsHelper.Load("menuMusic", CommonData.menuMusic.GetType());
		}
		catch(Exception)
		{
			CommonData.menuMusic = 1;
			Save_menuMusic();
		}
		return CommonData.menuMusic;
	}
	
	#endregion
	
	#region Sensivity
	
	/// <summary>
	/// Passing float as the type makes Load use GetFloat, which matches how Save_sensivity stores
	/// the value.
	/// </summary>
	public static float Load_sensivity()
	{
		try
		{
			CommonData.sensivity = (float)PlayerPrefsHelper.Load("sensivity", CommonData.sensivity.GetType());
		}
		catch(Exception)
		{
			// The fallback of 1f equals the field's initializer in CommonData.
			CommonData.sensivity = 1f;
			Save_sensivity();
		}
		return CommonData.sensivity;
	}
	
	#endregion
	
	#region Scores
	
	/// <summary>
	/// A missing key resets scores to 0 and writes that 0, so later loads read it back.
	/// </summary>
	public static int Load_scores()
	{
		try
		{
			CommonData.scores = (int)PlayerPrefsHelper.Load("scores", CommonData.scores.GetType());
		}
		catch(Exception)
		{
			CommonData.scores = 0;
			Save_scores();
		}
		return CommonData.scores;
	}
	
	#endregion

	#region For Motorcycle

	/// <summary>
	/// With nothing stored, the selection falls back to 0 and that value is written.
	/// </summary>
	public static int Load_selectedMotorcycle()
	{
		try
		{
			CommonData.selectedMotorcycle = (int)PlayerPrefsHelper.Load("selectedMotorcycle", CommonData.selectedMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.selectedMotorcycle = 0;
			Save_selectedMotorcycle();
		}
		return CommonData.selectedMotorcycle;
	}

	/// <summary>
	/// Загружает состояние первого доступного мотоцикла из базы данных PlayerPrefs
	/// </summary>

	public static int Load_firstMotorcycle()
	{
		// The fallback here is 1, matching CommonData's initializer; the other four motorcycle
		// loaders fall back to 0.
		try
		{
			CommonData.firstMotorcycle = (int)PlayerPrefsHelper.Load("firstMotorcycle", CommonData.firstMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.firstMotorcycle = 1;
			Save_firstMotorcycle();
		}
		return CommonData.firstMotorcycle;
	}

	/// <summary>
	/// Загружает состояние второго доступного мотоцикла из базы данных PlayerPrefs
	/// </summary>

	public static int Load_secondMotorcycle()
	{
		try
		{
			CommonData.secondMotorcycle = (int)PlayerPrefsHelper.Load("secondMotorcycle", CommonData.secondMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.secondMotorcycle = 0;
			Save_secondMotorcycle();
		}
		return CommonData.secondMotorcycle;
	}

	/// <summary>
	/// Загружает состояние третьего доступного мотоцикла из базы данных PlayerPrefs
	/// </summary>

	public static int Load_thirdMotorcycle()
	{
		try
		{
			CommonData.thirdMotorcycle = (int)PlayerPrefsHelper.Load("thirdMotorcycle", CommonData.thirdMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.thirdMotorcycle = 0;
			Save_thirdMotorcycle();
		}
		return CommonData.thirdMotorcycle;
	}

	/// <summary>
	/// Загружает состояние четвертого доступного мотоцикла из базы данных PlayerPrefs
	/// </summary>

	public static int Load_fourthMotorcycle()
	{
		try
		{
			CommonData.fourthMotorcycle = (int)PlayerPrefsHelper.Load("fourthMotorcycle", CommonData.fourthMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.fourthMotorcycle = 0;
			Save_fourthMotorcycle();
		}
		return CommonData.fourthMotorcycle;
	}

	/// <summary>
	/// Загружает состояние пятого доступного мотоцикла из базы данных PlayerPrefs
	/// </summary>

	public static int Load_fifthMotorcycle()
	{
		// Same pattern as the second to fourth loaders: the key is created with 0 when it is
		// absent.
		try
		{
			CommonData.fifthMotorcycle = (int)PlayerPrefsHelper.Load("fifthMotorcycle", CommonData.fifthMotorcycle.GetType());
		}
		catch(Exception)
		{
			CommonData.fifthMotorcycle = 0;
			Save_fifthMotorcycle();
		}
		return CommonData.fifthMotorcycle;
	}


	#endregion

	#region For Trace

	/// <summary>
	/// On a missing key the field is set to 0 and 0 is written, whatever value the field held
	/// before.
	/// </summary>
	public static int Load_selectedTrace()
	{
		try
		{
			CommonData.selectedTrace = (int)PlayerPrefsHelper.Load("selectedTrace", CommonData.selectedTrace.GetType());
		}
		catch(Exception)
		{
			CommonData.selectedTrace = 0;
			Save_selectedTrace();
		}
		return CommonData.selectedTrace;
	}

	/// <summary>
	/// Загружает состояние любого трассы по переданному ключу из базы данных PlayerPrefs
	/// Используется для показа и проверки открыт ли доступ к трассе
	/// </summary>

	public static int Load_Trace(string key)
	{
		// Key names match the CommonData field names exactly; a track added there needs a case
		// here and in Save_Trace.
		try
		{
			// The key serves two purposes: it names the PlayerPrefs entry and it picks the
			// CommonData field that receives the value.
			switch(key)
			{
				// Example: if "firstTraceMorning" is stored as 0, the field becomes 0 and 0 is
				// returned.
				case "firstTraceMorning":
					CommonData.firstTraceMorning = (int)PlayerPrefsHelper.Load(key, CommonData.firstTraceMorning.GetType());
					return CommonData.firstTraceMorning;
				case "firstTraceDay":
					CommonData.firstTraceDay = (int)PlayerPrefsHelper.Load(key, CommonData.firstTraceDay.GetType());
					return CommonData.firstTraceDay;
				case "firstTraceEvening":
					CommonData.firstTraceEvening = (int)PlayerPrefsHelper.Load(key, CommonData.firstTraceEvening.GetType());
					return CommonData.firstTraceEvening;
				case "firstTraceNight":
					CommonData.firstTraceNight = (int)PlayerPrefsHelper.Load(key, CommonData.firstTraceNight.GetType());
					return CommonData.firstTraceNight;
				case "secondTraceMorning":
					CommonData.secondTraceMorning = (int)PlayerPrefsHelper.Load(key, CommonData.secondTraceMorning.GetType());
					return CommonData.secondTraceMorning;
				case "secondTraceDay":
					CommonData.secondTraceDay = (int)PlayerPrefsHelper.Load(key, CommonData.secondTraceDay.GetType());
					return CommonData.secondTraceDay;
				case "secondTraceEvening":
					CommonData.secondTraceEvening = (int)PlayerPrefsHelper.Load(key, CommonData.secondTraceEvening.GetType());
					return CommonData.secondTraceEvening;
				case "secondTraceNight":
					CommonData.secondTraceNight = (int)PlayerPrefsHelper.Load(key, CommonData.secondTraceNight.GetType());
					return CommonData.secondTraceNight;
				case "thirdTraceMorning":
					CommonData.thirdTraceMorning = (int)PlayerPrefsHelper.Load(key, CommonData.thirdTraceMorning.GetType());
					return CommonData.thirdTraceMorning;
				case "thirdTraceDay":
					CommonData.thirdTraceDay = (int)PlayerPrefsHelper.Load(key, CommonData.thirdTraceDay.GetType());
					return CommonData.thirdTraceDay;
				case "thirdTraceEvening":
					CommonData.thirdTraceEvening = (int)PlayerPrefsHelper.Load(key, CommonData.thirdTraceEvening.GetType());
					return CommonData.thirdTraceEvening;
				case "thirdTraceNight":
					CommonData.thirdTraceNight = (int)PlayerPrefsHelper.Load(key, CommonData.thirdTraceNight.GetType());
					return CommonData.thirdTraceNight;
				case "fourthTraceMorning":
					CommonData.fourthTraceMorning = (int)PlayerPrefsHelper.Load(key, CommonData.fourthTraceMorning.GetType());
					return CommonData.fourthTraceMorning;
				case "fourthTraceDay":
					CommonData.fourthTraceDay = (int)PlayerPrefsHelper.Load(key, CommonData.fourthTraceDay.GetType());
					return CommonData.fourthTraceDay;
				case "fourthTraceEvening":
					CommonData.fourthTraceEvening = (int)PlayerPrefsHelper.Load(key, CommonData.fourthTraceEvening.GetType());
					return CommonData.fourthTraceEvening;
				case "fourthTraceNight":
					CommonData.fourthTraceNight = (int)PlayerPrefsHelper.Load(key, CommonData.fourthTraceNight.GetType());
					return CommonData.fourthTraceNight;
				case "fifthTraceMorning":
					CommonData.fifthTraceMorning = (int)PlayerPrefsHelper.Load(key, CommonData.fifthTraceMorning.GetType());
					return CommonData.fifthTraceMorning;
				case "fifthTraceDay":
					CommonData.fifthTraceDay = (int)PlayerPrefsHelper.Load(key, CommonData.fifthTraceDay.GetType());
					return CommonData.fifthTraceDay;
				case "fifthTraceEvening":
					CommonData.fifthTraceEvening = (int)PlayerPrefsHelper.Load(key, CommonData.fifthTraceEvening.GetType());
					return CommonData.fifthTraceEvening;
				case "fifthTraceNight":
					CommonData.fifthTraceNight = (int)PlayerPrefsHelper.Load(key, CommonData.fifthTraceNight.GetType());
					return CommonData.fifthTraceNight;
				default:
					// Unknown keys fall to Save_Trace, which writes nothing and returns 0.
					return Save_Trace(key);
			}
		}
		catch(Exception)
		{
			// Reached when the key is absent, because Load throws. Unlike the other loaders, the
			// field is not reset first: Save_Trace writes its current in-memory value and returns
			// it. With nothing stored and the fields still at their initializers,
			// "firstTraceMorning" writes and returns 1, and "secondTraceDay" writes and returns 0.
			return Save_Trace(key);
		}
	}

	#endregion

	#endregion

	#region Для создания, пересохранения состояния в базе

	#region Music

	/// <summary>
	/// PlayerPrefsHelper.Save calls SetInt, flushes with PlayerPrefs.Save and returns the same
	/// boxed value, so this assignment leaves the field as it was.
	/// </summary>
	public static void Save_gameMusic()
	{
		CommonData.gameMusic = (int)PlayerPrefsHelper.Save("gameMusic", CommonData.gameMusic);
	}
	
	/// <summary>
	/// Called by Action_SettingOk right after it sets menuMusic to 1 or 0 from the toggle.
	/// </summary>
	public static void Save_menuMusic()
	{
		CommonData.menuMusic = (int)PlayerPrefsHelper.Save("menuMusic", CommonData.menuMusic);
	}

	#endregion

	#region For Sensivity

	/// <summary>
	/// Because sensivity is a float, Save takes its SetFloat branch; an int or string value would
	/// take a different branch.
	/// </summary>
	public static void Save_sensivity()
	{
		CommonData.sensivity = (float)PlayerPrefsHelper.Save("sensivity", CommonData.sensivity);
	}

	#endregion
	
	#region For Scores
	
	/// <summary>
	/// Stores whatever CommonData.scores holds at call time, so update the field before calling.
	/// </summary>
	public static void Save_scores()
	{
		CommonData.scores = (int)PlayerPrefsHelper.Save("scores", CommonData.scores);
	}
	
	#endregion

	#region For Motorcycle
	
	/// <summary>
	/// Every call flushes PlayerPrefs immediately, because PlayerPrefsHelper.Save calls
	/// PlayerPrefs.Save after each set.
	/// </summary>
	public static void Save_selectedMotorcycle()
	{
		CommonData.selectedMotorcycle = (int)PlayerPrefsHelper.Save("selectedMotorcycle", CommonData.selectedMotorcycle);
	}

	/// <summary>
	/// Создает или пересохраняет состояние первого доступного мотоцикла в базе данных PlayerPrefs
	/// </summary>

	public static void Save_firstMotorcycle()
	{
		// Also called from Load_firstMotorcycle's fallback once the field has been set to 1.
		CommonData.firstMotorcycle = (int)PlayerPrefsHelper.Save("firstMotorcycle", CommonData.firstMotorcycle);
	}

	/// <summary>
	/// Создает или пересохраняет состояние второго доступного мотоцикла в базе данных PlayerPrefs
	/// </summary>

	public static void Save_secondMotorcycle()
	{
		CommonData.secondMotorcycle = (int)PlayerPrefsHelper.Save("secondMotorcycle", CommonData.secondMotorcycle);
	}

	/// <summary>
	/// Создает или пересохраняет состояние третьего доступного мотоцикла в базе данных PlayerPrefs
	/// </summary>

	public static void Save_thirdMotorcycle()
	{
		CommonData.thirdMotorcycle = (int)PlayerPrefsHelper.Save("thirdMotorcycle", CommonData.thirdMotorcycle);
	}

	/// <summary>
	/// Создает или пересохраняет состояние четвертого доступного мотоцикла в базе данных PlayerPrefs
	/// </summary>

	public static void Save_fourthMotorcycle()
	{
		CommonData.fourthMotorcycle = (int)PlayerPrefsHelper.Save("fourthMotorcycle", CommonData.fourthMotorcycle);
	}

	/// <summary>
	/// Создает или пересохраняет состояние пятого доступного мотоцикла в базе данных PlayerPrefs
	/// </summary>

	public static void Save_fifthMotorcycle()
	{
		// Each motorcycle flag has its own key, so saving one flag leaves the other four entries
		// untouched.
		CommonData.fifthMotorcycle = (int)PlayerPrefsHelper.Save("fifthMotorcycle", CommonData.fifthMotorcycle);
	}

	#endregion

	#region For Trace

	/// <summary>
	/// Создает или пересохраняет состояние переменной в базе данных PlayerPrefs
	/// </summary>

	public static void Save_selectedTrace()
	{
		// Also reached from Load_selectedTrace's fallback after the field has been set to 0.
		CommonData.selectedTrace = (int)PlayerPrefsHelper.Save("selectedTrace", CommonData.selectedTrace);
	}
	
	/// <summary>
	/// Создает или пересохраняет состояние переменной в базе данных PlayerPrefs по ключу
	/// </summary>
	/// <param name="key">Ключ для настройки переменной в базе данных PlayerPrefs</param>

	public static int Save_Trace(string key)
	{
		// Writes the per-track flag named by key to PlayerPrefs and returns it.
		switch(key)
		{
			// The value comes from CommonData, not from a parameter: to change a flag, assign the
			// field and then pass its name here.
			case "firstTraceMorning":
				return (int)PlayerPrefsHelper.Save(key, CommonData.firstTraceMorning);
			case "firstTraceDay":
				return (int)PlayerPrefsHelper.Save(key, CommonData.firstTraceDay);
			case "firstTraceEvening":
				return (int)PlayerPrefsHelper.Save(key, CommonData.firstTraceEvening);
			case "firstTraceNight":
				return (int)PlayerPrefsHelper.Save(key, CommonData.firstTraceNight);
			case "secondTraceMorning":
				return (int)PlayerPrefsHelper.Save(key, CommonData.secondTraceMorning);
			case "secondTraceDay":
				return (int)PlayerPrefsHelper.Save(key, CommonData.secondTraceDay);
			case "secondTraceEvening":
				return (int)PlayerPrefsHelper.Save(key, CommonData.secondTraceEvening);
			case "secondTraceNight":
				return (int)PlayerPrefsHelper.Save(key, CommonData.secondTraceNight);
			case "thirdTraceMorning":
				return (int)PlayerPrefsHelper.Save(key, CommonData.thirdTraceMorning);
			case "thirdTraceDay":
				return (int)PlayerPrefsHelper.Save(key, CommonData.thirdTraceDay);
			case "thirdTraceEvening":
				return (int)PlayerPrefsHelper.Save(key, CommonData.thirdTraceEvening);
			case "thirdTraceNight":
				return (int)PlayerPrefsHelper.Save(key, CommonData.thirdTraceNight);
			case "fourthTraceMorning":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fourthTraceMorning);
			case "fourthTraceDay":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fourthTraceDay);
			case "fourthTraceEvening":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fourthTraceEvening);
			case "fourthTraceNight":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fourthTraceNight);
			case "fifthTraceMorning":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fifthTraceMorning);
			case "fifthTraceDay":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fifthTraceDay);
			case "fifthTraceEvening":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fifthTraceEvening);
			case "fifthTraceNight":
				return (int)PlayerPrefsHelper.Save(key, CommonData.fifthTraceNight);
		}
		// Unmatched keys end here, including a null key, which matches no case. Nothing is
		// written, and the returned 0 cannot be told apart from a stored 0.
		return 0;
	}

	#endregion
	
	#endregion
}
