/*
 * Shows the one icon in selection_icons that matches the model chosen in GamePlayController. It
 * checks every frame but only changes the icons when the choice differs from the last one handled.
 */
using UnityEngine;

public class SelectionImageScript : MonoBehaviour 
{
	[SerializeField]
	public GameObject[] selection_icons;

	private GamePlayController.Model current_selected;
	private GamePlayController.Model previously_selected;

	/// <summary>
	/// Forces the first pass. previously_selected starts at the enum's default value, so without
	/// this flag a first model equal to that default would leave every icon off.
	/// </summary>
	private bool first = true;


	void Awake()
	{
		FalseAll ();
	}

	void Update () 
	{
		current_selected = GamePlayController.model;
		MoveToPosition ();
	}

	void MoveToPosition()
	{
		//Only update if there has been a change
		if (current_selected == previously_selected && !first) 
		{
			return;
		}

		//Resets all
		FalseAll ();


		// The index order is fixed, SPACEHOPPER 0 through SWEET 7, so the array needs at least
		// eight entries. Any model not listed leaves all icons off.
		switch (current_selected) 
		{
		case GamePlayController.Model.SPACEHOPPER:
			selection_icons [0].SetActive (true);
			break;

		case GamePlayController.Model.GHOST:
			selection_icons [1].SetActive (true);
			break;

		case GamePlayController.Model.MUSHROOM:
			selection_icons [2].SetActive (true);
			break;

		case GamePlayController.Model.CUBE:
			selection_icons [3].SetActive (true);
			break;

		case GamePlayController.Model.PEARL:
			selection_icons [4].SetActive (true);
			break;

		case GamePlayController.Model.JELLY:
			selection_icons [5].SetActive (true);
			break;

		case GamePlayController.Model.DUCK:
			selection_icons [6].SetActive (true);
			break;
        case GamePlayController.Model.SWEET:
            selection_icons [7].SetActive (true);
            break;
		}

		previously_selected = current_selected;
		first = false;
	}

	void FalseAll()
	{
		for (int A = 0; A < selection_icons.Length; A++) 
		{
			selection_icons [A].SetActive (false);
		}
		
	}
}
