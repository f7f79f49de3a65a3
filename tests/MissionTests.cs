/*
 * Drives the mission scene through scripted steps and checks its screen text and stored progress.
 * Each test seeds PlayerPrefs with a start level, jet and control scheme, opens the host and loads
 * scene 2. It then runs steps through Do, whose returned screen text the assertions search. Prefs
 * written by one run carry into the next, so the second run in the completion test adds its coins
 * on top of the first.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionTests : GameTest {
	/// <summary>
	/// Prefs are written before the scene loads so its startup reads them; the 0.1 s wait returns
	/// the spawn-time screen.
	/// </summary>
	static string Mission (int level, string controls = "joystick", int jet = 0) {
		PlayerPrefs.SetInt ("StartLevel", level);
		PlayerPrefs.SetInt ("PlayerSelected", jet);
		PlayerPrefs.SetString ("controls", controls);
		Host.Open ();
		SceneManager.LoadScene (2);
		return Do ("wait 0.1");
	}

	[Fact]
	public void SelectedJetStandsAtTheSpawnPointAndObjectiveIsTyped () {
		Assert.Contains ("Jet2: HP 100 at (3000, 100, 0)", Mission (3, jet: 2));
		// Steps add up: the objective is still empty at 2.0 s and partly typed by 4.9 s.
		Assert.Contains ("Objective: \"\"", Do ("wait 1.9"));
		Assert.Contains ("Objective: \"Destroy all enemy target's", Do ("wait 2.9"));
	}

	[Fact]
	public void TiltStopsTimeUntilCalibrateAndJoystickRunsOn () {
		Mission (0, "tilt");
		string screen = Do ("wait 3");
		// With tilt controls the game stays frozen at timeScale 0 until Calibrate is pressed.
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("TiltControls", screen);
		Assert.Contains ("Objective: \"\"", screen);
		screen = Do ("Calibrate", "wait 2");
		Assert.Equal (1, Time.timeScale);
		Assert.DoesNotContain ("Calibrat", screen);
		Assert.DoesNotContain ("Objective: \"\"", screen);

		screen = Mission (0);
		Assert.Contains ("JoystickControls", screen);
		Assert.DoesNotContain ("Calibrat", Do ("wait 1"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void ReadoutsFollowHpAndTargets () {
		Mission (4);
		Assert.Contains ("Targets: \"5\"", Do ("wait 1"));
		// One target goes down and a 30-point hit leaves 100 - 30 = 70, shown both as a percentage
		// and as a fraction.
		string screen = Do ("down", "hit 30");
		Assert.Contains ("Targets: \"4\"", screen);
		Assert.Contains ("HPText: \"70%\"", screen);
		Assert.Contains ("HP: 70/100", screen);
	}

	[Fact]
	public void PauseStopsTimeUntilResume () {
		Mission (0);
		Assert.Contains ("Resume", Do ("wait 1", "key P"));
		float time = Time.time;
		Do ("wait 1");
		// A paused second leaves Time.time unchanged.
		Assert.Equal (time, Time.time);
		Assert.DoesNotContain ("Resume", Do ("Resume", "wait 1"));
		Assert.True (Time.time > time);
	}

	[Fact]
	public void LevelCompletesAfterBattleStartsAndProgressOnlyRises () {
		Mission (2);
		Assert.DoesNotContain ("MissionAccomplished", Do ("wait 1", "down", "down", "down", "wait 2"));
		Assert.Contains ("MissionAccomplished", Do ("wait 1"));
		// Next appears between 4.6 and 4.8 s after MissionAccomplished, and the 500-coin reward
		// and progress of level 2 + 1 = 3 are stored at that point.
		Assert.DoesNotContain ("Next", Do ("wait 4.6"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
		Assert.Contains ("Next: [button]", Do ("wait 0.2"));
		Assert.Equal (500, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (3, PlayerPrefs.GetInt ("JetsLevelCompleted"));

		// Replaying level 2 with progress already at 5 still pays 500 coins but must not lower
		// progress.
		PlayerPrefs.SetInt ("JetsLevelCompleted", 5);
		Mission (2);
		Do ("wait 4", "down", "down", "down", "wait 5.1");
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (5, PlayerPrefs.GetInt ("JetsLevelCompleted"));
	}

	[Fact]
	public void GameOverShowsFiveSecondsAfterDeathButNotAfterACompletedLevel () {
		Mission (0);
		Assert.DoesNotContain ("Restart", Do ("wait 1", "hit 100", "wait 4.9"));
		Assert.Contains ("Restart: [button]", Do ("wait 0.2"));

		Mission (0);
		// Once the level is complete, a later lethal hit never brings up Restart.
		Assert.DoesNotContain ("Restart", Do ("wait 4", "down", "wait 1", "hit 100", "wait 6"));
	}

	[Fact]
	public void EndButtonsLoadTheirScenesAndRateUsOpensTheStore () {
		Mission (0);
		Do ("wait 1", "key P", "Home");
		Assert.Equal (0, SceneManager.sceneIndex);
		Mission (0);
		Do ("wait 1", "hit 100", "wait 5.1", "Restart");
		Assert.Equal (2, SceneManager.sceneIndex);
		Assert.Contains ("HP 100", Host.Screen ());

		Mission (0);
		Do ("wait 4", "down", "wait 5.1");
		// RateUs writes its OpenURL call to the console, so output is captured here and standard
		// output is restored afterwards.
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Do ("RateUs", "Next");
		Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=", output.ToString ());
		Assert.Equal (1, SceneManager.sceneIndex);
	}

	[Fact]
	public void BoundaryShowsTheMarkerAheadAndHidesItOnAMiss () {
		Mission (0);
		Assert.Contains ("Marker: sprite shown", Do ("wait 1"));
		GameObject.Find ("Jet0").transform.position += new Vector3 (50, 0, 0);
		Assert.DoesNotContain ("Marker", Do ("wait 0.1"));

		// Across three markers in consecutive frames, and back to the first, only the one ahead stays shown.
		Mission (2);
		Do ("wait 1");
		Transform jet = GameObject.Find ("Jet0").transform;
		foreach (int x in new[] { 100, 200, 0 }) {
			jet.position = new Vector3 (2000 + x, 100, 0);
			// Splitting on "sprite shown" gives 2 pieces only when exactly one marker is shown.
			Assert.Equal (2, Do ("wait 0.02").Split ("sprite shown").Length);
		}
	}
}
