using UnityEngine;

/// <summary>
/// Keeps each level's best score under "score" plus the scene name, and the sum of those bests
/// under "totalScore".
/// </summary>
public class ScoreKeeperScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//each level has its own level score
	public void saveScore(int newScore)
	{
		string name = "score" + Application.loadedLevelName;
		int oldScore = 0;
		
		if(PlayerPrefs.HasKey(name)){
			oldScore = PlayerPrefs.GetInt(name);

			// Only a higher score is stored, and the total grows by the gap; old 900 and new 1100
			// adds 200.
			if(oldScore < newScore){

				PlayerPrefs.SetInt(name, newScore);
				updateTotalScore(newScore, oldScore);	// adds the difference to the total score
			}

		}else{

			PlayerPrefs.SetInt(name, newScore);
			updateTotalScore(newScore, 0);	// adds the difference to the total score
		}
	}

	public int getScore()
	{
		string name = "score" + Application.loadedLevelName;

		if(PlayerPrefs.HasKey(name)){
			
			return PlayerPrefs.GetInt(name);
			
		}else{
			
			return 0;
		}

	}
	
	void updateTotalScore(int newScore, int oldScore)
	{
		int total = 0;
		
		if(PlayerPrefs.HasKey("totalScore")){
			
			total = PlayerPrefs.GetInt("totalScore");
			
			total -= oldScore;
			total += newScore;

			PlayerPrefs.SetInt("totalScore", total);

			
		}else{
			
			// With no stored total yet, the total starts from 0.
			total -= oldScore;
			total += newScore;


			PlayerPrefs.SetInt("totalScore", total);

		}
	}

	public int getTotalScore()
	{

		if(PlayerPrefs.HasKey("totalScore")){
			
			return PlayerPrefs.GetInt("totalScore");
			
		}else{
			
			return 0;
		}
		
	}

}
