using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

// Handles the connectivity and initiation of Facebook's SDK Connection , as well as storing a few variables that I will need
public class FacebookManager : MonoBehaviour{
	private static FacebookManager _instance;
	/// <summary>
	/// AddComponent runs Awake at once, which sets _instance, so this never returns null after
	/// creation.
	/// </summary>
	public static FacebookManager Instance{
		get{
			if(_instance == null){
				GameObject fb = new GameObject("FBManager");
				fb.AddComponent<FacebookManager>();
			}
			return _instance;
		}
	}
	public bool IsLoggedIn{
		get;
		set;
	}

	public string ProfileName{
		get;
		set;
	}

	public Sprite ProfilePic{
		get;
		set;
	}
	
	public string AppLinkURL {
		get;
		set;
	}
	
	private void Awake(){
		// Survives scene loads so login state and profile data persist.
		DontDestroyOnLoad(this.gameObject);
		_instance = this;
	}
	// Initialises the connection process.
	public void InitFB(){
		if (!FB.IsInitialized) {
			FB.Init (SetInit, OnHideUnity);
		} else {
			// Already initialized
			IsLoggedIn = FB.IsLoggedIn;
		}
	}
	// Initialisation callback 
	void SetInit(){
		if (FB.IsLoggedIn) {
			Debug.Log ("FB is Logged In");
			GetProfile ();
		}
		else
			Debug.Log ("FB is not Logged In");
		
		IsLoggedIn = FB.IsLoggedIn;
	}
	// Unity callback upon a game being hidden 
	void OnHideUnity (bool isGameShown){
		// Pauses game time while the SDK hides the game and resumes it when shown.
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = 1;
		}
	}
	
	// Calls the graph API to retrieve the users profile data - once this is called it will call the appropriate function below
	public void GetProfile() {
		// Two independent requests. Each callback refreshes the menus, so they may update twice in
		// either order.
		FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);
		FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);
	}
	
	// Gets the Users username and assigns it to the local variable - this can be used anywhere
	void DisplayUsername(IResult result){
		if(result.Error == null){
			// Concatenating with "" turns a missing value into an empty string.
			ProfileName = (""+result.ResultDictionary["first_name"]);
			FBScript.instance.DealWithFBMenus(FB.IsLoggedIn);
		}
		else{
			Debug.Log(result.Error);
		}
	}
	// Gets the Users Profile Pic and assigns it to the Sprite local variable to which can be used anywhere 
	void DisplayProfilePic(IGraphResult result){
		if(result.Texture != null){
			// The rect assumes the 128×128 size requested above. The zero pivot is the bottom-left
			// corner.
			ProfilePic = Sprite.Create(result.Texture, new Rect(0,0,128,128), new Vector2());
			FBScript.instance.DealWithFBMenus(FB.IsLoggedIn);
		}
	}
	
	// *** Public methods to be called from anywhere ************* //
	
	// Life Challenge - Shares to a Users wall  
	public void Share() {
		FB.FeedShare(
			string.Empty,
			new System.Uri("https://fb.me/APP_LINK_ID"),
			"Neon Horizon",
			"Play the brand new game from Renralin Media",
			"Check out this game",
			new System.Uri("http://i.imgur.com/59WlMOB.png"),
			"",
			this.ShareCallback
		);
	}

	private void ShareCallback(IResult result)
	{
		// Checked in order: cancel, then error, then a non-empty raw result. An empty result with
		// no error logs nothing.
		if (result.Cancelled)
		{
			Debug.Log("Share Cancelled");
		}
		else if (!string.IsNullOrEmpty (result.Error))
		{
			Debug.Log("Error on share!");
		}
		else if (!string.IsNullOrEmpty (result.RawResult))
		{
			Debug.Log("Success on share");
		}
	}

	// Life Challenge - Opens Facebook's Dialog to allow users to invite friends to their game 
	public void Invite(){
		FB.Mobile.AppInvite(new System.Uri("https://fb.me/APP_LINK_ID"), new System.Uri("http://i.imgur.com/59WlMOB.png"), InviteCallback);
	}

	private void InviteCallback (IResult result)
	{
		if (result.Cancelled)
		{
			Debug.Log("Invite Cancelled");
		}
		else if (!string.IsNullOrEmpty (result.Error))
		{
			Debug.Log("Error on invite!");
		}
		else if (!string.IsNullOrEmpty (result.RawResult))
		{
			Debug.Log("Success on Invite");
		}	
	}
	
	// Life Challenge - sends a request to a friend 
	public void ShareWithUsers(){
		string message = "Play Neon Horizon, bet you cant beat me! Best score: "+ ScoreManager.currentBest.ToString();
		// app_users limits the request dialog to friends who already use the app.
		List<object>  filters = new List<object>{"app_users"};
		FB.AppRequest(message,null, filters,null,null,null,null, ShareWithUsersCallBack);
	}

	void ShareWithUsersCallBack (IAppRequestResult result)
	{
		if (result.Cancelled)
		{
			Debug.Log("User Challenge Cancelled");
		}
		else if (!string.IsNullOrEmpty (result.Error))
		{
			Debug.Log("Error on User Challenge!");
		}
		else if (!string.IsNullOrEmpty (result.RawResult))
		{
			Debug.Log("Success on User Challenge");
		}
	}
}
