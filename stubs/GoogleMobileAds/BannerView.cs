// Stand-in for the Google Mobile Ads (AdMob) Unity plugin: the banner calls BTLocalUser makes. Ads
// are a service that is not rebuilt; the banner only records and prints what it is asked.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdPosition {
		Top
	}

	public class AdSize {
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);

		public int Width;
		public int Height;

		public AdSize(int width, int height) {
			Width = width;
			Height = height;
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class BannerView {
		public string AdUnitId;
		public AdSize Size;
		public AdPosition Position;
		public int NumLoaded;
		public bool IsShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			AdUnitId = adUnitId;
			Size = adSize;
			Position = position;
			Debug.Log(string.Format("[AdMob] banner {0} {1}x{2} at {3}", adUnitId, adSize.Width, adSize.Height, position));
		}

		public void LoadAd(AdRequest request) {
			NumLoaded++;
			Debug.Log("[AdMob] load ad");
		}

		public void Show() {
			IsShown = true;
			Debug.Log("[AdMob] show banner");
		}

		public void Hide() {
			IsShown = false;
			Debug.Log("[AdMob] hide banner");
		}
	}
}
