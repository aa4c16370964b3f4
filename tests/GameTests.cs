using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Drives the game through the example's scenes, frame loop and commands. The engine's state is
// static, so the tests run one at a time, each from a fresh level with PlayerPrefs emptied.
public class GameTests {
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

	[Fact]
	public void LevelEndShowsTheTimeAndScore () {
		Run ("SceneController startTimer", "wait 45.3", "SceneController showGameOver false");
		Assert.Equal ("00:45:30", Text ("TheTime"));
		Assert.Equal ("1000", Text ("Score"));
	}

	[Fact]
	public void RatePromptAsksUntilRated () {
		var output = new StringWriter ();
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
