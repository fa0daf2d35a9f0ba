// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a plain local stand-in written from the
// game's calls (no network, not the vendor's code). An interstitial loads at once and shows once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		// Every show, by ad unit id, for the host to print.
		public static List<string> Shown = new List<string>();

		static InterstitialAd()
		{
			Engine.Resetting += () => Shown.Clear();
		}

		public string AdUnitId { get; private set; }
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) {
				Debug.Log("InterstitialAd: not loaded, nothing shown");
				return;
			}
			loaded = false;
			Shown.Add(AdUnitId);
			Debug.Log("InterstitialAd: shown " + AdUnitId);
		}
	}
}
