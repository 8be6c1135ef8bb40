/*
 * Requests one interstitial ad when the scene starts and shows it on request. showInterstitialAd
 * does nothing until IsLoaded reports the ad ready. The close handler is attached before LoadAd
 * starts loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdScriptIntersitial : MonoBehaviour {

	public bool hasShownAdOneTime;
	private InterstitialAd interstitial;

	void Start () {
		
		RequestInterstitialAds ();
	}


	void Update () {
		
	}

	public void showInterstitialAd(){
		if (interstitial.IsLoaded()) {
			interstitial.Show ();
			Debug.Log ("SHOW AD XXX");
			hasShownAdOneTime = false;

		}
	}

	private void RequestInterstitialAds(){
		string intersitalAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd (intersitalAdUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();

		interstitial.OnAdClosed += Interstitial_OnAdClosed;


		interstitial.LoadAd (request);
		Debug.Log ("AD LOADED XXX");

	}

	void Interstitial_OnAdClosed (object sender, EventArgs e)
	{
	}
}
