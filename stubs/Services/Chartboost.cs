// Stand-in for the Chartboost SDK (ChartboostSDK): a plain local stand-in written from the game's calls
// (no network, not the vendor's code). An interstitial cached for a location shows once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation ItemStore = new CBLocation("Item Store");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		// Every show, by location name, for the host to print.
		public static List<string> Shown = new List<string>();

		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		static Chartboost()
		{
			Engine.Resetting += () => {
				Shown.Clear();
				cached.Clear();
			};
		}

		public static void cacheInterstitial(CBLocation location)
		{
			cached.Add(location);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return cached.Contains(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!cached.Remove(location)) {
				Debug.Log("Chartboost: no interstitial cached for " + location);
				return;
			}
			Shown.Add(location.ToString());
			Debug.Log("Chartboost: interstitial shown at " + location);
		}
	}
}
