using System;
using UnityEngine;

/// <summary>
/// Этот класс отвечает за сохранение и загрузку данных в PlayerPrefs
/// </summary>

public class PlayerPrefsHelper
{
	/// <summary>
	/// Функция сохранения переменной в PlayerPrefs
	/// </summary>
	/// <param name="key">Название переменной в PlayerPrefs</param>
	/// <param name="value">Значение переменной</param>

	public static object Save(string key, object value)
	{
		// Matches the exact runtime type: only boxed int, float and string are stored; anything
		// else throws PlayerPrefsException, and a null value throws at GetType.
		if(value.GetType() == typeof(int))
		{
			PlayerPrefs.SetInt(key, (int)value);
			// Every write is flushed to disk immediately.
			PlayerPrefs.Save();
			// The same boxed value is returned so callers can cast it back.
			return value;
		}
		if(value.GetType() == typeof(float))
		{
			PlayerPrefs.SetFloat(key, (float)value);
			PlayerPrefs.Save();
			return value;
		}
		if(value.GetType() == typeof(string))
		{
			PlayerPrefs.SetString(key, (string)value);
			PlayerPrefs.Save();
			return value;
		}
		throw new PlayerPrefsException("Invalid type \"" + value.GetType());
	}

	/// <summary>
	/// Функция загрузки переменной из PlayerPrefs
	/// </summary>
	/// <param name="key">Название переменной в PlayerPrefs</param>
	/// <param name="type">Тип переменной в PlayerPrefs</param>

	public static object Load(string key, Type type)
	{
		// Stays a boxed int 0 when the key exists but the type is not int, float or string.
		object value = 0;
		// A missing key throws instead of returning a default; DataBaseHelper's Load_ methods rely
		// on this to create defaults.
		if(PlayerPrefs.HasKey(key))
		{
			if(type == typeof(int))
				value = PlayerPrefs.GetInt(key);
			if(type == typeof(float))
				value = PlayerPrefs.GetFloat(key);
			if(type == typeof(string))
				value = PlayerPrefs.GetString(key);
			return value;
		}
		throw new PlayerPrefsException("The Key \"" + key + "\" is not exist");
	}
	
	/// <summary>
	/// Удаляет по Key значение переменной 
	/// </summary>
	/// <param name="key">Название переменной в PlayerPrefs</param>
	/// <returns>True - если переменная успешно удалена, False - не успешно</returns>

	public static bool Remove(string key)
	{
		try
		{
			PlayerPrefs.DeleteKey(key);
			return true;
		}
		catch(PlayerPrefsException e)
		{
			Debug.Log(e.Message);
			return false;
		}
	}

	/// <summary>
	/// Удаляет все значения переменных
	/// </summary>
	/// <returns>True - если переменные успешно удалены, False - не успешно</returns>

	public static bool RemoveAll()
	{
		try
		{
			PlayerPrefs.DeleteAll();
			return true;
		}
		catch(PlayerPrefsException e)
		{
			Debug.Log(e.Message);
			return false;
		}
	}
}
