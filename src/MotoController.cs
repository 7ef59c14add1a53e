#region "Usings"
using System;

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// Класс контроллера мотоцикла.
/// </summary>
public class MotoController : MonoBehaviour {
	#region "Constants"
	/// <summary>
	/// Начальная скорость.
	/// </summary>
	private const float START_SPEED = 20.0f;
	/// <summary>
	/// Величина ошибки спидометра.
	/// </summary>
	private const float ERROR_SPEED = 3.0f;
	/// <summary>
	/// Порог высокой скорости.
	/// </summary>
	private const float HIGHT_SPEED = 100.0f;
	/// <summary>
	/// Ошибка спидометра.
	/// </summary>
	private const float ERROR_SPEEDOMETER = 160.0f;
	#endregion

	#region "Fields"
	/// <summary>
	/// Холст проигрыша.
	/// </summary>
	public GameObject canvasLoose;
	/// <summary>
	/// Холст столкновения.
	/// </summary>
	public GameObject canvasCrush;
	/// <summary>
	/// Мотоциклист.
	/// </summary>
	public GameObject men;
	/// <summary>
	/// Модели мотоциклов.
	/// </summary>
	public GameObject[] modelsMotos;

	/// <summary>
	/// Текст скорости.
	/// </summary>
	private Text textSpeed;
	/// <summary>
	/// Текст дистанции.
	/// </summary>
	private Text textDistance;
	/// <summary>
	/// Текст высокой скорости.
	/// </summary>
	private Text textHeight;
	/// <summary>
	/// Текст количества машин.
	/// </summary>
	private Text textCar;

	/// <summary>
	/// Модуль подсчёта очков.
	/// </summary>
	public ScoreSoluter ss;

	/// <summary>
	/// Камера.
	/// </summary>
	private GameObject _camera;
	/// <summary>
	/// Стрелка спидометра.
	/// </summary>
	private GameObject _arrow;

	/// <summary>
	/// Звук мотора.
	/// </summary>
	private AudioSource _motorSound;
	/// <summary>
	/// Звук бьющегося стекла.
	/// </summary>
	public AudioSource _brokenGlass;
	/// <summary>
	/// Звук коллизии.
	/// </summary>
	public AudioSource _collide;
	/// <summary>
	/// Звук знака первый.
	/// </summary>
	public AudioSource _sign1;
	/// <summary>
	/// Звук знака второй.
	/// </summary>
	public AudioSource _sign2;
	/// <summary>
	/// Звук знака третий.
	/// </summary>
	public AudioSource _sign3;

	/// <summary>
	/// Стартовая позиция зоординаты X.
	/// </summary>
	public static float _startPositionX;
	/// <summary>
	/// Максимальная скорость.
	/// </summary>
	private float _maxSpeed;
	/// <summary>
	/// Коэффициент ускорения.
	/// </summary>
	private float _accelerationCoefficient;

	/// <summary>
	/// Запомненное время высокой скорости.
	/// </summary>
	private float _hightSpeedTimeRemembered;
	/// <summary>
	/// Последнее запомненное время.
	/// </summary>
	private float _lastSpeedTime;

	/// <summary>
	/// Флаг о прилегании к обочине.
	/// </summary>
	private bool _isAboutBoard;
	/// <summary>
	/// Флаг столкновения.
	/// </summary>
	private bool _isCrush;
	/// <summary>
	/// Флаг отсутствия звуков.
	/// </summary>
	private bool _isNoSound;
	/// <summary>
	/// Флаг запоминания времени высокой скорости.
	/// </summary>
	private bool _isHightSpeedTimeRemembered;

	/// <summary>
	/// ускорение.
	/// </summary>
	[Range(-1.0f, 1.0f)]
	public float acceleration;
	/// <summary>
	/// Использовать акселерометр.
	/// </summary>
	public bool useAccelerometr;
	/// <summary>
	/// Скорость.
	/// </summary>
	[HideInInspector]
	public float speed;
	/// <summary>
	/// Флаг встаёт ли мотоциклироспец на заднее колесо.
	/// </summary>
	[HideInInspector]
	public bool isReared;
	/// <summary>
	/// Скорость лагов камеры.
	/// </summary>
	private float zVelocity;
	#endregion

	#region "Methods"
	/// <summary>
	/// Every scene lookup and the per-bike tuning run here. Any exception is swallowed, so a
	/// missing tag leaves later fields null and Update then fails silently each frame.
	/// </summary>
	private void Awake () {
		try {
			_Initialization ();
		} catch (Exception) { }
	}

	private void Start () {
		_arrow = GameObject.FindWithTag ("Speedometer Arrow");
	}
	
	private void Update () {
		// The motor sound is restarted every frame it has stopped, even after a crash; after a
		// crash its volume is kept at zero.
		if (CommonData.gameMusic == 1 && !_motorSound.isPlaying) {
			_motorSound.Play();
		}

		try {
			// After a crash all movement, HUD and camera updates stop, leaving the camera to the
			// physics push applied in OnTriggerEnter.
			if (_isCrush) {			
				return;
			}
			
			// Order matters: position advances before the HUD reads it, and the bike's tilt and
			// lane shift are settled before the camera follows them.
			_Move ();
			_UpdateData ();
			_Rotation ();
			_CameraMove ();
			_CameraRotation ();
			_UpdateSound ();
			_Speedometer ();
		} catch (Exception) { }
	}

	private void OnTriggerEnter (Collider other) {
		try {
			if (other.tag.Equals ("Prevent Transport")) {
				
				// Below 80 km/h a hit is only a bump: a random horn plays, speed resets to
				// START_SPEED and the run goes on.
				if (speed < 80) {

					if (!_collide.isPlaying && CommonData.gameMusic == 1) {
						_collide.Play ();
					}
					// Random.Range with int bounds excludes the upper bound, so only 0 to 2 come
					// back and the default branch is never reached.
					switch (UnityEngine.Random.Range(0, 3)) {
					  case 0:
						if (!_sign1.isPlaying && CommonData.gameMusic == 1) {
							_sign1.Play();
						}
						break;
					  case 1:
						if (!_sign2.isPlaying && CommonData.gameMusic == 1) {
							_sign2.Play();
						}
						break;
					  case 2:
						if (!_sign3.isPlaying && CommonData.gameMusic == 1) {
							_sign3.Play();
						}
						break;
					  default:
						if (!_sign1.isPlaying && CommonData.gameMusic == 1) {
							_sign1.Play();
						}
						break;
					}
					
					speed = START_SPEED;
					
					return;
				}		
				
				// A crash at 80 km/h or more ends the run.
				canvasCrush.SetActive(true);
				if (!_brokenGlass.isPlaying && CommonData.gameMusic == 1) {
					_brokenGlass.Play();
				}
				
				men.SetActive (false);
				foreach (var model in modelsMotos) {
					model.SetActive(false);
				}
				
				_isCrush = true;
				_isNoSound = true;
				if (CommonData.gameMusic == 1) {
					_motorSound.volume = 0;
				}
				// The collider is disabled so that further cars cannot trigger a second crash, a
				// second score addition or a second _Loose.
				GetComponent<BoxCollider> ().enabled = false;
				
				var rb = _camera.GetComponent<Rigidbody> ();
				// The camera is freed to physics and pushed on all three axes by twice the speed,
				// for example (200, 200, 200) at 100 km/h.
				rb.isKinematic = false;
				rb.AddForce (new Vector3 (speed * 2, speed * 2, speed * 2));
				
				// Scoring runs once, here, before the two second delay. It adds the run to the
				// saved total.
				ss.Solute();
				
				// The name must match the method exactly, because Invoke resolves it by string.
				Invoke ("_Loose", 2);
			}
		} catch (Exception) { }
	}
	
	/// <summary>
	/// Метод начальной инициализации.
	/// </summary>
	private void _Initialization () {
		StaticData.Init ();
		_camera = GameObject.FindWithTag ("MainCamera");
		_motorSound = GameObject.FindGameObjectWithTag ("Motocycle motor").GetComponent<AudioSource> ();
        // The motor starts quietly. From the first Update on, _UpdateSound derives the volume from
        // speed.
        _motorSound.volume = 0.1f;
        if (CommonData.gameMusic == 1 && !_motorSound.isPlaying) {
			_motorSound.Play();
		}
        textSpeed = GameObject.FindWithTag ("Text Speed").GetComponent<Text> ();
        textDistance = GameObject.FindWithTag ("Text Distance").GetComponent<Text> ();
        textHeight = GameObject.FindWithTag ("Text Hight").GetComponent<Text> ();
        textCar = GameObject.FindWithTag ("Text Cars").GetComponent<Text> ();
        speed = START_SPEED;

		// The static start X is the origin for the distance shown on the HUD. The terrain loops
		// but the bike's X keeps growing, so the distance grows too.
		_startPositionX = transform.position.x;
		_maxSpeed = 120;

		_accelerationCoefficient = 0.2f;
		// A value other than 1 to 4 keeps the defaults set above: 120 km/h and a coefficient of
		// 0.2.
		switch (CommonData.selectedMotorcycle) {
		  case 1:
			_maxSpeed = 140;
			_accelerationCoefficient = 0.25f;
			break;
		  case 2:
			_maxSpeed = 150;
			_accelerationCoefficient = 0.3f;
			break;
		  case 3:
			_maxSpeed = 180;
			_accelerationCoefficient = 0.4f;
			break;
		  case 4:
			_maxSpeed = 210;
			_accelerationCoefficient = 0.6f;
			break;
		}

		_isAboutBoard = false;
		isReared = false;
		_isCrush = false;
		
		_isHightSpeedTimeRemembered = false;
	}

	/// <summary>
	/// Бесконечное движение вперёд.
	/// </summary>
	private void _Move () {
		// World units per second are speed / 3. At 90 km/h the bike moves 30 units per second.
		var infinityStepX = transform.position.x + ((speed / 3) * Time.deltaTime);
		var infinityStepY = transform.position.y;
		var infinityStepZ = transform.position.z;
		transform.position = new Vector3 (infinityStepX, infinityStepY, infinityStepZ);
	}

	/// <summary>
	/// Метод обновления данных о препятствиях.
	/// </summary>
	private void _UpdateData () {
		_UpdateHightSpeedTime ();
		// Displayed distance is X travelled / 400. For example, 2000 units shows as 5.
		StaticData.Distanse = (transform.position.x - _startPositionX) / 400;
		textSpeed.text = (int) speed + " kmh";
		// The "#.#" format prints an empty string for zero, which is why the height line treats
		// zero separately.
		textDistance.text = StaticData.Distanse.ToString ("0.#");
        textHeight.text = (StaticData.BigSpeedDistanse == 0) ? "0.0 s" : (StaticData.BigSpeedDistanse.ToString ("#.#") + " s");
		textCar.text = StaticData.Score.ToString ();
	}

	/// <summary>
	/// Метод обновления данных о высокой скорости.
	/// </summary>
	private void _UpdateHightSpeedTime () {
		// High speed time builds up over separate stretches. _lastSpeedTime holds the finished
		// stretches and the current one is added live.
		if (speed >= HIGHT_SPEED) {
			if (!_isHightSpeedTimeRemembered) {
				_hightSpeedTimeRemembered = Time.time;
				_isHightSpeedTimeRemembered = true;
			}
			StaticData.BigSpeedDistanse = _lastSpeedTime + (Time.time - _hightSpeedTimeRemembered);
		} else {
			if (_isHightSpeedTimeRemembered) {
				_isHightSpeedTimeRemembered = false;
				// The current total is frozen when the stretch ends, so the next stretch starts
				// from it.
				_lastSpeedTime = StaticData.BigSpeedDistanse;
			}
		}
	}

	/// <summary>
	/// Метод обновления звуков.
	/// </summary>
	private void _UpdateSound () {
		if (CommonData.gameMusic != 1)
			return;

		if (_isNoSound) {
			_motorSound.volume = 0;
		} else {
			// At 110 km/h the volume is 1. Below 10 km/h the value turns negative, and AudioSource
			// clamps it to 0.
			_motorSound.volume = (speed - 10) / HIGHT_SPEED;
		}
	}

	/// <summary>
	/// Метод поворота.
	/// </summary>
	private void _Rotation () {
		if (useAccelerometr) {
			// Tilt is clamped to ±0.4, then multiplied by 4 and by the sensitivity. At sensitivity
			// 1 the range is ±1.6.
			acceleration = Input.acceleration.x;
			if (acceleration > 0.4)
				acceleration = 0.4f;
			if (acceleration < -0.4)
				acceleration = -0.4f;
			acceleration *= 4*CommonData.sensivity;
		}
		var rotation = Quaternion.Euler (-acceleration * 10, acceleration * 30, 0);
		var step = 5 * Time.deltaTime;
		transform.localRotation = Quaternion.Slerp (transform.localRotation, rotation, Math.Abs(step));
		
		// The road spans Z from 245.431 to 254.56. Inside it, steering moves the bike freely.
		if (transform.position.z > 245.431f && transform.position.z < 254.56f) {
			_isAboutBoard = false;
			if (acceleration > 0) {
				// The yaw check stops the turn speed from exceeding about 30° of rotation in
				// either direction. Past that limit the bike drifts back slowly instead.
				if (transform.rotation.eulerAngles.y > 0 && transform.rotation.eulerAngles.y < 330) {
					transform.position = new Vector3 (
					                                  transform.position.x,
					                                  transform.position.y,
					                                  transform.position.z - acceleration * 4 * Time.deltaTime);
				} else {
					transform.position = new Vector3 (
					                                  transform.position.x,
					                                  transform.position.y,
					                                  transform.position.z + acceleration * Time.deltaTime);
				}
			} if (acceleration < 0) {
				if (transform.rotation.eulerAngles.y > 30 && transform.rotation.eulerAngles.y < 360) {
					transform.position = new Vector3 (
					                                  transform.position.x,
					                                  transform.position.y,
					                                  transform.position.z - acceleration * 4 * Time.deltaTime);
				} else {
					transform.position = new Vector3 (
					                                  transform.position.x,
					                                  transform.position.y,
					                                  transform.position.z + acceleration * Time.deltaTime);
				}
			}
		} else {
			if (!_collide.isPlaying && CommonData.gameMusic == 1) {
				_collide.Play ();
			}
			_isAboutBoard = true;
			if (speed > START_SPEED) {
				speed -= 0.4f;
			} else {
				speed = START_SPEED;
			}
			// Any Z beyond the upper limit passes the first check, so the else-if is only reached
			// below the lower limit. Each branch lets only the steer that brings the bike back
			// onto the road.
			if (transform.position.z > 245.431f) {
				if (acceleration > 0) {
					if (transform.rotation.eulerAngles.y < 330) {
						transform.position = new Vector3 (
						                                  transform.position.x,
						                                  transform.position.y,
						                                  transform.position.z - acceleration * 4 * Time.deltaTime);
					}
				}
			} else if (transform.position.z < 254.56f) {
				if (acceleration < 0) {
					if (transform.rotation.eulerAngles.y < 360) {
						transform.position = new Vector3 (
						                                  transform.position.x,
						                                  transform.position.y,
						                                  transform.position.z - acceleration * 4 * Time.deltaTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// Метод движения камеры.
	/// </summary>
	private void _CameraMove () {
		var cameraCoefficient = 0.2f;
		// SmoothDamp's smooth time is scaled by deltaTime here, so the camera Z follows the bike
		// almost at once.
		var smoothFactor = cameraCoefficient * Time.deltaTime;
		var newPositionZ = Mathf.SmoothDamp (
		                                     _camera.transform.position.z, 
		                                     transform.position.z, 
		                                     ref zVelocity, 
		                                     smoothFactor);
		// The camera keeps a fixed 0.242 X offset from the bike and keeps its own height.
		_camera.transform.position = new Vector3 (
		                                          transform.position.x - 0.242f,
		                                          _camera.transform.position.y,
		                                          newPositionZ);
	}

	/// <summary>
	/// Метод поворота камеры.
	/// </summary>
	private void _CameraRotation () {
		var rotation = Quaternion.Euler (
		                                 _camera.transform.eulerAngles.x,
		                                 _camera.transform.eulerAngles.y,
		                                 acceleration * 3);
		// The slerp step is proportional to the tilt, so at zero tilt the camera roll does not
		// return toward level.
		var step = acceleration * 2 * Time.deltaTime;
		_camera.transform.rotation = Quaternion.Slerp (_camera.transform.rotation, rotation, Math.Abs(step));
	}

	/// <summary>
	/// Метод встаёт ли мотоциклист на задние колёса.
	/// </summary>
	private void _Reared () {
		var rotation = Quaternion.Euler (
		                                 transform.eulerAngles.x,
		                                 transform.eulerAngles.y,
		                                 5);
		var step = 5 * Time.deltaTime;
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Math.Abs(step));
		
		if (transform.eulerAngles.z >= 2.5) {
			isReared = true;
		}
	}

	/// <summary>
	/// Метод проигрыша.
	/// </summary>
	private void _Loose () {
		// The pause stops gameplay, but the UI still works. Code after this must reset the time
		// scale to 1.
		Time.timeScale = 0;
		canvasCrush.SetActive (false);
		canvasLoose.SetActive (true);
	}

	/// <summary>
	/// Метод импитации поведения спидометра.
	/// </summary>
	private void _Speedometer () {
		// The needle angle is 160 minus speed, so 0 km/h is at 160° and 160 km/h is at 0°.
		_arrow.transform.localRotation = Quaternion.Euler (
		                                                   _arrow.transform.localRotation.eulerAngles.x,
		                                                   _arrow.transform.localRotation.eulerAngles.y,
		                                                   ERROR_SPEEDOMETER - speed);
	}

	/// <summary>
	/// Метод ускорения мотоциклиста.
	/// </summary>
	/// <param name="forward">Если <c>true</c> - разгон, иначе торможение.</param>
	public void Accelerate (bool forward) {
		// No throttle or brake works while the bike is on the shoulder.
		if (_isAboutBoard)
			return;
		if (forward) {
			if (speed < _maxSpeed) {
				// The gain per second is 40 times the coefficient, which is 8 km/h/s on the
				// default bike. Speed may overshoot _maxSpeed by one frame, and the else branch
				// then clamps it.
				speed += _accelerationCoefficient * 40 * Time.deltaTime;
			} else {
				speed = _maxSpeed;
			}
		} else {
			if (speed > START_SPEED) {
				// Braking is twice as strong as accelerating.
				speed -= _accelerationCoefficient * 80 * Time.deltaTime;
			} else {
				speed = START_SPEED;
			}
		}
	}
	
	/// <summary>
	/// Метод замедления мотоциклиста.
	/// </summary>
		public void Decrease () {
			var rotation = Quaternion.Euler (
			                                 transform.eulerAngles.x,
			                                 transform.eulerAngles.y,
			                                 0);
			var step = 1 * Time.deltaTime;
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Math.Abs (step));
			
			if (speed > START_SPEED) {
				// Coasting slows the bike by coefficient × 20 per second, while the roll eases
				// back to level.
				speed -= _accelerationCoefficient * START_SPEED * Time.deltaTime;
			} else {
				speed = START_SPEED;
			}
		}
	
	/// <summary>
	/// API метод отключения звука.
	/// </summary>
	public void API_SwitchOffSound () {
		_isNoSound = true;
	}
	
	/// <summary>
	/// API метод включения звука.
	/// </summary>
	public void API_SwitchOnSound () {
		_isNoSound = false;
	}

	public float API_GetMaxSpeed () {
		return _maxSpeed;
	}
	#endregion
}
