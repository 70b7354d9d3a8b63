// Stand-in for Google Mobile Ads (GoogleMobileAds.Api); no ad service is called. A banner shows when
// its ad is loaded; an interstitial raises AdLoaded on LoadAd, and AdClosed on Show, as if closed at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { Console.WriteLine("banner ad " + adUnitId + ": loaded, shown"); }
		public void Hide() { Console.WriteLine("banner ad " + adUnitId + ": hidden"); }
		public void Destroy() { Console.WriteLine("banner ad " + adUnitId + ": destroyed"); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("interstitial ad " + adUnitId + ": loaded");
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			Console.WriteLine("interstitial ad " + adUnitId + ": shown, closed");
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { Console.WriteLine("interstitial ad " + adUnitId + ": destroyed"); }
	}
}
