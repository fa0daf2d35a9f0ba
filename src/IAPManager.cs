/*
 * Runs the in-app store panel with Unity Purchasing on Google Play, plus a Facebook share reward
 * through Prime31. Awake registers the SKU of every IapItem and starts initialization;
 * OnInitialized keeps the store controller and writes localized prices into the item labels. A
 * button press records its SKU in currentSKU and starts the purchase. ProcessPurchase uses that
 * recorded SKU to grant ad-free, a stage unlock, hints or medals, then saves. A successful share
 * grants one hint, and Update re-enables the share button once facebookInterval has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Prime31;

#region Serializador IAP
/// <summary>
/// One store entry configured in the Inspector: its SKU, the button and label it drives, and, for
/// consumables, what it grants (type) and how many (amount).
/// </summary>
[System.Serializable]
public class IapItem {
    public string sku;
    public Button button;
    public Text label;
    public IAPType type;
    public int amount;
}
#endregion

public class IAPManager : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Null until OnInitialized runs; Purchase depends on it.
    /// </summary>
    IStoreController controller;
    public List<IapItem> iaps = new List<IapItem>();

    public Text hints;
    public GameObject facebook;
    public GameObject panelIAP;
    public GameObject loading;

    public float videoAdInterval = 60 * 60 * 24;
    /// <summary>
    /// Compared against epoch times in Update; 60*60*24 gives 86400.
    /// </summary>
    public float facebookInterval = 60 * 60 * 24;


    /// <summary>
    /// SKU of the purchase most recently started by Purchase; ProcessPurchase and OnPurchaseFailed
    /// decide what to grant from this value rather than from the product passed to them.
    /// </summary>
    string currentSKU;

    #region Unity Purchasing
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        //Store the reference to the StoreController
        this.controller = controller;

        //Update the InApp labels
        foreach (Product prod in controller.products.all) {
            // Matches each store product to an IapItem by store-specific id; products with no
            // match are skipped, and break stops at the first matching item.
            for (int i = 0; i < iaps.Count; i++) {
                if (iaps[i].sku == prod.definition.storeSpecificId) {
                    // An ad-free item that is already owned shows a check mark instead of its
                    // price.
                    if (iaps[i].sku.Equals("com.pepelineadventures.adfree") && GameManager.State.AdFree) {
                        iaps[i].label.text = "✔";
                    } else {
                        iaps[i].label.text = prod.metadata.localizedPriceString;
                    }
                    break;
                }
            }
        }

        Debug.Log("Billing initialize ok");
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("Billing failed to initialize!");
        switch (error) {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    void OnEnable() {
        FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
    }

    void OnDisable() {
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
    }

    private void Awake() {
        string yourPublicKeyGoesHere = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        var module = StandardPurchasingModule.Instance();
        // This mode only affects the fake store Unity Purchasing uses in the editor.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(yourPublicKeyGoesHere);

        foreach (IapItem item in iaps) {
            // The ad-free SKU is registered as non-consumable, so ownership persists and can come
            // back as already owned; every other SKU is consumable and can be bought again.
            if (item.sku.Equals("com.pepelineadventures.adfree")) {
                builder.AddProduct(item.sku, ProductType.NonConsumable, new IDs { { item.sku, GooglePlay.Name } });
            } else {
                builder.AddProduct(item.sku, ProductType.Consumable, new IDs { { item.sku, GooglePlay.Name } });
            }
        }

        UnityPurchasing.Initialize(this, builder);
    }

    #endregion

    // Start is called before the first frame update
    void Start() {
        // Index 4 is treated as the ad-free item, so iaps needs at least six entries in this
        // order. When ad-free is owned, the button gets a check mark and is disabled with no
        // listener.
        if (GameManager.State.AdFree) {
            iaps[4].button.GetComponentInChildren<Text>().text = "✔";
            iaps[4].button.enabled = false;
        } else {
            iaps[4].button.onClick.AddListener(() => {
                Purchase(4);
            });
        }

        iaps[0].button.onClick.AddListener(() => {
            Purchase(0);
        });
        iaps[1].button.onClick.AddListener(() => {
            Purchase(1);
        });
        iaps[2].button.onClick.AddListener(() => {
            Purchase(2);
        });
        iaps[3].button.onClick.AddListener(() => {
            Purchase(3);
        });
        iaps[5].button.onClick.AddListener(() => {
            Purchase(5);
        });
        facebook.GetComponent<Button>().onClick.AddListener(() => {
            FacebookShare();
        });
    }

    void Purchase(int index) {
        Debug.Log("Purchase SKU: " + index);
        // The same index selects the SKU from iaps and the product from controller.products.all,
        // so the two lists are expected to share one order.
        currentSKU = iaps[index].sku;
        controller.InitiatePurchase(controller.products.all[index]);
    }

    IEnumerator LoadSceneAsync(string scene) {
        // Saves before leaving the scene and keeps the loading overlay up for at least one second.
        DataManager.Save();
        loading.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        // Activation is held back until progress reaches 0.9, where Unity reports that loading is
        // done and waiting for activation; then it is released.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f) {
            yield return null;
        }
        async.allowSceneActivation = true;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        // The purchase achievement is unlocked on every processed purchase while the player is
        // signed in.
        if (PlayGameServices.isSignedIn()) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_CAPITALISM_ID", true);
        }
        if (currentSKU.Equals("com.pepelineadventures.adfree")) {
            GameManager.State.AdFree = true;
            iaps[4].button.GetComponentInChildren<Text>().text = "✔";
            iaps[4].button.enabled = false;
        } else if (currentSKU.Equals("com.pepelineadventures.unlock")) {
            // Unlocks the stage at CurrentStageID, used as a list index, then loads LevelSelect.
            GameManager.State.Stages [GameManager.State.CurrentStageID].Unlock = true;
            StartCoroutine(LoadSceneAsync("LevelSelect"));
        } else {
            for (int i = 0; i < iaps.Count; i++) {
                if (iaps[i].sku.Equals(currentSKU)) {
                    if (iaps[i].type == IAPType.Hint) {
                        // Counts the label up from the old total to the new one: 3 hints plus an
                        // amount of 5 writes 4, 5, 6, 7 and 8 within this call, so the label ends
                        // on 8.
                        int availableHints = GameManager.State.AvailableHints;
                        GameManager.State.AvailableHints += iaps[i].amount;
                        while (availableHints < GameManager.State.AvailableHints) {
                            availableHints++;
                            hints.text = availableHints + "";
                        }
                    }
                    if (iaps[i].type == IAPType.Medal) {
                        GameManager.State.TotalMedals += iaps[i].amount;
                        if (PlayGameServices.isSignedIn()) {
                            PlayGameServices.submitScore("LEADERBOARD_MOST_MEDALS_ID", GameManager.State.TotalMedals, string.Empty);
                        }
                    }
                    break;
                }
            }
        }
        // Saves the granted items before returning Complete, which tells Unity Purchasing the
        // purchase has been handled.
        DataManager.Save();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
        // Matches on the text of the failure reason; when it contains this phrase and the pending
        // SKU is ad-free, ownership is granted and saved.
        if (r.ToString().Contains("Item Already Owned")) {
            if (currentSKU.Equals("com.pepelineadventures.adfree")) {
                GameManager.State.AdFree = true;
                iaps[4].button.GetComponentInChildren<Text>().text = "✔";
                iaps[4].button.enabled = false;
            }
            DataManager.Save();
        }
        Debug.Log("purchaseFailedEvent: " + item.definition.id + ", response: " + r);
    }
    #region Facebook

    private void FacebookShare() {
        var param = new Dictionary<string, object>();
        param.Add("contentURL", "https://play.google.com/store/apps/details?id=com.fenterio.pepelineadventures");
        param.Add("title", "PepeLine Adventures");
        param.Add("imageURL", "http://media.example/pepeline/pla_256.png");
        param.Add("description", "Let's begin a very exciting journey to help Pepe and Line meet again. Because of the wicked witch, they have been lost in a fairy world.");

        FacebookAndroid.showFacebookShareDialog(param);
    }

    /// <summary>
    /// On success this records the share time, grants one hint, disables the button, unlocks the
    /// share achievement if signed in, and saves; on failure it only shows Error on the button.
    /// </summary>
    private void FacebookShareStatus(bool flag) {
        if (flag) {
            GameManager.State.LastTimeFacebook = System.DateTime.Now.toEpochTime();
            GameManager.State.AvailableHints++;
            facebook.GetComponentInChildren<Text>().text = "✔";
            facebook.GetComponent<Button>().enabled = false;
            if (PlayGameServices.isSignedIn()) {
                PlayGameServices.unlockAchievement("ACHIEVEMENT_PEPELINING_ID", true);
            }
            DataManager.Save();
        } else {
            facebook.GetComponentInChildren<Text>().text = "Error";
        }
    }

    void shareDialogSucceededEvent(string postId) {
        // A null or empty post id counts as a failed share, even though this handler is the
        // success event.
        if (postId != null && !postId.Equals(string.Empty)) {
            FacebookShareStatus(true);
        } else {
            FacebookShareStatus(false);
        }

        Debug.Log("dialogCompletedWithUrlEvent: " + postId);
    }
    #endregion

    // Update is called once per frame
    void Update() {
        // Does nothing while the store panel is hidden; while the panel is shown it refreshes the
        // hint count every frame.
        if (!panelIAP.activeSelf) {
            return;
        }
        hints.text = GameManager.State.AvailableHints + "";
        // Re-enables sharing once LastTimeFacebook plus facebookInterval is below the current
        // epoch time: a share at 1000 with the default 86400 opens again after 87400. Otherwise,
        // including when the facebook object is inactive, the button shows a check mark and stays
        // disabled.
        if (facebook.activeSelf && GameManager.State.LastTimeFacebook + facebookInterval < System.DateTime.Now.toEpochTime()) {
            facebook.GetComponent<Button>().enabled = true;

            facebook.GetComponentInChildren<Text>().text = "OK";
        } else {
            facebook.GetComponentInChildren<Text>().text = "✔";
            facebook.GetComponent<Button>().enabled = false;
        }
    }


}
