/*
 * Plays the game through its main jobs, one fact each. Every test starts the host with
 * Program.Start, then steers it either by Run commands (clicks, keys, touches, drags, frames) or
 * by stepping Engine.Frame directly, and reads back the objects that Find locates in the loaded
 * scenes. GameTest gives every test a reset engine and its own data folder, so any gems, purchases
 * or scores a test relies on come from its own earlier steps. Until and RunTo wait a bounded
 * number of frames and fail the test when the game does not get there.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, each through the host's start, its scenes and its commands.
public class JobTests : GameTest
{
	[Fact]
	public void Start_ShowsLoadingThenMenuScene()
	{
		// No frame is stepped after Start, yet the splash scene must already be gone, MenuScene
		// loaded and LoadingBar no longer found, while LoadingBarScript.instance still holds the
		// last texts it showed.
		Program.Start();
		Assert.Equal("Loading", LoadingBarScript.instance.loading_text.text);
		Assert.Equal("100% ...", LoadingBarScript.instance.loading_percent.text);
		// The Chartboost line is read from the log that GameTest collects, so the interstitial
		// must be cached during start, before any play.
		Assert.Contains("Chartboost: cache interstitial at Home Screen", log);
		Assert.True(Engine.IsSceneLoaded("MenuScene"));
		Assert.False(Engine.IsSceneLoaded("splashscene"));
		Assert.Null(GameObject.Find("LoadingBar"));
	}

	[Fact]
	public void PlayARun_SpawnsOnFirstPlatformAndRunsTheScore()
	{
		Program.Start();
		// Before Play the runner already stands on Platform0 in the main menu state; Play then
		// waits for ScoreManager.start_score, not for a set number of frames.
		Assert.Equal(Find("Platform0").transform.position.z, Runner.transform.position.z);
		Assert.Equal(GamePlayController.State.MAIN_MENU, GamePlayController.current_state);
		Play();
		Assert.Equal(GamePlayController.State.GAME, GamePlayController.current_state);
		Run("frames 60");
		// Precision 1 rounds both values to one decimal, so the height must lie between 0.35 and
		// 0.45; 60 frames of a plain run score 4 to 6, the rate that the ×2 and ×3 ranges
		// elsewhere are set against.
		Assert.Equal(0.4f, Runner.transform.position.y, 1);
		Assert.True(Runner.transform.position.z > 2f);
		Assert.InRange(ScoreManager.score, 4, 6);
	}

	[Fact]
	public void Jump_HoldDucksReleaseJumpsTwiceCapped()
	{
		Program.Start();
		Play();
		// Holding Space for one frame ducks, with the capsule collider taking over from the
		// sphere; releasing it jumps, which two frames later shows as JustJump, an upward speed
		// above 4 and the sphere collider back on.
		var body = Runner.GetComponent<Rigidbody>();
		Engine.PressKey(KeyCode.Space);
		Engine.Frame();
		Assert.True(Runner.GetComponent<CapsuleCollider>().enabled);
		Assert.False(Runner.GetComponent<SphereCollider>().enabled);
		Engine.ReleaseKey(KeyCode.Space);
		Run("frames 2");
		Assert.True(Runner.JustJump);
		Assert.True(body.velocity.y > 4f);
		Assert.True(Runner.GetComponent<SphereCollider>().enabled);
		// A second press in the air gives the double jump, and the upper bound of 9 checks that
		// its speed is capped rather than growing.
		Run("key Space");
		Run("frames 1");
		Assert.True(Runner.JustDoubleJump);
		Assert.InRange(body.velocity.y, 7f, 9f);
	}

	[Fact]
	public void PathPieces_SplitGroupAndTeleport()
	{
		Program.Start();
		Play();
		// Once the splitter makes two runners, after 30 frames one must be left of -0.5 and the
		// other right of 0.5; sorting the xs means the test need not know which runner is which.
		Until(() => GamePlayController.character_list.Count == 2);
		Run("frames 30");
		var xs = GamePlayController.character_list.Select(c => c.transform.position.x).OrderBy(x => x).ToArray();
		Assert.True(xs[0] < -0.5f && xs[1] > 0.5f);
		// They group back into one before z 10.5, and within 120 frames the runner must reach z
		// 19.5 yet stay under 21, which pins where the teleport puts it.
		Until(() => GamePlayController.character_list.Count == 1);
		Assert.True(Runner.transform.position.z < 10.5f);
		Until(() => Runner.transform.position.z >= 19.5f, 120);
		Assert.True(Runner.transform.position.z < 21f);
	}

	[Fact]
	public void Deaths_SpikesKillThenMenuContinueAndPlayAgain()
	{
		Program.Start();
		Play();
		// With no jump pressed the runner dies on the spikes. Precision 0 rounds both values to
		// whole numbers, so the particles must lie between z 23.5 and 24.5, and they take the
		// Cube's particle colour.
		Until(() => GamePlayController.character_list.Count == 0);
		var particles = GameObject.Find("DeathParticleSystem(Clone)");
		Assert.Equal(new Vector3(0, 0.4f, 23.6f).z, particles.transform.position.z, 0);
		Assert.Equal(Find<CharacterMovement>("Cube").particle_colour, particles.GetComponent<Renderer>().material.color);
		// Within 40 frames of the death the game returns to the after-first menu; one frame later
		// MenuScore shows the score the run ended on, and the splitter's second box collider stays
		// off while the menu is up.
		Until(() => GamePlayController.current_state == GamePlayController.State.MAIN_MENU_AFTER_FIRST, 40);
		Assert.True(Find("MainMenu").activeSelf);
		Run("frames 1");
		Assert.Equal(ScoreManager.score.ToString(), Find<Text>("MenuScore").text);
		Assert.False(Find("Splitter").GetComponents<BoxCollider>()[1].enabled);

		// Space in this menu continues rather than restarts: the state turns to GAME at once, the
		// runner is put back at Platform0 plus its offset, the splitter collider is on again and
		// the score keeps climbing from where the run died.
		int died_at = ScoreManager.score;
		Run("key Space");
		Assert.Equal(GamePlayController.State.GAME, GamePlayController.current_state);
		Assert.Equal(Find("Platform0").transform.position + Runner.offset, Runner.transform.position);
		Assert.True(Find("Splitter").GetComponents<BoxCollider>()[1].enabled);
		Run("frames 60");
		Assert.True(Find("GameUI").activeSelf);
		Assert.False(Find("MainMenu").activeSelf);
		Assert.True(ScoreManager.score > died_at);

		// After a second death, Play instead starts a fresh run from Platform0 with the score
		// counted from the beginning, so 60 frames give 1 to 7.
		Until(() => GamePlayController.character_list.Count == 0);
		Until(() => GamePlayController.current_state == GamePlayController.State.MAIN_MENU_AFTER_FIRST, 40);
		Play();
		Assert.Equal(Find("Platform0").transform.position.z, Runner.transform.position.z, 0);
		Run("frames 60");
		Assert.InRange(ScoreManager.score, 1, 7);
	}

	[Fact]
	public void Score_CountsDoublesAndShowsTheBest()
	{
		Program.Start();
		Play();
		// Keep re-enables the ×2 pickup until it stays on. Reaching score 5 and then running 60
		// more frames at the plain rate gives 5 + 4..6, hence 9 to 11.
		var pickup = Find("ExtraScorePickup");
		Keep(pickup);
		Until(() => ScoreManager.score == 5);
		Run("frames 60");
		Assert.InRange(ScoreManager.score, 9, 11);
		// RunTo jumps the spikes on the way to z 29. The pickup is kept on again before the runner
		// reaches it, and its going inactive within 100 frames, together with ScoreX2 showing,
		// marks it as taken.
		RunTo(29f);
		Keep(pickup);
		int before = ScoreManager.score;
		Until(() => !pickup.activeSelf, 100);
		Assert.True(Find("ScoreX2").activeSelf);
		// Under ×2, 60 frames add 9 to 12, about twice the plain 4 to 6; the best follows the live
		// score, and the Score text shows ScoreUpdate's own count.
		Run("frames 60");
		Assert.InRange(ScoreManager.score - before, 9, 12);
		Assert.Equal(ScoreManager.score, ScoreManager.currentBest);
		Assert.Equal(ScoreUpdate.instance.score.ToString(), Find<Text>("Score").text);

		// Each new run rolls the ×2, the ×3 and the speed boost again.
		var pickups = new[] { pickup, Find("TimesThreePickup"), Find("SpeedBoost") };
		// All three start hidden so that only a roll by Init can show them. seen keeps each one
		// once it has shown, and Until calls Init once a frame for up to 500 frames until all
		// three have come up.
		foreach (var p in pickups)
			p.SetActive(false);
		var seen = new bool[pickups.Length];
		var map = Find<MapSegmentController>("MapController");
		Until(() =>
		{
			map.Init();
			for (int i = 0; i < pickups.Length; i++)
				seen[i] |= pickups[i].activeSelf;
			return seen.All(s => s);
		}, 500);
	}

	[Fact]
	public void SpeedBoost_SpeedsUpWithHaloForTenSeconds()
	{
		Program.Start();
		Play();
		// 26.5 lies past 22.2, so RunTo jumps the spikes on the way. Once boosting starts, 6
		// frames must cover 0.7 to 0.8 in z with the halo shown; 600 frames later the boost and
		// the halo are both off.
		RunTo(26.5f);
		Keep(Find("SpeedBoost"));
		Until(() => CharacterMovement.boosting, 60);
		Assert.Contains("BOOST", log);
		float z = Runner.transform.position.z;
		Run("frames 6");
		Assert.InRange(Runner.transform.position.z - z, 0.7f, 0.8f);
		Assert.True(Runner.halo.activeSelf);
		Run("frames 600");
		Assert.False(CharacterMovement.boosting);
		Assert.False(Runner.halo.activeSelf);
	}

	[Fact]
	public void Gems_IslandTapAndPKeyAddThemAndTheyComeBack()
	{
		Program.Start();
		Play();
		var island = Find<floatobj>("FloatingIsland");
		// Toggles the island off and on again until its gem mesh shows, stepping one frame between
		// tries.
		while (!island.gem_mesh.activeSelf)
		{
			island.gameObject.SetActive(false);
			island.gameObject.SetActive(true);
			Engine.Frame();
		}
		// A tap at 400, 240 hits the island: gems reach 5 with the gem sound, the particles and
		// the Fly animation. A second tap adds nothing, so each shown gem pays out once. The P key
		// then lifts gems to 117, that is 112 more.
		Run("touch 400 240");
		Assert.Equal(5, PickUpManager.instance.gemScore);
		Assert.Equal("gem", SoundManager.instance.statusEfxSource.clip.name);
		Assert.True(island.gemParticle.activeSelf);
		Assert.True(island.gem.GetBool("Fly"));
		Run("touch 400 240");
		Assert.Equal(5, PickUpManager.instance.gemScore);
		Run("key P");
		Assert.Equal(117, PickUpManager.instance.gemScore);

		// A gem hidden during one run is shown again once the next run starts.
		var gem = Find<GetPath>("Segment1").Gems[0];
		gem.SetActive(false);
		Until(() => GamePlayController.current_state == GamePlayController.State.MAIN_MENU_AFTER_FIRST);
		Play();
		Assert.True(gem.activeSelf);
	}

	[Fact]
	public void Characters_BuySwitchAndHighlight()
	{
		Program.Start();
		// A black character image marks a locked character. With too few gems, pressing
		// CharButton3 only plays the notenough sound and opens no purchase panel.
		Assert.Equal(Color.black, Find<Image>("CharImage2").color);
		Run("click CharButton3 ButtonPress");
		Assert.Equal("notenough", SoundManager.instance.efxSource.clip.name);
		Assert.False(Find("PurchasePanel").activeSelf);

		// P adds 112 gems, and buying the Ghost at the shown cost of 50 leaves 62. The purchase
		// also selects the Ghost: its image turns white, and the Ghost marker, background and
		// theme replace the Cube's.
		Play();
		Run("key P");
		Run("click CharButton2 ButtonPress");
		Assert.True(Find("PurchasePanel").activeSelf);
		Assert.Equal("50", Find<Text>("PurchaseCost").text);
		Run("click PurchaseDialog Buy");
		Assert.False(Find("PurchasePanel").activeSelf);
		Assert.Equal(62, PickUpManager.instance.gemScore);
		Assert.Equal(GamePlayController.Model.GHOST, GamePlayController.model);
		Assert.Equal(Color.white, Find<Image>("CharImage2").color);
		Assert.True(Find("SelectedGHOST").activeSelf);
		Assert.False(Find("SelectedCUBE").activeSelf);
		Assert.True(Find("GhostBackground").activeSelf);
		Assert.False(Find("CubeBackground").activeSelf);
		Assert.Equal("GhostTheme", Find<AudioSource>("Music").clip.name);

		// Switching back to the Cube and then to the owned Ghost again costs nothing and skips the
		// panel, so gems stay at 62.
		Run("click CharButton0 ButtonPress");
		Assert.True(Find("CubeBackground").activeSelf);
		Assert.Equal("CubeTheme", Find<AudioSource>("Music").clip.name);
		Run("click CharButton2 ButtonPress");
		Assert.Equal(GamePlayController.Model.GHOST, GamePlayController.model);
		Assert.Equal(62, PickUpManager.instance.gemScore);
		Assert.False(Find("PurchasePanel").activeSelf);
		Assert.Equal("normal", Runner.GetComponentInChildren<MeshFilter>().mesh.name);

		// Re-enabling the shop scroll moves its content to x -200, to one decimal, after one
		// frame.
		Find("ShopScroll").SetActive(false);
		Find("ShopScroll").SetActive(true);
		Run("frames 1");
		Assert.Equal(-200f, Find("ShopContent").GetComponent<RectTransform>().anchoredPosition.x, 1);
	}

	[Fact]
	public void SaveAndLoad_PauseSavesWhatTheNextStartRestores()
	{
		// Makes the same purchase and a mute, then sends the pause command. Restart resets the
		// engine on the same data folder, and the best, the gems, the model, the unlock and the
		// mute must all come back, with the runner spawned as a Ghost clone.
		Program.Start();
		Play();
		Run("key P");
		Run("click CharButton2 ButtonPress");
		Run("click PurchaseDialog Buy");
		Run("click SoundManager MuteGame");
		Run("frames 30");
		int best = ScoreManager.currentBest;
		Run("pause");

		Restart();
		Assert.Equal(best, ScoreManager.currentBest);
		Assert.Equal(62, PickUpManager.instance.gemScore);
		Assert.Equal(GamePlayController.Model.GHOST, GamePlayController.model);
		Assert.True(GamePlayController.instance.unlocked_characters.Single(c => c.model_type == GamePlayController.Model.GHOST).unlocked);
		Assert.True(SoundManager.instance.muted);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Ghost(Clone)", Runner.name);
	}

	[Fact]
	public void Sound_EffectsMuteAndMusic()
	{
		Program.Start();
		// The music plays the Cube theme before any play. Each effect goes to its own AudioSource:
		// the jump to playerEfxSource, the split to splitgroupteleEfxSource and the mute button's
		// click to efxSource. MuteGame toggles AudioListener.volume between 0 and 1.
		Assert.Equal("CubeTheme", Find<AudioSource>("Music").clip.name);
		Assert.True(Find<AudioSource>("Music").isPlaying);
		Play();
		Run("key Space");
		Run("frames 1");
		Assert.Equal("jump", SoundManager.instance.playerEfxSource.clip.name);
		Until(() => GamePlayController.character_list.Count == 2);
		Assert.Equal("split", SoundManager.instance.splitgroupteleEfxSource.clip.name);
		Run("click SoundManager MuteGame");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("button", SoundManager.instance.efxSource.clip.name);
		Run("click SoundManager MuteGame");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void Localisation_FollowsTheSystemLanguage()
	{
		// The language is set before Program.Start so that start reads it. The language command
		// alone leaves the loading text as it was; only resume relabels it, and the share screen
		// then uses the French label for the best score.
		Application.systemLanguage = SystemLanguage.German;
		Program.Start();
		var text = LoadingBarScript.instance.loading_text;
		Assert.Equal("Laden", text.text);
		Run("language French");
		Assert.Equal("Laden", text.text);
		Run("resume");
		Assert.Equal("Chargement", text.text);
		ScoreManager.currentBest = 40;
		Run("click ScreenShot ShareScreenshotWithText hi");
		Assert.Equal("Meilleur: 40", Find<Text>("ShareBest").text);
	}

	[Fact]
	public void Facebook_LoginMenusShareAndScores()
	{
		Program.Start();
		Assert.True(Find("DialogLoggedOut").activeSelf);
		Assert.False(Find("DialogLoggedIn").activeSelf);
		// With a null user id, login must fail quietly: no logged line starts with Exception, and
		// the logged-out dialog stays up.
		FB.StandInUserId = null;
		Run("click FBScript FBlogin");
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		Assert.True(Find("DialogLoggedOut").activeSelf);
		// With an id, login fills the logged-in dialog with the name Player1001 and a picture 128
		// pixels wide, and the Facebook dialog is gone within 2 frames.
		FB.StandInUserId = "1001";
		Run("click Tutorial OpenTutorial");
		Run("click FBScript FBlogin");
		Assert.True(FB.IsLoggedIn);
		Assert.True(Find("DialogLoggedIn").activeSelf);
		Assert.False(Find("DialogLoggedOut").activeSelf);
		Assert.Equal("Player1001", Find<Text>("DialogUsername").text);
		Assert.Equal(128, Find<Image>("DialogProfilePic").sprite.texture.width);
		Run("frames 2");
		Assert.False(Find("FacebookDialog").activeSelf);

		// Share, Invite and ShareWithUsers must each log their success line.
		Run("click FBScript Share");
		Run("click FBScript Invite");
		Run("click FBScript ShareWithUsers");
		Assert.Contains("Success on share", log);
		Assert.Contains("Success on Invite", log);
		Assert.Contains("Success on User Challenge", log);

		// Opening the score list gives one row, for the logged-in player, showing the best that
		// was set just before.
		ScoreManager.currentBest = 33;
		Run("click FacebookScores SetActive true");
		var list = Find("ScoreScrollList").transform;
		Assert.Equal(1, list.childCount);
		var texts = list.GetChild(0).GetComponentsInChildren<Text>();
		Assert.Equal("Player1001", texts[0].text);
		Assert.Equal("33", texts[1].text);
	}

	[Fact]
	public void CloudSave_LoginSyncsAndBringsBackTheData()
	{
		// After the Ghost is bought (62 gems left), pause and then login sync the data, as the
		// Change gems line shows; the default id gives 1001.
		Program.Start();
		Play();
		Run("key P");
		Run("click CharButton2 ButtonPress");
		Run("click PurchaseDialog Buy");
		Run("pause");
		Run("click FBScript FBlogin");
		Run("frames 2");
		Assert.Contains("Change gems: 62", log);
		Assert.Equal("1001", SyncClient.instance.player_info.Get("FacebookId"));

		// A different user starts with an empty dataset: gems is null and FacebookId is 2002.
		FB.StandInUserId = "2002";
		Run("click FBScript FBlogin");
		Run("frames 2");
		Assert.Contains("New User Detected", log);
		Assert.Null(SyncClient.instance.player_info.Get("gems"));
		Assert.Equal("2002", SyncClient.instance.player_info.Get("FacebookId"));

		// This device forgets the gems and the Ghost; the first user's cloud data brings them back.
		var ghost = GamePlayController.instance.unlocked_characters.Single(c => c.model_type == GamePlayController.Model.GHOST);
		// The image is blackened as well, so its turning white after the login shows that the
		// unlock was applied to the shop again.
		ghost.unlocked = false;
		Find<Image>("CharImage2").color = Color.black;
		PickUpManager.instance.gemScore = 0;
		FB.StandInUserId = "1001";
		Run("click FBScript FBlogin");
		Run("frames 2");
		Assert.Equal(62, PickUpManager.instance.gemScore);
		Assert.True(ghost.unlocked);
		Assert.Equal(Color.white, Find<Image>("CharImage2").color);
	}

	[Fact]
	public void Leaderboards_SignInThenReportTheBest()
	{
		Program.Start();
		// The first click's sign-in fails because StandInSignInFails is set. After the second
		// click nothing is listed at once, since PlayGamesPlatform.Authenticate answers through
		// Engine.later; within 15 frames the best of 40 is reported and listed.
		ScoreManager.currentBest = 40;
		PlayGamesPlatform.StandInSignInFails = true;
		Run("click Leaderboards Leaderboards");
		Run("frames 700");
		PlayGamesPlatform.StandInSignInFails = false;
		Run("click Leaderboards Leaderboards");
		Assert.DoesNotContain(log, l => l.StartsWith("Play Games: leaderboard"));
		Run("frames 15");
		Assert.Contains("Play Games: leaderboard YOUR_LEADERBOARD_ID best 40", log);
	}

	[Fact]
	public void Screenshots_ShareCapturesAndRestoresTheUI()
	{
		Program.Start();
		// The share writes screenshot.png into the persistent data folder, which GameTest points
		// at its own temp folder, and logs the Android intent calls with the given text.
		ScoreManager.score = 12;
		ScoreManager.currentBest = 40;
		Run("click ScreenShot ShareScreenshotWithText Beat me");
		Assert.True(File.Exists(Path.Combine(data, "screenshot.png")));
		Assert.Contains(log, l => l.Contains("android.content.Intent.putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse)"));
		Assert.Contains(log, l => l.Contains("putExtra(android.content.Intent.EXTRA_TEXT, Beat me)"));
		Assert.Contains(log, l => l.Contains("startActivity"));
		// The share card takes the score and the best and shows the current Cube model; ShareScore
		// gets its text but is left inactive.
		Assert.Equal("Score: 12", Find<Text>("ShareScore").text);
		Assert.Equal("Best: 40", Find<Text>("ShareBest").text);
		Assert.True(Find("ShareCube").activeSelf);
		Assert.False(Find("ShareGhost").activeSelf);
		Assert.False(Find("ShareScore").activeSelf);
		Assert.True(Find("ShareHide").activeSelf);
		Assert.True(Find<Image>("ShareButton").enabled);

		// Each Space press saves one more file, numbered from 0.
		Run("key Space");
		Run("key Space");
		Assert.True(File.Exists(Path.Combine(data, "ScreenShotHorizon0.png")));
		Assert.True(File.Exists(Path.Combine(data, "ScreenShotHorizon1.png")));
	}

	[Fact]
	public void Tutorial_OpensClosesDialogAndSnapsCards()
	{
		Program.Start();
		// Opening the tutorial hides the play button, and CloseFacebookDialog hides the Facebook
		// dialog.
		Run("click Tutorial OpenTutorial");
		Assert.True(Find("TutorialPanel").activeSelf);
		Assert.False(Find("PlayButton").activeSelf);
		Run("click Tutorial CloseFacebookDialog");
		Assert.False(Find("FacebookDialog").activeSelf);

		var cards = Find("Cards").GetComponent<RectTransform>();
		// A drag of 300 to the left snaps the cards one page on, 800 units each time: -800, then
		// -1600, and a drag to the right goes back to -800. 90 frames let each snap settle. The
		// current page's pip is fully opaque and the others are at alpha 0.3.
		Run("drag TutorialPanel -300");
		Run("frames 90");
		Assert.Equal(-800f, cards.anchoredPosition.x, 0);
		Assert.Equal(1f, Find<Image>("Pip1").color.a, 2);
		Assert.Equal(0.3f, Find<Image>("Pip0").color.a, 2);
		Run("drag TutorialPanel -300");
		Run("frames 90");
		Assert.Equal(-1600f, cards.anchoredPosition.x, 0);
		Run("drag TutorialPanel 300");
		Run("frames 90");
		Assert.Equal(-800f, cards.anchoredPosition.x, 0);
		Assert.Equal(1f, Find<Image>("Pip1").color.a, 2);
		Assert.Equal(0.3f, Find<Image>("Pip2").color.a, 2);
	}

	[Fact]
	public void VisualEffects_FollowTheCharacterAndTheRun()
	{
		Program.Start();
		// The segment sits below -0.5 before any frame. After 30 frames, exactly one of the two
		// rocks shows, along with the star animation, the trail's emission, a cube colour from its
		// palette and a stopped glow.
		var segment = Find("Segment1").transform;
		float sparks = Find("Sparks").transform.position.y;
		Assert.True(segment.position.y < -0.5f);
		Run("frames 30");
		Assert.Equal(1, new[] { "RockA", "RockB" }.Count(n => Find(n).activeSelf));
		Assert.Equal("StarAni", Find<Animator>("StarAnim0").state);
		Assert.True(Find<MeshRenderer>("CubeTrail").material.HasProperty("_EmissionColor"));
		Assert.Contains(Find<MeshRenderer>("ColourCube").material.color, Find<cubecolourchange>("ColourCube").colour);
		Assert.Equal(0f, Find<Animator>("Glow").speed);
		var wind = Find<WindZone>("Snow");
		var text = Find("FloatText").transform;
		var text_start = text.localPosition;
		bool rose = false, fell = false;
		float bob = 0;
		// Steps up to 7200 frames until the wind has blown above 0.2 and then turned below -0.05,
		// keeping the furthest the floating text moves from its start. Meanwhile the segment rises
		// to about 0 and the sparks keep their height.
		for (int i = 0; i < 7200 && !fell; i++)
		{
			Engine.Frame();
			rose |= wind.windMain > 0.2f;
			fell |= rose && wind.windMain < -0.05f;
			bob = Math.Max(bob, Vector3.Distance(text_start, text.localPosition));
		}
		Assert.True(fell);
		Assert.InRange(bob, 0.01f, 0.5f);
		Assert.True(segment.position.y > -0.01f);
		Assert.Equal(sparks, Find("Sparks").transform.position.y, 1);
		var sky = Find<ShaderScript>("Sky");
		// Near gives the smallest RGB distance from the fog colour to any colour in a palette, so
		// a value under 0.1 means the fog has come close to that palette.
		float Near(Color[] palette) => palette.Min(c => Vector3.Distance(new Vector3(c.r, c.g, c.b), new Vector3(RenderSettings.fogColor.r, RenderSettings.fogColor.g, RenderSettings.fogColor.b)));
		Until(() => Near(sky.candybotcolours) < 0.1f, 600);
		Until(() => Find<Animator>("Glow").speed == 1f, 600);
		// The billboard's forward must point at the camera.
		Assert.Equal(Quaternion.LookRotation(Find("Main Camera").transform.position - Find("Billboard").transform.position), Find("Billboard").transform.rotation);
		Assert.NotEqual(Quaternion.identity, Find("SelectionSpin").transform.rotation);

		// Platforms and obstacles are opaque while in use. After the Ghost is bought and the run
		// ends, the obstacle fades below alpha 0.1 within 20 frames and the death particles are
		// gone 60 frames later; Unity objects convert to bool, false once destroyed.
		var platform = Find<MeshRenderer>("Platform0").material;
		Play();
		Assert.True(platform.color.a > 0.9f);
		Run("key P");
		Run("click CharButton2 ButtonPress");
		Run("click PurchaseDialog Buy");
		var obstacle = Find<MeshRenderer>("ObstacleMesh").material;
		RunTo(21.5f);
		Assert.True(obstacle.color.a > 0.9f);
		Until(() => GamePlayController.character_list.Count == 0);
		Run("frames 20");
		Assert.True(obstacle.color.a < 0.1f);
		Assert.True(GameObject.Find("DeathParticleSystem(Clone)"));
		Run("frames 60");
		Assert.False(GameObject.Find("DeathParticleSystem(Clone)"));
		// With the Ghost chosen, the fog follows the ghost palette and not the candy one.
		Assert.True(Near(sky.ghostbotcolours) < 0.1f && Near(sky.candybotcolours) > 0.2f);
		// A new sky whose colours and topcolours differ in length must still run a frame without
		// logging an IndexOutOfRange.
		sky.colours = new[] { Color.red };
		sky.topcolours = new Color[100];
		UnityEngine.Object.Instantiate(sky.gameObject);
		Run("frames 1");
		Assert.DoesNotContain(log, l => l.Contains("IndexOutOfRange"));
	}

	[Fact]
	public void LevelTool_ReplacesTheSegmentFromPrefabs()
	{
		Program.Start();
		var path = Find<GetPath>("Segment2");
		var old_start = path.start;
		// ReplaceThePrefab destroys the old platforms, so the old start converts to false. It
		// rebuilds Segment2 with Platform0 at z 34, linked to Platform1 and ending at Platform3,
		// and Gems[0] is found three levels below child 2, Gem2.
		Run("click Segment2 ReplaceThePrefab");
		Assert.False(old_start);
		Assert.Equal("Platform0", path.start.name);
		Assert.Equal(new Vector3(0, 0, 34), path.start.transform.position);
		Assert.Equal("Platform1", path.start.connected_platform.name);
		Assert.Equal("Platform3", path.end.name);
		Assert.Equal(path.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject, path.Gems[0]);
		Assert.Equal(new[] { "Platform0", "Platform1", "Gem2", "Platform3" }, Enumerable.Range(0, 4).Select(i => path.transform.GetChild(i).name));
	}

	[Fact]
	public void OtherButtons_ShopBackReloadsAndCountShows()
	{
		Program.Start();
		Assert.Equal("Count: 0", Find<Text>("Count").text);
		var map = Find("MapController");
		// The back button destroys the old MapController, and a new one takes its place with the
		// count still at 0.
		Run("click ShopBack backButton");
		Assert.False(map);
		Assert.True(Find("MapController"));
		Assert.Equal("Count: 0", Find<Text>("Count").text);
	}
}
