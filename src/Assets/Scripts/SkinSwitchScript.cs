/*
 * Swaps this object's mesh and main texture to the christmas set when the character becomes SWEET,
 * and to the normal set for any other model. Any asset left unassigned is skipped, so the current
 * mesh or texture stays.
 */
using UnityEngine;

public class SkinSwitchScript : MonoBehaviour
{
	[Header("Christmas Skin")]
	public Mesh christmas_mesh;
	public Texture2D christmas_texture;

	[Header("Normal Skin")]
	public Mesh normal_mesh;
	public Texture2D normal_texture;


	void Awake()
	{
		GamePlayController.OnCharacterChange += SkinChange;
	}
	/// <summary>
	/// Unsubscribes from the static event so it no longer calls SkinChange on a destroyed object.
	/// </summary>
	void OnDestroy()
	{
		GamePlayController.OnCharacterChange -= SkinChange;
	}


	void SkinChange(GamePlayController.Model model)
	{
		if (model == GamePlayController.Model.SWEET) 
		{
			if (christmas_mesh != null) 
			{
				GetComponent<MeshFilter> ().mesh = christmas_mesh;
			}

			if (christmas_texture != null) 
			{
				GetComponent<MeshRenderer> ().material.mainTexture = christmas_texture;
			}
		} 
		else 
		{
			if (normal_mesh != null) 
			{
				GetComponent<MeshFilter> ().mesh = normal_mesh;
			}

			if (normal_texture != null) 
			{
				GetComponent<MeshRenderer> ().material.mainTexture = normal_texture;
			}
		}
	}


}
