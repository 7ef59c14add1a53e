#region "Usings"
using System;

using UnityEngine;
#endregion

/// <summary>
/// Класс ландшафта, отвечающий за циклическую смену местности.
/// </summary>
public class TerrainScript : MonoBehaviour {
	#region "Constants"
	/// <summary>
	/// Размер ландшафта.
	/// </summary>
	private const float TERRAIN_SIZE = 500;
	#endregion

	#region "Fields"
	/// <summary>
	/// Соседний слева ландшафт.
	/// </summary>
	public GameObject neighborLeft;
	/// <summary>
	/// Соседний справа ландшафт.
	/// </summary>
	public GameObject neighborRight;

	/// <summary>
	/// Мотоцикл.
	/// </summary>
	private GameObject _motocycle;
	#endregion

	#region "Methods"
	private void Awake () {
		try {
			_Initialize ();
		} catch (Exception e) { Debug.LogException(e); }
	}

	private void Update () {
		try {
			_Execute ();
		} catch (Exception e) { Debug.LogException(e); }
	}

	/// <summary>
	/// Метод инициалзации.
	/// </summary>
	private void _Initialize () {
		_motocycle = GameObject.FindWithTag ("Motocycle");
	}

	/// <summary>
	/// Метод работы ландшафта.
	/// </summary>
	private void _Execute () {
		// Only the tile under the bike acts. It moves a neighbour 500 units ahead or behind, so
		// three tiles can make an endless road.
		if (!_IsCarHere ()) {
			return;
		}
		
        if (_IsRightLocation()) {
			neighborRight.transform.position = new Vector3 (
			                                                  transform.position.x + TERRAIN_SIZE,
			                                                  transform.position.y,
			                                                  transform.position.z);
		} else {
			neighborLeft.transform.position = new Vector3 (
			                                                  transform.position.x - TERRAIN_SIZE,
			                                                  transform.position.y,
			                                                  transform.position.z);
        }
	}

	/// <summary>
	/// Метод указывающий мотоцикл здесь или нет.
	/// </summary>
	/// <returns>Если <c>true</c>- да.</returns>
	private bool _IsCarHere () {
		if (_motocycle.transform.position.x > transform.position.x) {
			if (_motocycle.transform.position.x < transform.position.x + TERRAIN_SIZE) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Метод проверяет с какие краёв они стоят.
	/// </summary>
	/// <returns><c>true</c> если созание должно произойти правее, <c>false</c> в левом краю.</returns>
    private bool _IsRightLocation()
    {
        // The tile moves its right neighbour ahead once the bike is in the tile's last 250 units.
        // Otherwise it moves its left neighbour back.
        return transform.position.x + TERRAIN_SIZE - _motocycle.transform.position.x < 250;
	}
	#endregion
}
