using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
	public static UnityAds instance{ get; set; }

	private void Awake()
	{
		instance = this;
	}

	public void ShowDefaultAd()
	{
		Advertisement.Show ("video");
	}

	public void ShowRewardedAd()
	{
		// Only an ad watched to the end revives the player.
		Advertisement.Show ("rewardedVideo", watched => {
			if (watched)
				Revive_Manager.instance.ProgressRevive_After_ViewAds ();
		});
	}
}
