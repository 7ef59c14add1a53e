#region "Usings"
using System;

using UnityEngine;
#endregion

/// <summary>
/// Класс препятствий.
/// </summary>
public class PreventTransportScript : MonoBehaviour {
	#region "Constants"
	/// <summary>
	/// Скорость.
	/// </summary>
	private const float SPEED = 50;
	/// <summary>
	/// Ошибка скорости.
	/// </summary>
	private const float ERROR_SPEED = 4;
	#endregion

	#region "Fields"
	/// <summary>
	/// Мотоцикл.
	/// </summary>
	private GameObject _moto;
	/// <summary>
	/// Дистанция до поворота.
	/// </summary>
	private float _distanceToTurn;
	/// <summary>
	/// Флаг поворота налево.
	/// </summary>
	private bool _isTurningLeft;
	/// <summary>
	/// Флаг поворота направо.
	/// </summary>
	private bool _isTurningRight;
	/// <summary>
	/// Флаг поворота.
	/// </summary>
	private bool _isTurning;

	/// <summary>
	/// Проверяющий направление.
	/// </summary>
	public GameObject checkerCenterRight;
	public GameObject checkerBackRight;
	public GameObject checkerForwardRight;
	/// <summary>
	/// Проверяющий направление.
	/// </summary>
	public GameObject checkerCenterLeft;
	public GameObject checkerBackLeft;
	public GameObject checkerForwardLeft;
	/// <summary>
	/// Поворачивающий стрелка.
	/// </summary>
	public GameObject turnerLeft;
	public GameObject turnerRight;

	/// <summary>
	/// Показатель попыток повернуть.
	/// </summary>
	private int tryTurn;
	/// <summary>
	/// Завершающая позиция-цель поворота.
	/// </summary>
	private float finishTurnPosition;
	/// <summary>
	/// Направление поворота.
	/// </summary>
	private int direction;
	/// <summary>
	/// Скорость смещения при повороте.
	/// </summary>
	private float zVelocity;
	#endregion

	#region "Methods"
	private void OnTriggerEnter (Collider other) {
		try {
			// The car is parented to the terrain tile it enters, so it moves with that tile when
			// the tile is recycled.
			if (other.name == "Terrain 1") {
				transform.parent = other.gameObject.transform;
			}
			if (other.name == "Terrain 2") {
				transform.parent = other.gameObject.transform;
			}
			if (other.name == "Terrain 3") {
				transform.parent = other.gameObject.transform;
			}
			if (other.name == "Terrain 4") {
				transform.parent = other.gameObject.transform;
			}
			if (other.name == "Terrain 5") {
				transform.parent = other.gameObject.transform;
			}
		} catch (Exception) { }		
	}
	
	private void Start () {
		try {
			// Only a roll of 0 (one in five) lets this car ever change lanes.
			tryTurn = UnityEngine.Random.Range(0, 5);
			_moto = GameObject.FindWithTag("Motocycle");
			_distanceToTurn = UnityEngine.Random.Range(10, 50);

			InvokeRepeating("_TurnLiting", 0, 0.3f);
		} catch (Exception) { }
	}
	
	private void Update () {
		try {
			_Move();
			if (tryTurn < 1) {
				_Turn();
				_TurnLeft();
				_TurnRight();
			}
		} catch (Exception) { }
	}
	
	/// <summary>
	/// Метод движения к цели.
	/// </summary>
	private void _Move () {
		// Cars more than 150 units ahead are removed. Spawns appear at +130 or +135, so they stay
		// alive.
		if (transform.position.x - _moto.transform.position.x > 150) {
			Destroy (gameObject);
		}
		// A car that falls 10 units behind the bike counts as passed and adds one to the score
		// before it is destroyed.
		if (_moto.transform.position.x - transform.position.x > 10) {
			StaticData.Score += 1;
			Destroy (gameObject);
		}
		// Cars move forward at 12.5 units per second, so the bike passes them when it goes faster
		// than 37.5 km/h.
		var newPositionX = transform.position.x + SPEED / 4 * Time.deltaTime;
		var newPositionY = transform.position.y;
		var newPositionZ = transform.position.z;
		transform.position = new Vector3 (newPositionX, newPositionY, newPositionZ);
	}

	/// <summary>
	/// Метод поворота.
	/// </summary>
	private void _Turn () {
		// The lane change starts when the car is within a random 10 to 49 units ahead of the bike.
		if (transform.position.x - _moto.transform.position.x > _distanceToTurn) {
			return;
		}
		// A car changes lanes at most once, because the flags are never cleared.
		if (_isTurningLeft || _isTurningRight) {
			return;
		}
		
		direction = UnityEngine.Random.Range(0, 2);
		switch (direction) {
		  case 0:
			if (_CheckingLeft()) {
				_isTurning = true;
				_isTurningLeft = true;
				// The target is 3 Z units over, which is about one lane (~1.2).
				finishTurnPosition = transform.position.z + 3;
			}
			break;
		  case 1:
			if (_CheckingRight()) {
				_isTurning = true;
				_isTurningRight = true;
				finishTurnPosition = transform.position.z - 3;
			}
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// Метод поворота налево.
	/// </summary>
	private void _TurnLeft () {
		if (!_isTurningLeft || direction > 1) {
			return;
		}
		var smoothTime = 2.0f;
		var finalPositionZ = Mathf.SmoothDamp(
		                                      transform.position.z, 
		                                      finishTurnPosition, 
		                                      ref zVelocity, 
		                                      smoothTime);
		transform.position = new Vector3 (transform.position.x, transform.position.y, finalPositionZ);
		// SmoothDamp may stop a hair short of the target, so the turn ends within 0.01 of it.
		if (Mathf.Abs(transform.position.z - finishTurnPosition) < 0.01f) {
			_isTurning = false;
		}
	}
	
	/// <summary>
	/// Метод поворота направо.
	/// </summary>
	private void _TurnRight () {
		if (!_isTurningRight || direction > 1) {
			return;
		}
		var smoothTime = 2.0f;
		var finalPositionZ = Mathf.SmoothDamp(
		                                      transform.position.z, 
		                                      finishTurnPosition, 
		                                      ref zVelocity, 
		                                      smoothTime);
		transform.position = new Vector3 (transform.position.x, transform.position.y, finalPositionZ);
		if (Mathf.Abs(transform.position.z - finishTurnPosition) < 0.01f) {
			_isTurning = false;
		}
	}

	private void _TurnLiting () {
		if (!_isTurning) {
			turnerLeft.SetActive(false);
			turnerRight.SetActive(false);
			return;
		}
		if (_isTurningLeft) {
			if (turnerLeft.activeSelf) {
				turnerLeft.SetActive(false);
			} else {
				turnerLeft.SetActive(true);
			}
		} else {
			if (turnerRight.activeSelf) {
				turnerRight.SetActive(false);
			} else {
				turnerRight.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Проверяет возможен ли поворот налево.
	/// </summary>
	/// <returns><c>true</c> если возможно, <c>false</c> если невозможно.</returns>
	private bool _CheckingLeft () {
		// The lane change is allowed only when all three side rays, back, centre and forward, miss
		// every collider for 4 units.
		if (_Check(checkerBackLeft.transform.position, CheckerDirections.Left)) {
			return false;
		} else if (_Check(checkerCenterLeft.transform.position, CheckerDirections.Left)) {
			return false;
		} else if (_Check(checkerForwardLeft.transform.position, CheckerDirections.Left)) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Проверяет возможен ли поворот направо.
	/// </summary>
	/// <returns><c>true</c> если и сможет, <c>false</c> если невозможно</returns>
	private bool _CheckingRight () {
		if (_Check(checkerBackRight.transform.position, CheckerDirections.Right)) {
			return false;
		} else if (_Check(checkerCenterRight.transform.position, CheckerDirections.Right)) {
			return false;
		} else if (_Check(checkerForwardRight.transform.position, CheckerDirections.Right)) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Метод проверяющий объект в заявленном направлении.
	/// </summary>
	/// <returns><c>true</c>, если в направлении проверки есть объект.</returns>
	private bool _Check(Vector3 position, CheckerDirections direction) {
		switch (direction) {
		  case CheckerDirections.Left:
			// Left is +Z and right is −Z in world space, whatever way the car faces.
			return Physics.Raycast(position, Vector3.forward, 4);
		  case CheckerDirections.Right:
			return Physics.Raycast(position, Vector3.back, 4);
		  default:
			return false;
		}
	}
	#endregion
}
