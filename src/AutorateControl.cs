/*
 * Shows a rate-the-app prompt on a Canvas that survives scene loads, deciding from a PlayerPrefs
 * flag and a random roll whether to show it. Call_Rate turns the canvas on. The cancel and rate
 * buttons hide it again and play a click sound, and the rate button stores the flag so later calls
 * return at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent (typeof(AudioSource))]
public class AutorateControl : MonoBehaviour {
	public static AutorateControl instance{ get; set; }

	[SerializeField]
	AudioClip sndButton;
	private string Rate_Memory = "isRated";
	private float ChanceToRate = 0.3f;

	private void Awake()
	{
		if (instance != null) {
			Destroy (gameObject);
		}
	}

	void Start () {
		DontDestroyOnLoad (gameObject);
		instance = this;
		GetComponent<Canvas> ().enabled = false; 
	}

	void Update () {

	}

	public void Call_Rate()
	{
		// 1 means the player chose to rate and is never asked again. 0 asks with chance
		// ChanceToRate. Any other value asks; the default 2 also stores 0.
		int rated = PlayerPrefs.GetInt (Rate_Memory, 2);
		print ("Call rate = " + rated);

 		if(rated == 1)
			return;
		
		if(rated == 0)
		{
			// With ChanceToRate 0.3, a roll of 0.75 returns here and a roll of 0.2 falls through,
			// so about three calls in ten show the prompt.
			if(ChanceToRate < Random.Range(0f,1f))
			{
				return;
			}
		}
		else if (rated == 2)
		{
			PlayerPrefs.SetInt (Rate_Memory, 0);
		}


		GetComponent<Canvas> ().enabled = true;
	}

	public void btnCancel()
	{
		
			GetComponent<Canvas> ().enabled = false; 
			GetComponent<AudioSource> ().PlayOneShot (sndButton);
	}

	public void btnRateUs()
	{
		GetComponent<AudioSource> ().PlayOneShot (sndButton);
		GetComponent<Canvas> ().enabled = false; 
		PlayerPrefs.SetInt (Rate_Memory, 1);

		Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);

	}

}
