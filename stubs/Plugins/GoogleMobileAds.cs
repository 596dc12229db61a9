// Stand-in for the AdMob SDK (ad service, not rebuilt): written from how GoogleAdmobMotor calls it.
// No ad is served: a load makes a blank ad ready at once, and Show writes a line to the log and
// uses the ad up until the next load.
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		private AdRequest() {
		}

		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd {

		private readonly string adUnitId;
		private bool yuklendi;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			yuklendi = true;
		}

		public bool IsLoaded() {
			return yuklendi;
		}

		/// <summary>Shows a loaded ad (writes it to the log) and uses it up; does nothing otherwise.</summary>
		public void Show() {
			if(!yuklendi) {
				return;
			}
			yuklendi = false;
			Debug.Log("interstitial shown: " + adUnitId);
		}
	}
}
