/*
 * Drives the menu scene through Host as typed input would and checks the text Host.Screen prints,
 * along with saved PlayerPrefs and the scene index. Each test seeds PlayerPrefs, calls Host.Open
 * to queue the menu load, then runs actions through Do, which returns the screen after the last
 * one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static, so the tests run one at a time and each starts from a clean state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTest {
	/// <summary>
	/// xUnit creates a fresh instance for each test, so this reset runs before every one; a test's
	/// own prefs and ad result are set after it.
	/// </summary>
	public GameTest () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Advertisement.result = null;
		Application.hasQuit = false;
	}

	/// <summary>
	/// Runs the actions in order, each with its own frames, and returns only the screen after the
	/// last.
	/// </summary>
	protected static string Do (params string[] actions) {
		foreach (string action in actions) {
			Host.Do (action);
		}
		return Host.Screen ();
	}
}

public class MenuTests : GameTest {
	[Fact]
	public void OpeningShowsSavedCoinsAndControlMode () {
		PlayerPrefs.SetInt ("Coins", 750);
		PlayerPrefs.SetString ("controls", "joystick");
		Host.Open ();
		string screen = Do ("Settings");
		Assert.Contains ("Coins: \"750\"", screen);
		Assert.Contains ("Tilt: off", screen);
		Assert.Contains ("Joystick: on", screen);
	}

	[Fact]
	public void PlayShowsJetPagesAndNextPrevMoveBetweenModels () {
		Host.Open ();
		string screen = Do ("Play");
		Assert.Contains ("JetModel0", screen);
		screen = Do ("Next");
		Assert.DoesNotContain ("JetModel0", screen);
		Assert.Contains ("JetModel1", screen);
		Assert.Contains ("Price: \"2000\"", screen);
		Assert.Contains ("JetModel0", Do ("Prev"));
	}

	[Fact]
	public void BuyTakesThePriceOrShowsInsufficientBalanceThatFades () {
		PlayerPrefs.SetInt ("Coins", 2500);
		Host.Open ();
		string screen = Do ("Play", "Next", "Buy");
		// 2500 coins less page 1's price of 2000 leave 500, below page 2's price of 4000.
		Assert.Contains ("Coins: \"500\"", screen);
		Assert.Equal ("Unlocked", PlayerPrefs.GetString ("1"));
		Assert.Contains ("Select: [button]", screen);
		Assert.Contains ("PurchaseSuccessful", screen);
		screen = Do ("Next", "Buy");
		Assert.Contains ("InsufficientBalance", screen);
		Assert.Contains ("Coins: \"500\"", screen);
		// Two seconds is 100 frames.
		Host.Wait (2);
		Assert.DoesNotContain ("InsufficientBalance", Host.Screen ());
		Assert.Equal ("locked", PlayerPrefs.GetString ("2", "locked"));

		// Opening again keeps the in-memory PlayerPrefs, so page 1 stays bought.
		Host.Open ();
		screen = Do ("Play", "Next");
		Assert.DoesNotContain ("Buy", screen);
		Assert.Contains ("Select: [button]", screen);
	}

	[Fact]
	public void SelectSavesThePageAndLocksLevelsAboveProgress () {
		PlayerPrefs.SetString ("2", "Unlocked");
		PlayerPrefs.SetInt ("JetsLevelCompleted", 2);
		Host.Open ();
		Assert.Contains ("Select: [disabled]", Do ("Play", "Next"));
		string screen = Do ("Next", "Select");
		Assert.Equal (2, PlayerPrefs.GetInt ("PlayerSelected"));
		Assert.Contains ("Level3: [button]", screen);
		Assert.Contains ("Level4: [disabled]", screen);
		// With 2 levels completed, Level1 to Level3 are open and the other seven still show a Lock
		// line.
		Assert.Equal (7, screen.Split ('\n').Count (line => line.Contains ("Lock")));
		Assert.False (Host.Click ("Level4"));
	}

	[Fact]
	public void LevelButtonSavesStartLevelAndLoadsTheMission () {
		Host.Open ();
		Do ("Play", "Select", "Level1");
		Assert.Equal (0, PlayerPrefs.GetInt ("StartLevel", -1));
		Host.Wait (1);
		string screen = Host.Screen ();
		Assert.Contains ("Fill: 64% filled", screen);
		Assert.Contains ("Percent: \"64%\"", screen);
		// Thirty one-frame waits sample the loading text; it must pass through all three of its
		// strings.
		var texts = Enumerable.Range (0, 30).Select (i => Do ("wait 0.02")).Select (s => s.Split ('\n').First (l => l.Contains ("LoadingText"))).Distinct ();
		Assert.Equal (3, texts.Count ());
		Host.Wait (1.5f);
		Assert.Equal (2, SceneManager.sceneIndex);
	}

	[Fact]
	public void MusicAndControlModeSettings () {
		Host.Open ();
		string screen = Do ("Settings", "MusicButton");
		Assert.Contains ("Music: muted", screen);
		Assert.Contains ("MusicButton: MusicOff", screen);
		screen = Do ("MusicButton");
		Assert.DoesNotContain ("muted", screen);
		Assert.Contains ("MusicButton: MusicOn", screen);

		Assert.DoesNotContain ("SelectController", Do ("Joystick"));
		Assert.Equal ("joystick", PlayerPrefs.GetString ("controls"));
		Assert.Contains ("SelectController", Do ("Tilt"));
		Assert.Equal ("joystick", PlayerPrefs.GetString ("controls"));
	}

	[Fact]
	public void PanelsOpenAndCloseAndQuitEndsTheGame () {
		Host.Open ();
		foreach (string panel in new[] { "Settings", "RateUs", "MoreGames", "Bonus" }) {
			string close = panel == "Bonus" ? "CloseBonus" : "Close" + panel;
			Assert.Contains (close, Do (panel));
			Assert.DoesNotContain (close, Do (close));
		}
		Do ("Quit");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void RewardedAdPaysOnlyWhenFinished () {
		Host.Open ();
		Do ("Bonus");
		foreach (ShowResult result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed }) {
			Advertisement.result = result;
			// After DeleteAll the Finished pass must bring coins to 1000, and Skipped and Failed
			// must leave that total unchanged.
			Assert.Contains ("Coins: \"1000\"", Do ("RewardedAd"));
		}
		Advertisement.result = null;
		Assert.Contains ("NotAvailable", Do ("RewardedAd"));
		// wait 1.1 is 55 frames and wait 0.5 adds 25 more.
		Assert.DoesNotContain ("NotAvailable", Do ("wait 1.1"));
		Assert.Contains ("NotAvailable", Do ("wait 0.5"));
	}
}
