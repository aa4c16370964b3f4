/*
 * Each test starts from the fresh level1 built by the constructor. It then sends text commands to
 * Program.Execute and reads back on-screen texts, object positions, PlayerPrefs values or captured
 * console output. Time moves only through the commands, so every clock value asserted follows from
 * the waits given. The helpers look objects up with GameObject.Find, which passes over inactive
 * objects, so a hidden panel counts as absent to Shown.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Drives the game through the example's scenes, frame loop and commands. The engine's state is
// static, so the tests run one at a time, each from a fresh level with PlayerPrefs emptied.
public class GameTests {
	/// <summary>
	/// Reset runs before Program.Begin so the level is built into an empty scene with no leftover
	/// routines, time or ignored layer pairs; the ad switch is cleared here because it is static.
	/// </summary>
	public GameTests () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		Advertisement.skipNext = false;
		Program.Begin ("level1");
	}

	static void Run (params string[] commands) {
		foreach (string command in commands)
			Program.Execute (command);
	}

	static string Text (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static bool Shown (string name) {
		return GameObject.Find (name) != null;
	}

	static (float, float) Place (string name) {
		Vector3 p = GameObject.Find (name).transform.position;
		return (p.x, p.y);
	}

	[Fact]
	public void ClockStartsOnceStopsAndFreezesAtLevelEnd () {
		// The second startTimer does not restart the clock: two one-second waits read 00:02:00, so
		// the text is minutes, seconds and hundredths, as 45.3 s reading 00:45:30 below also
		// shows.
		Run ("SceneController startTimer", "wait 1", "SceneController startTimer", "wait 1");
		Assert.Equal ("00:02:00", Text ("Time"));
		Run ("SceneController stopTimer", "wait 1");
		Assert.Equal ("00:02:00", Text ("Time"));
		// Starting again after a stop counts from zero: half a second reads 00:00:50, and that
		// value holds through the wait after the level ends.
		Run ("SceneController startTimer", "wait 0.5", "SceneController showGameOver false", "wait 1");
		Assert.Equal ("00:00:50", Text ("Time"));
	}

	[Fact]
	public void ScoreFollowsTheTimeBands () {
		int[] seconds = { 19, 21, 41, 51, 61, 71, 91, 101, 111 }, scores = { 1200, 1100, 1000, 900, 800, 700, 600, 500, 400 };
		for (int i = 0; i < seconds.Length; i++) {
			// Each time is split into minutes and seconds, so 61 is sent as "1 1" and must score
			// 800, while 101 must score 500.
			Run ($"SceneController calculateScore {seconds[i] / 60} {seconds[i] % 60}", "SceneController showGameOver false");
			Assert.Equal (scores[i] + "", Text ("Score"));
		}
	}

	[Fact]
	public void PauseHoldsTheClock () {
		Run ("SceneController startTimer", "wait 1", "SceneController pauseResumeGame", "wait 1");
		Assert.True (Shown ("PausePanel"));
		Assert.Equal ("00:01:00", Text ("Time"));
		Run ("SceneController pauseResumeGame", "wait 1");
		Assert.False (Shown ("PausePanel"));
		Assert.Equal ("00:02:00", Text ("Time"));
	}

	[Fact]
	public void LevelEndShowsTheResult () {
		Run ("SceneController startTimer", "wait 45.3", "SceneController showGameOver false");
		Assert.Equal ("00:45:30", Text ("TheTime"));
		Assert.Equal ("1000", Text ("Score"));
		Assert.Equal ("1000", Text ("TheBestScore"));
		Assert.True (Shown ("GamecompleteText") && Shown ("Next") && !Shown ("GameoverText"));
		Program.Begin ("level18");
		Run ("SceneController showGameOver false");
		Assert.False (Shown ("Next"));
	}

	[Fact]
	public void BestScoreOnlyRisesAndTheTotalSumsTheLevels () {
		Run ("SceneController calculateScore 0 41", "SceneController showGameOver false",
			"SceneController calculateScore 0 19", "SceneController showGameOver false",
			"SceneController calculateScore 0 51", "SceneController showGameOver false");
		Assert.Equal ("1200", Text ("TheBestScore"));
		Assert.Equal (1200, PlayerPrefs.GetInt ("totalScore"));
		Run ("SceneController nextLevel", "SceneController calculateScore 0 21", "SceneController showGameOver false");
		// This is level1's best score, 1200, plus level2's 1100 for 21 seconds.
		Assert.Equal (2300, GameObject.Find ("SceneController").GetComponent<ScoreKeeperScript> ().getTotalScore ());
	}

	[Fact]
	public void FallCountsDownToGameOver () {
		Run ("SceneController showGameOver true", "wait 0.1");
		Text count = GameObject.Find ("TxtCount").GetComponent<Text> ();
		Assert.Equal ("9", count.text);
		// From 9 the count needs nine more seconds to reach 0, and the two extra seconds below
		// check that it stays there.
		Run ("wait 9");
		Assert.Equal ("0", count.text);
		Assert.True (Shown ("GameoverText") && !Shown ("GamecompleteText") && !Shown ("ReviveCanvas"));
		Run ("wait 2");
		Assert.Equal ("0", count.text);
	}

	[Fact]
	public void DecliningIsGameOver () {
		Run ("SceneController showGameOver true", "Revive_project btnNo_Revive");
		Assert.True (Shown ("GameoverText") && !Shown ("ReviveCanvas"));
	}

	[Fact]
	public void ReviveRespawnsAtTheDraggedMarker () {
		Run ("wait 0.1", "SceneController showGameOver true", "Revive_project btnRevive");
		Assert.True (Shown ("PanelSelectPos"));
		Assert.Equal ((6f, 2f), Place ("RevivePos"));
		// Screen point (400, 300) is the camera's centre, and 60 pixels right and up is one unit
		// each way in the stub camera, which takes the marker from (6, 2) to (7, 3).
		Run ("mouse 400 300", "RevivePos OnMouseDown", "mouse 460 360", "RevivePos OnMouseDrag");
		Assert.Equal ((7f, 3f), Place ("RevivePos"));
		// One 0.02 s step is enough for both the bike and the camera to stand at the marker.
		Run ("Revive_project btnReady_Revive", "wait 0.02");
		Assert.Equal ((7f, 3f), Place ("Bike crack"));
		Assert.Equal ((7f, 3f), Place ("Main Camera"));
		Assert.Contains ((11, 8), Physics2D.ignored);
		Assert.Contains ((11, 10), Physics2D.ignored);
	}

	[Fact]
	public void SkippedAdOrSecondFallGivesNoRevive () {
		Run ("SceneController showGameOver true");
		// The skipped ad reports not watched, so no marker panel appears; the btnRevive that
		// follows runs a watched ad.
		Advertisement.skipNext = true;
		Run ("Revive_project btnRevive");
		Assert.False (Shown ("PanelSelectPos"));
		// After one revive, a second fall goes straight to game over.
		Run ("Revive_project btnRevive", "Revive_project btnReady_Revive", "SceneController showGameOver true");
		Assert.True (Shown ("GameoverText") && !Shown ("ReviveCanvas"));
	}

	[Fact]
	public void SceneChangesKeepTheAdsControl () {
		Run ("SceneController showGameOver true", "SceneController pauseResumeGame");
		GameObject ads = GameObject.Find ("AdsControl");
		Run ("SceneController repeat", "SceneController startTimer", "wait 1", "SceneController showGameOver true");
		Assert.Equal ("00:01:00", Text ("Time"));
		Assert.True (Shown ("PanelRevive"));
		Run ("SceneController nextLevel");
		Assert.Equal ("level2", Application.loadedLevelName);
		Run ("SceneController goToMainMenu", "wait 1");
		Assert.Equal ("Loading.", Text ("Loading"));
		Run ("wait 1");
		Assert.Equal ("Loading...", Text ("Loading"));
		Assert.Same (ads, GameObject.Find ("AdsControl"));
		// After the loads there must be one active AdsControl only, and it must be the object
		// found before them.
		Assert.Single (GameObject.all, g => g.name == "AdsControl" && g.activeInHierarchy);
	}

	[Fact]
	public void RatePromptAsksUntilRated () {
		var output = new StringWriter ();
		// The stub's Debug.Log writes to Console, so this redirect also captures the address that
		// OpenURL logs.
		Console.SetOut (output);
		Run ("SceneController showGameOver false");
		Canvas prompt = GameObject.Find ("AdsControl").GetComponent<Canvas> ();
		Assert.True (prompt.enabled);
		Assert.Equal (0, PlayerPrefs.GetInt ("isRated", 2));
		Run ("AdsControl btnCancel");
		Assert.False (prompt.enabled);
		Run ("AdsControl btnRateUs", "AdsControl Call_Rate");
		Assert.Equal (1, PlayerPrefs.GetInt ("isRated", 2));
		Assert.Contains ("details?id=" + Application.identifier, output.ToString ());
		Assert.False (prompt.enabled);
	}
}
