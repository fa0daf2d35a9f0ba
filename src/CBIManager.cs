using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using System;

public class CBIManager : MonoBehaviour
{
	bool ads;
	int level0Index;
	private static CBIManager instance;
	int intentos;
	float randomValue;

	public bool isInWorld = false;

	//Variables AdMob
	private InterstitialAd interstitial;
	
	public void Awake() {
		instance = this;
		DontDestroyOnLoad(this);
	}

	
	// ############################### MANEJO DE ANUNCIOS (ADMOB) ############################
	public bool RequestInterstitial () {
		level0Index = GameManager.State.LevelProps.FindIndex(item 
		                                                  => item.Name.Equals("Level-0-16"));
		if (GameManager.State.AdFree == false && level0Index >= 0 &&
		    GameManager.State.LevelProps [level0Index].LevelComplete) {
			RequestInterstitialAdmob();
			RequestInterstitialChartboost();   
			return true;
		} else {
			return false;  
		}   
	}   
	public bool ShowInterstitial () {

		randomValue = UnityEngine.Random.value; // Valor aleatorio entre 0.0 y 1.0

		if (randomValue < 0.5f) {
			if (Chartboost.hasInterstitial (CBLocation.ItemStore)) {
				Chartboost.showInterstitial (CBLocation.ItemStore); 
				return true;
			} else if (interstitial.IsLoaded ())  {
				interstitial.Show ();  
				return true;
			}

		} else {
			if (interstitial.IsLoaded()) {
				interstitial.Show ();
				return true;
			} else if (Chartboost.hasInterstitial (CBLocation.ItemStore))  {
				Chartboost.showInterstitial (CBLocation.ItemStore); 
				return true;
			}
		}
		return false;  
	}
	private void RequestInterstitialAdmob() {
#if UNITY_ANDROID
		//Real Interstitial
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
#else
		string adUnitId = "unexpected_platform";
#endif
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}
	private void RequestInterstitialChartboost () {
		Chartboost.cacheInterstitial(CBLocation.ItemStore);
	}
	private void ShowChartBoost () {
		if (intentos >= 5) {
			intentos = 0;
			CancelInvoke("ShowChartBoost");
			InvokeRepeating("ShowInterstitialAd", 0.0f, 0.25f);
		} else if (Chartboost.hasInterstitial (CBLocation.ItemStore)) {
			CancelInvoke("ShowChartBoost");
			Chartboost.showInterstitial (CBLocation.ItemStore);
		}         
		intentos++;
	}   
	
	private void ShowInterstitialAd () {
		if (intentos >= 5) {
			intentos = 0;
			CancelInvoke("ShowInterstitialAd");
			InvokeRepeating("ShowChartBoost", 0.0f, 0.25f);
		} else if (interstitial.IsLoaded()) {
			CancelInvoke("ShowInterstitialAd");
			interstitial.Show ();
		}
		intentos++;
	} 
	public static void ShowAdInLevel () {     
		if (GameManager.State.AdFree == false && instance.level0Index >= 0 &&
		    GameManager.State.LevelProps [instance.level0Index].LevelComplete) {
			if (instance.randomValue >= 0.5f) {
				if (Chartboost.hasInterstitial (CBLocation.ItemStore)) {
					Chartboost.showInterstitial (CBLocation.ItemStore);
				} else if (instance.interstitial.IsLoaded()) {
					instance.interstitial.Show ();
				}
			} else if (instance.interstitial.IsLoaded()) {
				instance.interstitial.Show ();  
			} else if (Chartboost.hasInterstitial (CBLocation.ItemStore)) {
				Chartboost.showInterstitial (CBLocation.ItemStore);  
			}    
		}     
	}
}
