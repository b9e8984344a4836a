/*
 * Counts the run's score during play, adding 1, 2 or 3 points about every 0.2 seconds, and shows
 * it in the Text on the same object. The value starts from ScoreManager.score when enabled and is
 * written back on each tick, with the best score raised to match. ScoreTimesTwo and
 * ScoreTimesThree start a ten-second multiplier and turn on the x2 or x3 object, which Update
 * keeps placed just right of the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUpdate : MonoBehaviour
{
	public int score;

	#region singleton
	public static ScoreUpdate instance = null;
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

		scoreText = GetComponent <Text> ();
	}
	#endregion

	Text scoreText;

	// Use this for initialization
	void OnEnable()
	{
		score = ScoreManager.score;

		x2.SetActive (false);
		x3.SetActive (false);
	}

	private float times;
	private float countdown;
	private bool TimesTwo;
	private bool TimesThree;

	public GameObject x2;
	public GameObject x3;


	void Update()
	{
		times += Time.deltaTime;
		// The multiplier lasts while countdown is above zero. When it runs out, both flags clear,
		// so one ScoreTimesThree gives at most 50 ticks of 3 points, or 150.
		if (countdown > 0) 
		{
			countdown -= Time.deltaTime;

		} 
		else 
		{
			TimesTwo = false;
			TimesThree = false;

			x2.SetActive (false);
			x3.SetActive (false);
			scoreText.color = Color.white;
		}




		//Allocates update if score has started
		if (GamePlayController.current_state == GamePlayController.State.GAME && ScoreManager.start_score)
		{
            //Refreshes and updates score's text
            scoreText.text = score.ToString ();


			if (times >= 0.2) //Refreshes every 0.2 sec
			{

				// TimesTwo is tested first, and ScoreTimesTwo leaves TimesThree unchanged, so
				// doubling wins when both flags are set.
				if (TimesTwo) 
				{
					score += 2;
				}
				else if (TimesThree) 
				{
					score += 3;
				}
				else 
				{
					score += 1;
				}

				times = 0;

				//Updates score if current is lower than high
				if (score > ScoreManager.currentBest)
				{
					ScoreManager.currentBest = score;
				}
				ScoreManager.score = score;

			}

			




		} 
		else 
		{
			// Outside play the display reads 0 and any multiplier is cancelled, but the score
			// field keeps its value until the next OnEnable.
			scoreText.text = 0.ToString ();
			times = 0;

			countdown = 0;
			x2.SetActive (false);
			x3.SetActive (false);
			TimesTwo = false;
			TimesThree = false;
		}

		if (x2.activeSelf) 
		{
			x2.transform.localPosition = new Vector2 (scoreText.preferredWidth, 0);
		}

		if (x3.activeSelf) 
		{
			x3.transform.localPosition = new Vector2 (scoreText.preferredWidth, 0);
		}
	}


	public void ScoreTimesTwo()
	{
		TimesTwo = true;
		countdown = 10;

		x2.SetActive (true);
		x3.SetActive (false);
	}

	public void ScoreTimesThree()
	{
		TimesTwo = false;
		TimesThree = true;
		countdown = 10;

		x2.SetActive (false);
		x3.SetActive (true);
	}
}
