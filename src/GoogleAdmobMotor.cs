using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdmobMotor : MonoBehaviour {

	string interstitialReklamId = "INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER";

	InterstitialAd interstitial = null;

	void Start() {
		interstitial = new InterstitialAd(interstitialReklamId);
		reklamYukle();
	}

	/// <summary>
	/// Shows the interstitial only when one is loaded, then loads the next; before Start has run
	/// nothing happens.
	/// </summary>
	public void ReklamInterstitialGoster() {
		if(interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
			reklamYukle();
		}
	}

	private void reklamYukle() {
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
}
