#region "Usings"
using System;

using UnityEngine;
#endregion

/// <summary>
/// ласс, хранящий статические данные для подсчет очков.
/// </summary>
public class StaticData : MonoBehaviour {
	#region "Fields"
	/// <summary>
	/// Счёт.
	/// </summary>
	public static int Score;
	/// <summary>
	/// Дистанция.
	/// </summary>
	public static float Distanse;
	/// <summary>
	/// Относительное время высокой скорости.
	/// </summary>
	public static float BigSpeedDistanse;
	/// <summary>
	/// Бонусы.
	/// </summary>
	public static int Bonuses;
	#endregion

	#region "Methods"
	/// <summary>
	/// Run totals are static and stay through scene reloads, so this must be called before each
	/// run.
	/// </summary>
	public static void Init () {
		try {
			Score = 0;
			Distanse = 0;
			BigSpeedDistanse = 0;
			Bonuses = 0;
		} catch (Exception) { }
	}
	#endregion
}
