using UnityEngine;

public class showChar : MonoBehaviour
{
	//One character per GamePlayController.Model, in its order
	public GameObject[] characters;

	public void showChara()
	{
		for (int i = 0; i < characters.Length; i++)
		{
			characters[i].SetActive(i == (int)GamePlayController.model);
		}
	}
}
