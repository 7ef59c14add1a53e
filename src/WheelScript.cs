using UnityEngine;

/// <summary>
/// Этот класс отвечает за вращение колес мотоцикла
/// </summary>

public class WheelScript : MonoBehaviour
{
/// <summary>
/// Update вызывается каждый кад
/// </summary>
		
    void Update ()
    {
        _Rotation();
    }

/// <summary>
/// Вращение колес мотоцикла
/// </summary>
	
	void _Rotation ()
	{
		// Spins at 2000 degrees per second about local Z; stops while timeScale is 0.
		transform.Rotate (new Vector3 (0, 0, -2000 * Time.deltaTime));
	}
}
