/*
 * Pulses this object's scale once each time the static isPulsing flag is raised, which
 * BonuseChecker does. Every axis grows by 2 per second until x is 1 above its start, then shrinks
 * back, and the flag clears once x is back at or below its start.
 */
using UnityEngine;

public class DangerousTextExtender : MonoBehaviour {

	public static bool isPulsing = false;

	private Vector3 startScale;
	private bool isExtending = true;
	

	// ------------------------- EVENTS

	private void Awake() {
		startScale = transform.localScale;
	}

	private void Update() {
		if(!isPulsing) return;
		if(transform.localScale.x - startScale.x < 1f && isExtending) transform.localScale = new Vector3(transform.localScale.x + 2f*Time.deltaTime, transform.localScale.y + 2f*Time.deltaTime, transform.localScale.z + 2f*Time.deltaTime);
		else {
			isExtending = false;
			transform.localScale = new Vector3(transform.localScale.x - 2f*Time.deltaTime, transform.localScale.y - 2f*Time.deltaTime, transform.localScale.z - 2f*Time.deltaTime);
			if(startScale.x - transform.localScale.x >= 0) {
				isExtending = true;
				isPulsing = false;
			}
		}
	}
}
