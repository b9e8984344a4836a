/*
 * Shows one character-select button, black until ChangeSprite marks it unlocked, and forwards
 * presses to GamePlayController with a click sound; character 10 hides outside December.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterButtonUIScript : MonoBehaviour 
{
	//character number in the gameplaycontroller
	public int char_no;
	//button component
	public Button button;

	public Sprite sprite;
	public AudioClip buttonS;

	private Image char_image;

	void Awake()
	{
		string month = System.DateTime.Now.Month.ToString();
		if(month != "12")
		{
			if(char_no == 10)
			{
				this.gameObject.SetActive(false);
			}
		}
		// The second child's Image is cached here; ChangeSprite needs Awake to have run first.
		char_image = transform.GetChild(1).GetComponent<Image>();
		char_image.sprite = sprite;
		char_image.color = Color.black;
	}

	public void ButtonPress()
	{
		SoundManager.instance.PlaySingle(buttonS);
		GamePlayController.instance.SwitchChar(char_no, button, sprite);
	}

	public void ChangeSprite(bool unlocked)
	{
		char_image.sprite = sprite;
		if(unlocked)
		{
			char_image.color = Color.white;
		}
		else
		{
			char_image.color = Color.black;
		}
	}
}
