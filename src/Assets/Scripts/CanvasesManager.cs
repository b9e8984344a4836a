using UnityEngine;

public class CanvasesManager : MonoBehaviour
{
	public static CanvasesManager instance = null;

	public GameObject main_menu;
	public GameObject game_ui;

	public CharacterButtonUIScript[] character_buttons;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	//Shows the HUD once a run is under way: a new one after its score is set to 0, or a continued one
	void Update()
	{
		if (GamePlayController.current_state == GamePlayController.State.GAME && !game_ui.activeSelf)
		{
			main_menu.SetActive(false);
			game_ui.SetActive(true);
		}
	}

	public void OpenMainMenuAfterFirst()
	{
		GamePlayController.current_state = GamePlayController.State.MAIN_MENU_AFTER_FIRST;
		main_menu.SetActive(true);
		game_ui.SetActive(false);
	}

	public void UpdateCharacterButtons(int char_no)
	{
		for (int i = 0; i < character_buttons.Length; i++)
		{
			if (character_buttons[i].char_no == char_no)
			{
				character_buttons[i].ChangeSprite(true);
			}
		}
	}

	//The menu's Play button
	public void Play()
	{
		if (GamePlayController.current_state == GamePlayController.State.MAIN_MENU)
		{
			GamePlayController.current_state = GamePlayController.State.GAMESTARTFIRST;
		}
		else
		{
			GamePlayController.current_state = GamePlayController.State.GAMESTART;
		}
	}
}
