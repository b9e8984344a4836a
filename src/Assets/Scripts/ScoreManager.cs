/*
 * Holds the game's score state in static fields and loads the player's best score when the first
 * instance wakes. For a logged-in Facebook user, Awake takes the synced "best_score" value if one
 * is present. Otherwise, and for players who are not logged in, the best comes from the local
 * secure "HighScore" key, which is created as 0 when missing. SaveScores writes currentBest back
 * locally and to SyncClient, but only when it beats the stored value.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour 
{
	public static int score; //scene score
	public static int currentBest;


	public static bool start_score;

	//singleton
	public static ScoreManager instance = null;
	/// <summary>
	/// Later duplicates destroy themselves and return before touching currentBest, so only the
	/// first instance loads scores.
	/// </summary>
	void Awake ()
	{
		if (instance == null) 
		{
			instance = this;
		} 
		else if (instance != this) 
		{
			Destroy (gameObject);
			return;
		}




        if(Facebook.Unity.FB.IsLoggedIn)
        {
            if (!string.IsNullOrEmpty(SyncClient.instance.player_info.Get("best_score")))
            {
                // int.Parse throws if the synced value is not an integer string.
                currentBest = int.Parse(SyncClient.instance.player_info.Get("best_score"));
            }
            else if (!SecurePlayerPrefs.HasKey("HighScore"))
            {
                SecurePlayerPrefs.SetInt("HighScore", 0, "PREFS_PASSWORD_PLACEHOLDER");

                currentBest = 0;
            }
            else
            {
                currentBest = SecurePlayerPrefs.GetInt("HighScore", "PREFS_PASSWORD_PLACEHOLDER");
            }
        }
        else
        {
            //Loads players highscore
            if (!SecurePlayerPrefs.HasKey("HighScore"))
            {
                SecurePlayerPrefs.SetInt("HighScore", 0, "PREFS_PASSWORD_PLACEHOLDER");

                currentBest = 0;
            }
            else
            {
                currentBest = SecurePlayerPrefs.GetInt("HighScore", "PREFS_PASSWORD_PLACEHOLDER");
            }
        }


        
	}

	public void SaveScores()
	{
		//Saves scores if player's new score is higher than their high score
		if (currentBest > SecurePlayerPrefs.GetInt ("HighScore", "PREFS_PASSWORD_PLACEHOLDER"))
        {
			SecurePlayerPrefs.SetInt ("HighScore", currentBest, "PREFS_PASSWORD_PLACEHOLDER");
			SyncClient.instance.ChangeBestScore (currentBest);
		}
	}
}
