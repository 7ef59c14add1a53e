/*
 * Calls UnityAdsHelper.Initialize from Unity's Start callback, before this object's first frame
 * update.
 */
using UnityEngine;

public class UnityAdsExample : MonoBehaviour 
{
	void Start ()
	{
		UnityAdsHelper.Initialize ();
	}
}
