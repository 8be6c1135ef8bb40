// Stand-ins for the ad services (Google Mobile Ads, Unity Ads): a request loads at once, and
// showing an ad prints one line on standard output instead.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build (){
				return new AdRequest ();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition { Top }

	public class InterstitialAd {
		string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd (string adUnitId){
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request){
			loaded = true;
		}

		public bool IsLoaded (){
			return loaded;
		}

		public void Show (){
			Console.WriteLine ("interstitial ad shown: " + adUnitId);
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}

	/// <summary>A banner shows as soon as it has loaded.</summary>
	public class BannerView {
		string adUnitId;
		AdPosition position;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position){
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request){
			Console.WriteLine ("banner ad shown at " + position + ": " + adUnitId);
		}

		public void Destroy (){
			Console.WriteLine ("banner ad removed: " + adUnitId);
		}
	}
}

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady (){
			return true;
		}

		public static void Show (){
			System.Console.WriteLine ("unity ad shown");
		}
	}
}
