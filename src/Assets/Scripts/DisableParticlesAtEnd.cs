/*
 * Plays a pooled particle effect when enabled and deactivates it, returning it for reuse, once its
 * particles have died or a new game starts; SetColours tints its material.
 */
using UnityEngine;

public class DisableParticlesAtEnd : MonoBehaviour {
	private ParticleSystem particles;

	public void SetColours(Color colour) {
		particles.GetComponent<Renderer> ().material.color = colour;
	}

	private void Awake() {
		particles = GetComponent<ParticleSystem> ();
	}

	private void OnEnable() {
		if(!particles) {
			particles = GetComponent<ParticleSystem> ();
		}
		particles.Play ();
	}
	private void Update() {
		if (!particles.IsAlive () || GamePlayController.current_state == GamePlayController.State.GAMESTART || GamePlayController.current_state == GamePlayController.State.GAMESTARTFIRST) {
			particles.Stop ();
			gameObject.SetActive (false);
		}
	}
}
