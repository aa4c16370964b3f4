/*
 * Runs one level's timer, score, pause menu and end-of-run panels. FixedUpdate formats the time
 * since startTimer into guiTimeText and recomputes endScore from it until the run ends or
 * stopTimer is called. showGameOver either finishes the run or hands control to Revive_Manager
 * after a fall. Finishing shows ads and the rating prompt and saves endScore through scoreKeeper;
 * Revive_Manager returns through Gameover_No_Revive when no revive happens. Start creates the ads
 * and revive objects from Resources when they are absent.
 */
using UnityEngine;

using UnityEngine.UI;


public class SceneController : MonoBehaviour {

	//Gameover Panel
	[HeaderAttribute("Gameover")]
	public GameObject GameoverPanel;
	public Text guiTimeText;
	public Image menuBackground;
	public Button youtube;
	public Button mainmenu;
	public Button replay;
	public Text pauseText;
	public Text gameoverText;
	public Text gamecompleteText;

	//Pause Panel
	[HeaderAttribute("Pause")]
	public GameObject PausePanel;
	public Image pauseBackground;
	public Toggle pauseResume;

	public Text finalScore;
	public Text score;
	public Text finalTime;
	public Text theTime;
	public Text bestScore;
	public Text theBestScore;

	public int maximumScore = 1200;
	public int maximumLevels = 18;

	public ScoreKeeperScript scoreKeeper;
	public Button next;

	float startTime;

	bool gamePaused;
	bool gameOver;
	int endScore;
	bool beginTimer;

	public static SceneController instance{get;set;}

	void Awake()
	{
		instance = this;
	}

	void Start () {
		
		Physics2D.IgnoreLayerCollision(8 , 8);

		if(GameObject.Find("AdsControl") == null)
		{
			Instantiate(Resources.Load("AdsControl"));
		}
		if (Revive_Manager.instance == null) {
			Instantiate(Resources.Load("Revive_project"));
		}
	}

	void Update () {

	}

	void FixedUpdate()
	{
		updateGUITime();
	}

	void updateGUITime()
	{
		if(gameOver || !beginTimer) 
			return;

		// With t = 75.456, minutes is 1, seconds is 15 and fraction is 45, giving 01:15:45.
		float t = Time.time - startTime;

		int minutes = ((int) t) / 60;
		int seconds = ((int) t) % 60;
		int fraction = (int) (t * 100) % 100;

		guiTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
		calculateScore(minutes, seconds);
	}

	public void pauseResumeGame()
	{
	
		playClickSound();
		Debug.Log("paused");

		gamePaused = !gamePaused; 
		if(gamePaused){
			showHidePausedMenu();
			// A time scale of zero stops FixedUpdate and Time.time, so the timer pauses along with
			// the game.
			Time.timeScale = 0.0f;
		}else{
			Time.timeScale = 1.0f;
			showHidePausedMenu();
		}

	}



	void showHidePausedMenu()
	{
		playClickSound();
		if(gamePaused){
			PausePanel.SetActive(true);
		}else{
			PausePanel.SetActive(false);
		}

	}



	public void repeat()
	{
		// The time scale is reset first, otherwise a reload from the pause menu would start
		// frozen.
		Time.timeScale = 1f;
		playClickSound();
		Application.LoadLevel(Application.loadedLevelName);
	}


	public void goToMainMenu()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("mainmenu");

	}

	public void showEveryplay()
	{
		Everyplay.Show ();
	}

	void playClickSound()
	{

		GetComponent<AudioSource>().Play();
	}

	public void showGameOver(bool fallen)
	{
		if(!fallen){
			UnityAds.instance.ShowDefaultAd();
			AutorateControl.instance.Call_Rate();
		
			gameOver = true;
			pauseResume.gameObject.SetActive(false);

			GameoverPanel.SetActive(true);
			theTime.text = guiTimeText.text;


			// Every level except the one numbered maximumLevels shows the complete text and the
			// next button.
			if(Application.loadedLevel != maximumLevels) 
			{
				gameoverText.gameObject.SetActive(false);
				gamecompleteText.gameObject.SetActive(true);
				next.gameObject.SetActive(true);

			}
		
			score.text = string.Empty + endScore;
			scoreKeeper.saveScore(endScore);
		}else{
			Revive_Manager.instance.GameOver();
		}
		// Runs in both branches, so a fall also shows this level's stored best, or 0 when none is
		// stored.
		theBestScore.text = string.Empty + scoreKeeper.getScore(); 
	}

	public void Gameover_No_Revive()
	{
		UnityAds.instance.ShowDefaultAd();

		gameOver = true;
		pauseResume.gameObject.SetActive(false);

		GameoverPanel.SetActive(true);
		theTime.text = guiTimeText.text;

		gameoverText.gameObject.SetActive(true);
		gamecompleteText.gameObject.SetActive(false);
	}


	/// <summary>
	/// Later tests overwrite earlier ones, so the highest threshold passed wins: 45 s passes 20 and
	/// 40 but not 50, giving 1000 when maximumScore is 1200.
	/// </summary>
	void calculateScore(int minutes, int seconds)
	{	
		int totalSeconds = minutes * 60 + seconds;

		if(totalSeconds < 20)
			endScore = maximumScore;
		
		if(totalSeconds > 20)
			endScore = maximumScore - 100;
		
		if(totalSeconds > 40) 
			endScore = maximumScore - 200;

		if(totalSeconds > 50) 
			endScore = maximumScore - 300;

		if(totalSeconds > 60) 
			endScore = maximumScore - 400;

		if(totalSeconds > 70)
			endScore = maximumScore - 500;

		if(totalSeconds > 90) 
			endScore = maximumScore - 600;

		if(totalSeconds > 100) 
			endScore = maximumScore - 700;
		
		if(totalSeconds > 110)
			endScore = maximumScore - 800;
	}

	public void startTimer()
	{
		// Repeated calls keep the first start time.
		if(beginTimer) 
			return;
		
		beginTimer = true;
		startTime = Time.time;
	}

	public void stopTimer()
	{
		// updateGUITime then returns early, which freezes the shown time and endScore.
		beginTimer = false;
	}

	public void nextLevel()
	{
		Application.LoadLevel(Application.loadedLevel + 1);

	}

}
