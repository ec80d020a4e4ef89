// Stand-ins for the two ad services (Unity Ads videos, AdMob interstitials) that the game's m_ads object
// carries. No ad network is here: each prints what it shows.
using UnityEngine;

public class UnityAds : MonoBehaviour
{
	/// <summary>A video loaded and ready; none ever loads here, so only a test makes one ready.</summary>
	public bool m_videoReady = false;

	/// <summary>Shows the ready video and answers true; false when there is none.</summary>
	public bool ShowAd()
	{
		if (!m_videoReady)
		{
			Debug.Log("UnityAds: no video ready");
			return false;
		}
		m_videoReady = false;
		Debug.Log("UnityAds: video shown");
		return true;
	}
}

public class AdMobAds : MonoBehaviour
{
	public void ShowAd()
	{
		Debug.Log("AdMobAds: interstitial shown");
	}
}
