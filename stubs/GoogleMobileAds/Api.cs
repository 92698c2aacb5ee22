// Stand-in for the Google Mobile Ads SDK: there is no ad network here, so a banner only logs what
// it is told, through Debug.Log.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdSize {
		SmartBanner
	}

	public enum AdPosition {
		Top,
		Bottom
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class BannerView {
		private string adUnitId;
		private AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		/// <summary>
		/// As with the real SDK, a banner shows once its ad is loaded, until Hide.
		/// </summary>
		public void LoadAd(AdRequest request) {
			Show();
		}

		public void Show() {
			Log("shown");
		}

		public void Hide() {
			Log("hidden");
		}

		public void Destroy() {
			Log("destroyed");
		}

		void Log(string state) {
			Debug.Log(position + " banner " + state + ": " + adUnitId);
		}
	}
}
