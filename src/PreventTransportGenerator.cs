/*
 * Spawns obstacle cars ahead of the motorcycle tagged "Motocycle" as it moves along x. On each
 * frame, Update calls _Generate. Once the bike has gone 40 units past the static lastPosition and
 * its MotoController speed is at least 50, it places one car 130 units ahead in one of seven z
 * lanes. Two times in five it also places a second car 135 units ahead. _lastPositionZ carries the
 * lane last used between spawns.
 */
#region "Usings"
using System;

using UnityEngine;
#endregion

/// <summary>
/// Класс генератора препятствий.
/// </summary>
public class PreventTransportGenerator : MonoBehaviour {	
	#region "Fields"
	/// <summary>
	/// Транспорт.
	/// </summary>
	private GameObject _motocycle;
	/// <summary>
	/// Контроллер мотоцикла.
	/// </summary>
	private MotoController _motoController;

	/// <summary>
	/// Последняя позиция по Z.
	/// </summary>
	private float _lastPositionZ;
	/// <summary>
	/// Последняя позиция по X.
	/// </summary>
	public static float lastPosition;

	/// <summary>
	/// Префабы машин.
	/// </summary>
	public GameObject[] prefabsCars;
	#endregion

	#region "Methods"
	/// <summary>
	/// lastPosition is static and outlives this component, so it is reset to 0 here; _Generate
	/// reads 0 as unset.
	/// </summary>
	private void Awake () {
		try {
			_motocycle = GameObject.FindWithTag ("Motocycle");
			_motoController = _motocycle.GetComponent<MotoController> ();
			_lastPositionZ = 0;
			lastPosition = 0;
		} catch (Exception e) { Debug.LogException(e); }
	}

	private void Update () {
		try {
			_Generate ();
		} catch (Exception e) { Debug.LogException(e); }
	}

	private void _Generate () {
		// On the first frame the counter is anchored at the bike's current x, so the first car
		// comes 40 units later.
		if (lastPosition == 0) {
			lastPosition = _motocycle.transform.position.x;
		}
		if (_motocycle.transform.position.x - lastPosition >= 40) {
			// lastPosition only advances inside this branch. Below speed 50 the distance keeps
			// growing, and a car spawns on the first frame the speed is back at 50.
			if (_motoController.speed >= 50) {
				// Integer Range excludes its upper bound, so rolls 0–6 pick among seven lanes. If
				// the picked lane equals _lastPositionZ, the case takes its fallback: after
				// 248.71, a roll of 2 gives 251.2. The new lane therefore always differs from the
				// previous one.
				var numberPosition = UnityEngine.Random.Range(0, 7);
				var newPositionZ = 0.0f;
				switch (numberPosition) {
				  case 0:
					newPositionZ = _lastPositionZ != 246.36f ? 246.36f : 248.71f;
					break;
					case 1:
					newPositionZ = _lastPositionZ != 247.498f ? 247.498f : 250;
					break;
					case 2:
					newPositionZ = _lastPositionZ != 248.71f ? 248.71f : 251.2f;
					break;
					case 3:
					newPositionZ = _lastPositionZ != 250 ? 250 : 252.414f;
					break;
					case 4:
					newPositionZ = _lastPositionZ != 251.2f ? 251.2f : 253.6f;
					break;
					case 5:
					newPositionZ = _lastPositionZ != 252.414f ? 252.414f : 246.36f;
					break;
					case 6:
					newPositionZ = _lastPositionZ != 253.6f ? 253.6f : 247.498f;
					break;
				}
				_lastPositionZ = newPositionZ;
				// The index picks the prefab, and the switch sets its spawn height. Index 1 faces
				// 90° instead of 270°, and indexes with no case keep height 1.609.
				var number = UnityEngine.Random.Range (0, prefabsCars.Length);
				var positionY = 1.609f;
				var newRotate = Quaternion.Euler(0, 270, 0);
				switch (number) {
				  case 0:
					positionY = 0.931f;
				    break;
				  case 1:
					positionY = 0.898f;
					newRotate = Quaternion.Euler(0, 90, 0);
					break;
				  case 2:
					positionY = 1.082f;
					break;
				  case 3:
					positionY = 0.908f;
					break;
				  case 4:
					positionY = 1.449f;
					break;
				  case 5:
					positionY = 1.221811f;
					break;
				  case 6:
					positionY = 0.573f;
					break;
				  case 7:
					positionY = 0.792f;
					break;
				  case 8:
					positionY = 1.481f;
					break;
				  case 10:
				    case 11:
   				    case 12:
				    case 13:
					  positionY = 0.908f;
					break;
				}
				// 130 units ahead is inside the 150-unit limit past which PreventTransportScript
				// destroys obstacles.
				Instantiate (
				             prefabsCars [number],
				             new Vector3 (_motocycle.transform.position.x + 130, positionY, _lastPositionZ),
				             newRotate);
                // Rolls 0 and 1 out of 0–4 give a 2-in-5 chance. Every if tests the unchanged
                // _lastPositionZ, so only one matches, and it moves the lane three steps on with
                // wrap-around: 251.2 gives 246.36.
                var anotherProbability = UnityEngine.Random.Range(0, 5);
                if (anotherProbability < 2) {
                    if (_lastPositionZ == 246.36f) {
                        newPositionZ = 250;
                    }
                    if (_lastPositionZ == 247.498f) {
                        newPositionZ = 251.2f;
                    }
                    if (_lastPositionZ == 248.71f) {
                        newPositionZ = 252.414f;
                    }
                    if (_lastPositionZ == 250f) {
                        newPositionZ = 253.6f;
                    }
                    if (_lastPositionZ == 251.2f) {
                        newPositionZ = 246.36f;
                    }
                    if (_lastPositionZ == 252.414f) {
                        newPositionZ = 247.498f;
                    }
                    if (_lastPositionZ == 253.6f) {
                        newPositionZ = 248.71f;
                    }
                    number = UnityEngine.Random.Range(0, prefabsCars.Length);
                    positionY = 1.609f;
                    newRotate = Quaternion.Euler(0, 270, 0);
                    switch (number)
                    {
                        case 0:
                            positionY = 0.931f;
                            break;
                        case 1:
                            positionY = 0.898f;
                            newRotate = Quaternion.Euler(0, 90, 0);
                            break;
                        case 2:
                            positionY = 1.082f;
                            break;
                        case 3:
                            positionY = 0.908f;
                            break;
                        case 4:
                            positionY = 1.449f;
                            break;
                        case 5:
                            positionY = 1.221811f;
                            break;
                        case 6:
                            positionY = 0.573f;
                            break;
                        case 7:
                            positionY = 0.792f;
                            break;
                        case 8:
                            positionY = 1.481f;
                            break;
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                            positionY = 0.908f;
                            break;
                    }
                    // The next spawn's first car avoids this second car's lane, not the first
                    // car's.
                    _lastPositionZ = newPositionZ;
                    // At 5 units beyond the first car, the two cars never start at the same x.
                    Instantiate(
                                 prefabsCars[number],
                                 new Vector3(_motocycle.transform.position.x + 135, positionY, _lastPositionZ),
                                 newRotate);
                }
                // Restarts the 40-unit count from this spawn.
                lastPosition = _motocycle.transform.position.x;
            }
        }
	}
	#endregion
}
