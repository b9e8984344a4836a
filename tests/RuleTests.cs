/*
 * Checks the rules under the jobs, one fact at a time: the encrypted prefs and their DES helper,
 * the purchase threshold, the December-only character, score multipliers and saving, the object
 * pool, path links, language fallback, cloud sync conflicts and the loading percentages printed to
 * the console. Most tests start the host and then set state directly, such as gems or the best
 * score, to reach one branch.
 */
using System;
using System.IO;
using System.Linq;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync;
using Amazon.CognitoSync.SyncManager;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
	[Fact]
	public void SecurePrefs_ReadBackOnlyWithTheirPassword()
	{
		// The value is written under its password, saved, and read after an engine reset on the
		// same folder, as a new process would read it. A wrong password must not give the value
		// back, and a missing key reads as an empty string.
		SecurePlayerPrefs.SetInt("Gems", 42, "secret");
		PlayerPrefs.Save();
		Engine.Reset();
		Application.persistentDataPath = data;
		Assert.True(SecurePlayerPrefs.HasKey("Gems"));
		Assert.Equal(42, SecurePlayerPrefs.GetInt("Gems", "secret"));
		Assert.NotEqual("42", SecurePlayerPrefs.GetString("Gems", "wrong"));
		Assert.Equal(string.Empty, SecurePlayerPrefs.GetString("Missing", "secret"));

		string plain;
		// TryDecrypt fails with an empty output both on text that is not base64 and on an empty
		// password; Encrypt throws ArgumentNullException for an empty password.
		var des = new DESEncryption();
		Assert.False(des.TryDecrypt("not base64!", "secret", out plain));
		Assert.Equal(string.Empty, plain);
		Assert.False(des.TryDecrypt(des.Encrypt("42", "secret"), "", out plain));
		Assert.Throws<ArgumentNullException>(() => des.Encrypt("42", ""));
	}

	[Fact]
	public void Purchase_OpensFromTheCostAndCloseBuysNothing()
	{
		Program.Start();
		// The panel opens only once gems reach the cost: 49 is refused and 50 opens it. Close then
		// leaves both the model and the gems as they were.
		PickUpManager.instance.gemScore = 49;
		Run("click CharButton2 ButtonPress");
		Assert.False(Find("PurchasePanel").activeSelf);
		PickUpManager.instance.gemScore = 50;
		Run("click CharButton2 ButtonPress");
		Assert.True(Find("PurchasePanel").activeSelf);
		Run("click PurchaseDialog Close");
		Assert.False(Find("PurchasePanel").activeSelf);
		Assert.Equal(GamePlayController.Model.CUBE, GamePlayController.model);
		Assert.Equal(50, PickUpManager.instance.gemScore);
	}

	[Fact]
	public void ChristmasCharacter_OnlyInDecember()
	{
		// Passes in any month. In December the saved Christmas character is kept, with its button
		// and mesh; otherwise the game falls back to the Cube with the normal mesh.
		bool december = DateTime.Now.Month == 12;
		SecurePlayerPrefs.SetString("LastCharacter", "SWEET", "YOUR_PREFS_KEY");
		PlayerPrefs.Save();
		Program.Start();
		Assert.Equal(december, Find("CharButton10").activeSelf);
		Assert.Equal(december ? GamePlayController.Model.SWEET : GamePlayController.Model.CUBE, GamePlayController.model);
		Run("frames 1");
		Assert.Equal(december ? "christmas" : "normal", Runner.GetComponentInChildren<MeshFilter>().mesh.name);
	}

	[Fact]
	public void ScoreUpdate_TimesThreeThenTheCountdownEnds()
	{
		Program.Start();
		Play();
		// Hiding the ×2 pickup and keeping the ×3 one leaves only ×3 on the way to z 36.5. 60
		// frames then add 12 to 18, three times the plain 4 to 6, and after 600 frames the rate is
		// back to 4 to 6.
		Find("ExtraScorePickup").SetActive(false);
		Keep(Find("TimesThreePickup"));
		RunTo(36.5f);
		Assert.True(Find("ScoreX3").activeSelf);
		Assert.False(Find("ScoreX2").activeSelf);
		int before = ScoreManager.score;
		Run("frames 60");
		Assert.InRange(ScoreManager.score - before, 12, 18);
		Run("frames 600");
		Assert.False(Find("ScoreX3").activeSelf);
		before = ScoreManager.score;
		Run("frames 60");
		Assert.InRange(ScoreManager.score - before, 4, 6);
	}

	[Fact]
	public void ScoreManager_SavesOnlyAHigherScore()
	{
		Program.Start();
		// A lower best saved after a higher one leaves 50 both in the secure prefs and in the sync
		// dataset.
		ScoreManager.currentBest = 50;
		ScoreManager.instance.SaveScores();
		ScoreManager.currentBest = 20;
		ScoreManager.instance.SaveScores();
		Assert.Equal(50, SecurePlayerPrefs.GetInt("HighScore", "PREFS_PASSWORD_PLACEHOLDER"));
		Assert.Equal("50", SyncClient.instance.player_info.Get("best_score"));
	}

	[Fact]
	public void ObjectPooler_RunsOutAndGivesNull()
	{
		Program.Start();
		// With two cubes taken from the pool besides the runner, the next request gives null.
		for (int i = 0; i < 2; i++)
			GamePlayController.instance.GetObjectFromPool("Cube").SetActive(true);
		Assert.Null(GamePlayController.instance.GetObjectFromPool("Cube"));
		Assert.Equal(3, GamePlayController.character_list.Count);
	}

	[Fact]
	public void Path_EndsAndTeleportersLinkByKind()
	{
		Program.Start();
		// Platform38 ends the path with no links, and the stargates chain Join to StargateIn to
		// StargateOut to Platform22.
		var end = Find<Platform>("Platform38");
		Assert.Null(end.connected_platform);
		Assert.Null(end.connected_splitter);
		Assert.Equal(Find<Platform>("Platform34"), Find<Platform>("Platform32").connected_platform);
		Assert.Equal(Find<Splitter>("Splitter"), Find<Platform>("Platform1").connected_splitter);
		Assert.Equal("Lane1a", Find<Splitter>("Splitter").connected_platform_2.name);
		var gate_in = Find<Teleportcode>("StargateIn");
		var gate_out = Find<Teleportcode>("StargateOut");
		Assert.Equal(gate_in, Find<Platform>("Join").connected_platform);
		Assert.Equal(gate_out, gate_in.connected_platform);
		Assert.Equal("Platform22", gate_out.connected_platform.name);
	}

	[Fact]
	public void Localisation_MissingLanguageFallsBackToEnglish()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		Program.Start();
		Assert.Equal("Loading", LoadingBarScript.instance.loading_text.text);
	}

	[Fact]
	public void SyncClient_ConflictTakesTheCloudsRecord()
	{
		Program.Start();
		Run("click FBScript FBlogin");
		Run("frames 2");

		// Another device of the same user changes the gems in the cloud.
		var credentials = new CognitoAWSCredentials("YOUR_IDENTITY_POOL_ID", RegionEndpoint.USEast1);
		credentials.AddLogin("graph.facebook.com", AccessToken.CurrentAccessToken.TokenString);
		var other = new CognitoSyncManager(credentials, new AmazonCognitoSyncConfig()).OpenOrCreateDataset("player_info");
		other.Put("gems", "500");
		other.SynchronizeAsync();
		Run("frames 1");

		// The local 7 meets the cloud's 500 on the next login. The conflict is logged, the cloud
		// record wins, and the syncing indicator is hidden afterwards.
		PickUpManager.instance.gemScore = 7;
		Run("pause");
		Run("click FBScript FBlogin");
		Run("frames 2");
		Assert.Contains("OnSyncConflict", log);
		Assert.Equal(500, PickUpManager.instance.gemScore);
		Assert.False(Find("Syncing").activeSelf);
	}

	[Fact]
	public void LoadingPercent_Over88ShowsAHundred()
	{
		// Start prints the loading steps to the console, so Console.Out is swapped for a
		// StringWriter and put back in finally even if Start throws. The next loading line after
		// 60% must be 100%, with no 90% in between.
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			Program.Start();
		}
		finally
		{
			Console.SetOut(console);
		}
		var lines = output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Loading ")).ToList();
		Assert.Contains("Loading 60% ...", lines);
		Assert.DoesNotContain("Loading 90% ...", lines);
		Assert.Equal(lines.IndexOf("Loading 60% ...") + 1, lines.IndexOf("Loading 100% ..."));
	}
}
