using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Этот класс отвечает за действие при нажатии кнопок в Unity.
/// </summary>

public class UserActions_Trace : MonoBehaviour
{
    public Slider sensivitySlider;// переменная типа Slider для звука в игре
    public Toggle toggleGameMusic;// переменная типа Toggle для звука в игре
    public Toggle toggleMenuMusic;// переменная типа Toggle для звука в меню
    public AudioUpdater au; // переменная типа AudioUpdater для коммутатора звуков

    // игровые панели, фары, объект с байкером для изменения его ориентации при разгоне
    public GameObject canvasPause, canvasBack, canvasSettings, canvasLose, canvasReloading, canvasCrush, lights;
    public GameObject[] lights2;
    public Image buttonLight;
    private MotoController _motoController;
    private GameObject _biker;
    private Quaternion _startBikerRotation; // начальные данные ориентации байкера
    private float _lightsColorA;// для переменной цвета фар
    private bool _isRightDown, _isLeftDown; // для определения зажат ли акселератор или тормоз

    /// <summary>
    /// При запуске сцены происходит инициализация
    /// </summary>

    void Awake()
    {
        // Runs before the lookups so the reloading panel is hidden even when they fail.
        canvasReloading.SetActive(false);
        sensivitySlider.value = CommonData.sensivity;
        toggleGameMusic.isOn = CommonData.gameMusic == 1;
        toggleMenuMusic.isOn = CommonData.menuMusic == 1;
        try
        {
            // FindWithTag returns null when no object has the tag, so this or a later line throws
            // and the remaining fields keep their defaults.
            _motoController = GameObject.FindWithTag("Motocycle").GetComponent<MotoController>();
            _biker = GameObject.FindWithTag("Biker");
            _startBikerRotation = _biker.transform.rotation;
            _isRightDown = false;
            _isLeftDown = false;
            // The button's starting alpha is the value Action_Light restores when toggling away
            // from full opacity.
            _lightsColorA = buttonLight.color.a;
        }
        catch(Exception)
        {
            return;
        }
    }

    // update вызывается каждый кад
    void Update()
    {
        // выход из игры
        if(Input.GetKeyDown(KeyCode.Escape))
            _Exit();

        // действия с байрком: ускорение и тормоз
        if(Input.GetKeyDown(KeyCode.UpArrow)) Action_Accelerate();
        if(Input.GetKeyUp(KeyCode.UpArrow)) Action_ResetAccelerate();
        if(Input.GetKeyDown(KeyCode.DownArrow)) Action_Braking();
        if(Input.GetKeyUp(KeyCode.DownArrow)) Action_ResetBraking();
        // _Acceleration throws while _motoController or _biker is null; the catch turns that frame
        // into a no-op.
        try
        {
            _Acceleration();
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действие при нажатии на кнопку фар
    /// </summary>

    public void Action_Light()
    {
        switch(CommonData.selectedTrace)
        {
            // Only these selectedTrace values toggle every object in lights2; all others toggle
            // the single lights object.
            case 3: case 7: case 11: case 15: case 19:
                foreach(var light in lights2)
                    light.SetActive(!light.activeSelf);
                break;
            default:
                lights.SetActive(!lights.activeSelf);
                break;
        }
        // Exact comparison holds because only 1 and the stored alpha are written here. If the
        // stored alpha is itself 1, both branches write 1 and the button never changes.
        if(buttonLight.color.a == 1f)
            buttonLight.color = new Color(buttonLight.color.r, buttonLight.color.g, buttonLight.color.b, _lightsColorA);
        else
            buttonLight.color = new Color(buttonLight.color.r, buttonLight.color.g, buttonLight.color.b, 1f);
    }

    /// <summary>
    /// Действие при на домашок
    /// </summary>

    public void Action_Home()
    {
        canvasReloading.SetActive(true);
        // Time.timeScale is global and stays at 0 after pausing, so it is reset before the new
        // scene loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// Действие при нажатии на кнопку настроек
    /// </summary>

    public void Action_Settings()
    {
        canvasPause.SetActive(false);
        canvasBack.SetActive(false);
        canvasSettings.SetActive(true);
    }

    /// <summary>
    /// Действие при нажатии на кнопку ок
    /// </summary>

    public void Action_SettingOk()
    {
        canvasSettings.SetActive(false);
        CommonData.sensivity = sensivitySlider.value;
        DataBaseHelper.Save_sensivity();
        CommonData.gameMusic = toggleGameMusic.isOn ? 1 : 0;
        DataBaseHelper.Save_gameMusic();
        CommonData.menuMusic = toggleMenuMusic.isOn ? 1 : 0;
        DataBaseHelper.Save_menuMusic();
        au.SwitchMusic();
        // Returning to the pause panel keeps timeScale at 0 and the sound off.
        Action_Pause();
    }

    /// <summary>
    /// Переключает во время игры все на паузу
    /// </summary>

    public void Action_Pause()
    {
        // No pause while the crash panel is shown.
        if(canvasCrush.activeSelf) return;
        try
        {
            // At timeScale 0, Time.deltaTime is 0, so wheel spin and rider tilt freeze while
            // Update keeps reading keys.
            Time.timeScale = 0f;
            _motoController.API_SwitchOffSound();
            canvasPause.SetActive(true);
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Продолжает игру
    /// </summary>

    public void Action_Resume()
    {
        try
        {
            // Resume hides all three panels, whichever one was open.
            Time.timeScale = 1;
            _motoController.API_SwitchOnSound();
            canvasPause.SetActive(false);
            canvasBack.SetActive(false);
            canvasSettings.SetActive(false);
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действия при рестарте игры
    /// </summary>

    public void Action_Restart()
    {
        try
        {
            canvasReloading.SetActive(true);
            Time.timeScale = 1;
            SceneManager.LoadScene("Trace");
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действия при нажатии на кнопку ускорения
    /// </summary>

    public void Action_Accelerate()
    {
        try
        {
            _isRightDown = true;
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действия при отпускании кнопку ускорения
    /// </summary>

    public void Action_ResetAccelerate()
    {
        try
        {
            _isRightDown = false;
            _motoController.isReared = false;
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действия при нажатии на кнопку торможения
    /// </summary>

    public void Action_Braking()
    {
        try
        {
            _isLeftDown = true;
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Действия при отпускании кнопку торможения
    /// </summary>

    public void Action_ResetBraking()
    {
        try
        {
            _isLeftDown = false;
        }
        catch(Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Это неявная функция (приватная) для управления байкером
    /// </summary>

    void _Acceleration()
    {
        // если одновременно нажаты 2 сигнала управления байкером,
        // то действие не происходит
        if(_isLeftDown && _isRightDown) return;

        // разгон
        if(_isRightDown)
        {
            _motoController.Accelerate(true);
            // The check uses the starting rotation, not the current one. Euler x lies in 0..360,
            // so 359.8 equals -0.2 degrees, and a rider starting at or above it never tilts.
            if(_startBikerRotation.eulerAngles.x < 359.8f)
            {
                var destRotation = Quaternion.Euler(359.8f, // х
                    _biker.transform.localRotation.eulerAngles.y, // у
                    _biker.transform.localRotation.eulerAngles.z); // z
                const float speedSlerp = 7.5f;
                // Slerp fraction per frame: at 60 fps, 7.5 * 0.0167 ≈ 0.125, closing an eighth of
                // the remaining angle. Slerp clamps it to 1 below about 7.5 fps.
                var angleSlerp = speedSlerp * Time.deltaTime;
                _biker.transform.localRotation = Quaternion.Slerp(_biker.transform.localRotation, destRotation, angleSlerp);
            }

            // Accelerating skips the return to the starting tilt and the Decrease call below.
            return;
        }

        // торможение
        if(_isLeftDown)
        {
            // Braking falls through, so the restore block below may pull the tilt back within the
            // same frame.
            _motoController.Accelerate(false);
            if(_startBikerRotation.eulerAngles.x < 359.8f)
            {
                var destRotation = Quaternion.Euler(359.8f, // х
                    _biker.transform.localRotation.eulerAngles.y, // у
                    _biker.transform.localRotation.eulerAngles.z); // z
                const float speedSlerp = 7.5f;
                var angleSlerp = speedSlerp * Time.deltaTime;
                _biker.transform.localRotation = Quaternion.Slerp(_biker.transform.localRotation, destRotation, angleSlerp);
            }
        }

        // изменение ориентации байкера
        if(_startBikerRotation.eulerAngles.x < _biker.transform.localRotation.eulerAngles.x)
        {
            var destRotation = Quaternion.Euler(_startBikerRotation.eulerAngles.x, // х
                _biker.transform.localRotation.eulerAngles.y,    // у
                _biker.transform.localRotation.eulerAngles.z); // z
            const float speedSlerp = 7.5f;
            var angleSlerp = speedSlerp * Time.deltaTime;
            _biker.transform.localRotation = Quaternion.Slerp(_biker.transform.localRotation, destRotation, angleSlerp);
        }

        // замедляет мотоцикл или останавливает его
        _motoController.Decrease();
    }

    /// <summary>
    /// Показ панели выхода при закрытии программы
    /// </summary>

    private void _Exit()
    {
        // Escape does nothing while the pause or lose panel is open.
        if(canvasPause.activeSelf || canvasLose.activeSelf) return;
        Time.timeScale = 0f;
        _motoController.API_SwitchOffSound();
        canvasBack.SetActive(true);
    }
}
