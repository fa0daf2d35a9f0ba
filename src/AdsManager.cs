/*
 * Offers a rewarded video ad through a UI button, granting one hint for each fully watched ad and
 * then locking the button for a cooldown. Start initializes Unity Ads if needed and wires the
 * button to ShowAd. Update re-checks the cooldown and ad readiness every frame to set the button
 * state and the static isAdAvailable flag. A finished ad runs AddFreeHint, which changes
 * GameManager.State and saves it through DataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Prime31;

public class AdsManager : MonoBehaviour
{

	/// <summary>
	/// Static flag that Update rewrites every frame, so other code can read ad availability without
	/// holding a reference.
	/// </summary>
	public static bool isAdAvailable;
	public Button button;
	public GameObject panel;
	public GameObject closeButton;
	
	public string zoneID = "YOUR_ZONE_ID";
	public float videoAdInterval = 86400;

	Text label;

	AdsManager instance;
	
	// Use this for initialization
	void Start ()
	{
		instance = this;
		isAdAvailable = false;
		
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize("YOUR_GAME_ID");
		}

		button.onClick.AddListener (() => ShowAd ());
		label = button.GetComponentInChildren<Text> ();
	}
	
	void ShowAd()
	{
		if (Advertisement.IsReady())
		{
			ShowOptions o = new ShowOptions();
			// Only a Finished result grants the hint; skipped or failed views give nothing.
			o.resultCallback = result => {
				if (result == ShowResult.Finished) AddFreeHint();
			};

			Advertisement.Show (null, o);
		}
	}
	
	void AddFreeHint() {
		if (panel && closeButton) {
			panel.SetActive (false);
			
			if (closeButton.activeSelf) {
				// DontRequireReceiver means no error is raised if LevelManager has no CloseAdPanel
				// method.
				GameObject.Find ("LevelManager").SendMessage ("CloseAdPanel", SendMessageOptions.DontRequireReceiver);
			}
		}
        // The timestamp is stored before Save, so the cooldown persists along with the extra hint.
        GameManager.State.LastTimeVideo = System.DateTime.Now.toEpochTime();
		GameManager.State.AvailableHints++;
		
		DataManager.Save ();
	}

	void Update()
	{
		// Example: with LastTimeVideo 1000 and the interval 86400, the button stays disabled until
		// toEpochTime reaches 87400.
		if (GameManager.State.LastTimeVideo + videoAdInterval > System.DateTime.Now.toEpochTime())
		{
			if (label != null) {
				button.GetComponentInChildren<Text>().text = "✔";
				button.GetComponent<Button>().enabled = false;
			}
			isAdAvailable = false;
        }
        else if (Advertisement.IsReady())
        {
            if (label != null) {
				button.GetComponent<Button>().enabled = true;
				button.GetComponentInChildren<Text>().text = "OK";
			}
			isAdAvailable = true;
		}
		else
		{
			if (label != null) {
				button.GetComponentInChildren<Text>().text = "N/A";
				button.GetComponent<Button>().enabled = false;
			}
			isAdAvailable = false;
		}
	}
}
