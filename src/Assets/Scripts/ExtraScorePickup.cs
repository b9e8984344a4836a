/*
 * A score-multiplier pickup: touching a Character applies x2 or x3 scoring, shows the parent's
 * particles, hides itself and plays a sound.
 */
using UnityEngine;

public class ExtraScorePickup : MonoBehaviour {

	public AudioClip x2S;
	public bool isTimesTwo = true;
	private Transform x2, x3;
	private particlescript particles;

	private void Awake() {
		particles = transform.parent.GetComponentInChildren<particlescript>();
		// Child 0 must be the x2 visual, child 1 the x3 visual.
		x2 = transform.GetChild(0);
		x3 = transform.GetChild(1);
		if (isTimesTwo) {
			x2.gameObject.SetActive (true);
			x3.gameObject.SetActive (false);
		} else {
			x2.gameObject.SetActive (false);
			x3.gameObject.SetActive (true);
		}
	}

	private void Update() {
		// Both labels face the main camera every frame.
		x2.transform.LookAt(Camera.main.transform);
		x3.transform.LookAt(Camera.main.transform);
	}

	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Character") {
			if (isTimesTwo) {
				ScoreUpdate.instance.ScoreTimesTwo ();
			} else {
				ScoreUpdate.instance.ScoreTimesThree ();
			}
			particles.particle.SetActive (true);
			this.gameObject.SetActive (false);
			SoundManager.instance.PlayStatusSingle (x2S);
		}
	}

	private void OnEnable() {
		// Range returns 0–99, so only 0–15 keep it active: 16 in 100.
		if (Random.Range (0, 100) > 15) {
			this.gameObject.SetActive (false);
		}
	}
}
