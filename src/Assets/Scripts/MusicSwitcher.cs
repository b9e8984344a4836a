using UnityEngine;

public class MusicSwitcher : MonoBehaviour
{
	public AudioSource source;

	//One track per GamePlayController.Model, in its order
	public AudioClip[] tracks;

	public void SwitchTrack()
	{
		AudioClip track = tracks[(int)GamePlayController.model];
		if (source.clip != track || !source.isPlaying)
		{
			source.clip = track;
			source.Play();
		}
	}
}
