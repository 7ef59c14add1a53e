/*
 * Follows object m with a fixed side offset. When a "Prevent Transport" collider enters while the
 * motorcycle is close to its maximum speed, it counts a bonus, shows the count, and starts the
 * danger pulse and sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonuseChecker : MonoBehaviour {

	public MotoController mc;
	public GameObject m;
	public Text textBonuse;
	public AudioSource _danger;
	
	// ------------------------- EVENTS

	private void Update() {
		
		float z = name == "Bonuse Checker Left" ? -0.7205f : 0.7205f;

		transform.position = new Vector3(m.transform.position.x + 1, transform.position.y, m.transform.position.z + z);
	}

	private void OnTriggerEnter(Collider other) {
		
		if(!other.tag.Equals("Prevent Transport")) return;

		// The bonus needs speed within 20 of the maximum. With a maximum of 100, speed 85 gives a
		// gap of 15 and counts, while speed 75 gives 25 and returns.
		if(mc.API_GetMaxSpeed() - mc.speed > 20f) return;

		if(!DangerousTextExtender.isPulsing) DangerousTextExtender.isPulsing = true;
		if(!_danger.isPlaying && CommonData.gameMusic == 1) _danger.Play();
		StaticData.Bonuses++;
		textBonuse.text = StaticData.Bonuses + "";
	}
}
