/*
 * Offers the player one revive after a fall. GameOver shows the revive panel with a countdown from
 * CountMax. If the countdown reaches zero, or no revives are left, btnNo_Revive hands over to
 * SceneController's game-over. btnRevive shows a rewarded ad. ProgressRevive_After_ViewAds then
 * places the revivePos marker near the camera, and btnReady_Revive replaces the player with a
 * prefab at that spot and points the follow camera at it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Revive_Manager : MonoBehaviour {
	public static  Revive_Manager instance { get; set; }
	[HideInInspector]
	public GameObject PlayerPrefab;

	private string PlayerName;
	[HideInInspector]
	public GameObject PlayerObj;
	public Transform revivePos;
	private string PlayerTag = "bikebody";

	[SerializeField]
	private GameObject myCanvas;
	[SerializeField]
	private GameObject panel_revive;
	[SerializeField]
	private GameObject panel_select_pos;
	[SerializeField]
	private Text txtCount;

	private int Revive_Times=1;
	private int Count;
	private int CountMax = 10;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		PlayerObj = GameObject.FindWithTag (PlayerTag);
		// The prefab path in btnReady_Revive is built from this name, which is read only once.
		PlayerName = PlayerObj.name;
	}

	public void GameOver()
	{
		
		if(Revive_Times > 0)
		{
			Revive_Times--;
			myCanvas.SetActive(true);
			panel_revive.SetActive(true);
			panel_select_pos.SetActive (false);
			Count = CountMax;
			// The first tick comes after 0.1 s and later ones every second, so the text shows 9
			// almost at once, then counts down to 0.
			StartCoroutine (Start_Count (0.1f));
		}
		else
		{
			btnNo_Revive ();
		}
	}

	IEnumerator Start_Count(float _timer)
	{
		yield return new WaitForSeconds (_timer);
		Count--;
		txtCount.text = Count.ToString ();

		if (Count <= 0) {
			btnNo_Revive ();
		}

		// Each tick schedules the next only while txtCount is active in the hierarchy.
		if (txtCount.gameObject.activeInHierarchy) {
			StartCoroutine (Start_Count (1));
		}
	}

	#region Button
	public void btnRevive()
	{
		
		UnityAds.instance.ShowRewardedAd();

	}

	public void btnNo_Revive()
	{
		myCanvas.SetActive(false);
		SceneController.instance.Gameover_No_Revive ();
	}
	#endregion

	public void ProgressRevive_After_ViewAds()
	{
		Debug.Log ("you's watched the Video Ads");
		panel_revive.SetActive(false);
		panel_select_pos.SetActive(true);
		Vector3 pos = Camera.main.transform.position;
		pos.z = revivePos.transform.position.z;
		Physics2D.IgnoreLayerCollision (11, 8);
		Physics2D.IgnoreLayerCollision (11, 10);
		// The marker is placed 4 units left of the camera, at its own depth.
		revivePos.transform.position = pos + Vector3.left * 4;
		revivePos.gameObject.SetActive (true);
	}

	public void btnReady_Revive()
	{
		panel_select_pos.SetActive (false);
		Destroy (GameObject.FindWithTag(PlayerTag));
		revivePos.gameObject.SetActive (false);
		PlayerObj = Instantiate (Resources.Load ("Player/" + PlayerName + " crack"), 
									revivePos.position, Quaternion.identity) as GameObject;
		tk2dTileMapDemoFollowCam.instance.target = PlayerObj.transform;
	}


}
