/*
 * Singleton controller for the social login menus. Awake starts SDK setup through FacebookManager
 * and shows either the logged-in or the logged-out dialogs. A successful login marks the manager
 * logged in, requests the profile, passes the token and user id to SyncClient, and refreshes the
 * menus; FacebookManager refreshes them again as the name and picture arrive. Share, invite and
 * challenge buttons forward to FacebookManager. QueryScores rebuilds a list of name and score
 * rows, and SetScore posts a new best.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

public class FBScript : MonoBehaviour {

	public GameObject DialogLoggedIn;
	public GameObject DialogLoggedOut;
	public GameObject DialogUsername;
	public GameObject DialogProfilePic;

	List<object> scoresList;
	public GameObject ScoreEntryPanel;
	public GameObject ScoreScrollList;
	public AudioClip buttonPressS;
	int saved_best;

	public bool logged_in_with_read_permissions;

	public static FBScript instance = null;

	private void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
		}
		FacebookManager.Instance.InitFB ();
		DealWithFBMenus (FB.IsLoggedIn);
	}

	//******************Facebook integration ***********************
	public void FBlogin()
	{
		SoundManager.instance.PlaySingle (buttonPressS);

		FB.LogInWithReadPermissions(new List<string> { "public_profile"}, AuthCallBack);
	}
		
	//Login with Read Permission
	void AuthCallBack(IResult result){
		// Errors and cancellations leave the menus as they were.
		if (result.Error != null || result.Cancelled) {
		} else {
			var perms = AccessToken.CurrentAccessToken.Permissions;

			if (perms.Contains ("public_profile") && FB.IsLoggedIn) {
				FacebookManager.Instance.IsLoggedIn = true; 
				FacebookManager.Instance.GetProfile ();
				SyncClient.instance.FBHasLoggedIn (AccessToken.CurrentAccessToken.TokenString, AccessToken.CurrentAccessToken.UserId);
				DealWithFBMenus (FB.IsLoggedIn);
			} else {
			}
		}
	}

	public void DealWithFBMenus(bool isLoggedIn)
	{
		if (isLoggedIn)
		{
			DialogLoggedIn.SetActive (true);
			DialogLoggedOut.SetActive (false);
			DialogUsername.SetActive (true);
			DialogProfilePic.SetActive (true);
			DialogUsername.GetComponent<Text> ().text = FacebookManager.Instance.ProfileName;
			DialogProfilePic.GetComponent<Image> ().sprite = FacebookManager.Instance.ProfilePic;
		}
		else
		{
			DialogLoggedIn.SetActive (false);
			DialogLoggedOut.SetActive (true);
			DialogUsername.SetActive (false);
			DialogProfilePic.SetActive (false);
		}
	}
     
	public void Share() {
		FacebookManager.Instance.Share ();
	}

	public void Invite()
	{
		FacebookManager.Instance.Invite ();
	}

	//****Challenge Friends**** 
	public void ShareWithUsers ()
	{
		FacebookManager.Instance.ShareWithUsers ();
	}

	//**********Query Scores*******
	public void QueryScores ()
	{
		FB.API ("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, ScoresCallback);
	}

	void ScoresCallback(IResult result)
	{
		if (result.Error != null) {
			Debug.Log (result.Error);
			return;
		}
		scoresList = result.ResultDictionary ["data"] as List<object>;

		// DestroyImmediate lowers `childCount` on each pass, which lets the loop end; a deferred
		// Destroy would not.
		while (ScoreScrollList.transform.childCount > 0) {
			DestroyImmediate (ScoreScrollList.transform.GetChild (0).gameObject);
		}
		foreach (Dictionary<string, object> entry in scoresList) {
			GameObject panel = Instantiate (ScoreEntryPanel);
			panel.transform.SetParent (ScoreScrollList.transform);
			panel.SetActive (true);
			Text[] texts = panel.GetComponentsInChildren<Text> ();
			// The first Text under the panel is taken as the name and the second as the score.
			texts [0].text = ((Dictionary<string, object>)entry ["user"]) ["name"].ToString ();
			texts [1].text = entry ["score"].ToString ();
		}
	}


	public void SetScore ()
	{
		// `saved_best` starts at 0 for each instance, so the first positive best is posted;
		// posting 40 then skips any later 40.
		if (ScoreManager.currentBest > saved_best) {
			saved_best = ScoreManager.currentBest;
			FB.API ("/me/scores?score=" + ScoreManager.currentBest, HttpMethod.POST, delegate(IGraphResult result) {
				Debug.Log ("Score posted: " + result.RawResult);
			});
		}
	}



}
