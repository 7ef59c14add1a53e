/*
 * Keeps world coordinates near the origin. Once the object tagged "Motocycle" reaches x = 500,
 * every non-null entry in shiftingObjects moves back 500 on x, and the static
 * PreventTransportGenerator.lastPosition and MotoController._startPositionX shift by the same
 * amount so they stay in the same frame. The motorcycle is looked up once in Awake. If that lookup
 * fails, each Update logs the exception instead of shifting.
 */
using UnityEngine;

public class GlobalShifter : MonoBehaviour {

	private const float TERRAIN_SIZE = 500f;

	private GameObject _motocycle;

	public GameObject [] shiftingObjects;

	// ------------------------- EVENTS

	private void Awake() {
		
		try {

			_Initialize();

		} catch (System.Exception e) {
			
			Debug.LogException(e);
		}
	}
	
	private void Update() {

		try {

			if (!_IsNeedShifting()) {
				return;
			}

			_Shifting();

		} catch (System.Exception e) {
			
			Debug.LogException(e);
		}
	}

	// ------------------------- PRIVATE FUNCTIONS

	private void _Initialize() {
		
		_motocycle = GameObject.FindWithTag("Motocycle");

	}

	private bool _IsNeedShifting() {
		
		// At x = 512, the shift moves the shifted objects back by 500, so x = 512 becomes 12.
		if (_motocycle.transform.position.x >= TERRAIN_SIZE) {
			
			return true;
		}

		return false;
	}

	private void _Shifting() {
		
		foreach (var _object in shiftingObjects) {
			
			if (_object == null) {
				continue;
			}

			_object.transform.position = new Vector3(_object.transform.position.x - TERRAIN_SIZE, _object.transform.position.y, _object.transform.position.z);
		}

		PreventTransportGenerator.lastPosition -=TERRAIN_SIZE;
		MotoController._startPositionX -= TERRAIN_SIZE;
	}
}
