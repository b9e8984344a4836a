/*
 * Loads the scene named "MenuScene" whenever backButton is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopButtons : MonoBehaviour 
{
	public void backButton()
	{
		SceneManager.LoadScene ("MenuScene");
	}
}
