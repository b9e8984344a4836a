/*
 * Resets a count to zero on start and shows it as "Count: 0" in a UI text.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public float speed;
	public UnityEngine.UI.Text countText;

	int count;

	private void Start()
	{
		count = 0;

		SetCountText();
	}


	void SetCountText()
	{
		countText.text = "Count: " + count.ToString();
	}
}
