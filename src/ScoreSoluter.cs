#region "Usings"

using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// Класс, подсчитывающий очки.
/// </summary>
public class ScoreSoluter : MonoBehaviour {
	#region "Fields"
	/// <summary>
	/// Мотоцикл.
	/// </summary>
	public MotoController mc;

	/// <summary>
	/// Текст дистанции.
	/// </summary>
	public Text textDistance;
	/// <summary>
	/// Текст высокой скорости.
	/// </summary>
	public Text textHight;
	/// <summary>
	/// Текст количества машин.
	/// </summary>
	public Text textCars;
	/// <summary>
	/// Текст опасных трюков.
	/// </summary>
	public Text textDangerous;

	/// <summary>
	/// Текст очков дистанции.
	/// </summary>
	public Text textMoneysDistance;
	/// <summary>
	/// Текст очков высокой скорости.
	/// </summary>
	public Text textMoneysHight;
	/// <summary>
	/// Текст очков количества машин.
	/// </summary>
	public Text textMoneysCars;
	/// <summary>
	/// Текст очков опасных трюков.
	/// </summary>
	public Text textMoneysDangerous;
	/// <summary>
	/// Текст очков суммы.
	/// </summary>
	public Text textMoneysTotal;
	#endregion

	#region "Methods"
	/// <summary>
	/// Метод подсчёта очков и их вывода.
	/// </summary>
	public void Solute () {
		textDistance.text = StaticData.Distanse.ToString ("0.#");
		textHight.text = StaticData.BigSpeedDistanse.ToString ("0.#");
		textCars.text = StaticData.Score + string.Empty;
		textDangerous.text = StaticData.Bonuses + string.Empty;
		
		// Points: 10 per distance unit, 10 per second at high speed, 10 per car, 100 per bonus.
		// Fractions are cut off for each term.
		textMoneysDistance.text = ((int)(StaticData.Distanse * 10)) + string.Empty;
		textMoneysHight.text = ((int)(StaticData.BigSpeedDistanse * 10)) + string.Empty;
		textMoneysCars.text = (StaticData.Score * 10) + string.Empty;
		textMoneysDangerous.text = (StaticData.Bonuses * 100) + string.Empty;
		textMoneysTotal.text = ((int)(StaticData.Distanse * 10) + 
		                        (int)(StaticData.BigSpeedDistanse * 10) + 
		                      (StaticData.Score * 10) + 
		                      (StaticData.Bonuses * 100)) + string.Empty;
		
		// The same sum is added to the saved total and stored at once. Calling this twice would
		// count the run twice.
		CommonData.scores += ((int)(StaticData.Distanse * 10) + 
		                            (int)(StaticData.BigSpeedDistanse * 10) + 
		                            (StaticData.Score * 10) + 
		                            (StaticData.Bonuses * 100));
		DataBaseHelper.Save_scores();
	}
	#endregion
}
