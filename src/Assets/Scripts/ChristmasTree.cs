/*
 * On enable, every glow child gets a random size and animation phase.
 */
using UnityEngine;

public class ChristmasTree : MonoBehaviour {

	public Transform glows;

	private void OnEnable() {
		for (int i = 0; i < glows.childCount; i++) {
			float rand = Random.Range (0.4f, 0.6f);
			glows.GetChild(i).localScale = new Vector3(rand, rand, 1f);
			// Random start time desynchronizes the stars.
			glows.GetChild (i).GetChild(0).GetComponent<Animator> ().Play("StarAni", 0, Random.value);
		}
	}
}
