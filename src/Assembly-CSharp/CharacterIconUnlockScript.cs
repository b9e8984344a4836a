using UnityEngine;
using UnityEngine.UI;

public class CharacterIconUnlockScript : MonoBehaviour 
{
	public RectTransform[] char_icons;
	public Vector2 icon_offset;

	Vector2 original_pos;

	bool scroll_to_selection;

	public ScrollRect scrollRect;
	public RectTransform contentPanel;

	// Use this for initialization
	void Start () 
	{
		original_pos = transform.parent.GetComponentInParent<ScrollRect>().content.anchoredPosition;

		for(int i = 0; i < this.transform.childCount; i++)
		{
			// Passes the child index, not a button count, so GetChild(index) reaches the same
			// child later.
			if(this.transform.GetChild(i).GetComponent<CharacterButtonUIScript>())
			{
				//sort out character sprites
				SortIcon(this.transform.GetChild(i).GetComponent<CharacterButtonUIScript>().char_no, i);
			}
		}
	}
	
	//if the panel is closed and then reopened, move the UI to the currently selected character
	public void OnEnable()
	{
		scroll_to_selection = true;
	}

	//need to use LateUpdate cause content panel will not move correctly if it is on Update (or regular Start)
	void LateUpdate()
	{
		if(scroll_to_selection)
		{
			ScrollToSelection();
			// Clearing the flag makes the scroll run once per enable.
			scroll_to_selection = false;
		}
	}

	//sort all character sprites depending on whether they are unlocked or not;
	//locked characters start out as being a black profile, once they are unlocked they will show their real profile
	void SortIcon(int character_number, int index)
	{
		// char_no values 4, 5, 7 and any unlisted number all fall back to CUBE.
		switch(character_number)
		{
		case 0: 
			CheckForUnlocked(GamePlayController.Model.CUBE, index);
			break;
		case 1:
			CheckForUnlocked(GamePlayController.Model.SPACEHOPPER, index);
			break;
		case 2:
			CheckForUnlocked(GamePlayController.Model.GHOST, index);
			break;
		case 3:
			CheckForUnlocked(GamePlayController.Model.MUSHROOM, index);
			break;
		case 6:
			CheckForUnlocked(GamePlayController.Model.PEARL, index);
			break;
		case 8:
			CheckForUnlocked(GamePlayController.Model.JELLY, index);
			break;
		case 9:
			CheckForUnlocked(GamePlayController.Model.DUCK, index);
			break;
		case 10:
			CheckForUnlocked(GamePlayController.Model.SWEET, index);
			break;
		default:
			CheckForUnlocked(GamePlayController.Model.CUBE, index);
			break;
		}
	}

	void CheckForUnlocked(GamePlayController.Model model, int index)
	{
		bool unlocked = false;
		// Only the first entry for the model counts; with no entry, ChangeSprite is never called
		// and the icon keeps its sprite.
		for(int i = 0; i < GamePlayController.instance.unlocked_characters.Count; i++)
		{
			if(GamePlayController.instance.unlocked_characters[i].model_type == model)
			{
				unlocked = GamePlayController.instance.unlocked_characters[i].unlocked;
				if(unlocked)
				{
					this.transform.GetChild(index).GetComponent<CharacterButtonUIScript>().ChangeSprite(true);
					Debug.Log(GamePlayController.instance.unlocked_characters);
				}
				else
				{
					this.transform.GetChild(index).GetComponent<CharacterButtonUIScript>().ChangeSprite(false);
				}
				break;
			}
		}
	}

	//get the current selected character, and move the scroll rect UI to the correct position
	void ScrollToSelection()
	{
		GamePlayController.Model model = GamePlayController.model;
		// char_icons must hold at least eight entries in this order; models not listed leave the
		// panel where it is.
		switch(model)
		{
		case GamePlayController.Model.CUBE:
			MoveContents(char_icons[0]);
			break;
		case GamePlayController.Model.SPACEHOPPER:
			MoveContents(char_icons[1]);
			break;
		case GamePlayController.Model.GHOST:
			MoveContents(char_icons[2]);
			break;
		case GamePlayController.Model.MUSHROOM:
			MoveContents(char_icons[3]);
			break;
		case GamePlayController.Model.PEARL:
			MoveContents(char_icons[4]);
			break;
		case GamePlayController.Model.JELLY:
			MoveContents(char_icons[5]);
			break;
		case GamePlayController.Model.DUCK:
			MoveContents(char_icons[6]);
			break;
		case GamePlayController.Model.SWEET:
			MoveContents(char_icons[7]);
			break;
		}
	}

	//used to move content UI panel
	void MoveContents(RectTransform target)
	{
		// Forces a layout rebuild so the world positions read below reflect the current layout.
		Canvas.ForceUpdateCanvases();
		// Shifts the content so the target sits at icon_offset from the scroll rect's origin; with
		// content at local (0,0), target at (300,0) and offset (50,0), the result is (-250,0).
		contentPanel.anchoredPosition =
			(Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position) 
				- (Vector2)scrollRect.transform.InverseTransformPoint(target.position) + icon_offset;
	}
}
