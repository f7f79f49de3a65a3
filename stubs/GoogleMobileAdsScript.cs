// Stand-in for the AdMob wrapper. There is no ad network here: each call only logs what it would do.
using UnityEngine;

public class GoogleMobileAdsScript {
	public static readonly GoogleMobileAdsScript Instance = new GoogleMobileAdsScript ();
	public void RequestInterstitial () { Debug.Log ("AdMob: request interstitial"); }
	public void ShowInterstitial () { Debug.Log ("AdMob: show interstitial"); }
	public void RequestRewardBasedVideo () { Debug.Log ("AdMob: request rewarded video"); }
	public void ShowRewardBasedVideo () { Debug.Log ("AdMob: show rewarded video"); }
}
