/*
 * Drives the world-map menu scene: it loads saved progress, totals stars and completed levels,
 * wires every menu button to its panel handler and tints the 3D stage buttons from each stage's
 * unlock and completion flags. Each frame LateUpdate refreshes the medal count, shows or hides the
 * start hint and the locked or coming-soon overlays for the current island, handles Escape, and
 * turns mouse press and release raycasts on the stage layer into stage selection.
 * GameManager.State is the shared state read and written throughout, and panelIsActive decides
 * whether map clicks are processed. Awake loads data before Start reads it, and every scene change
 * goes through LoadSceneAsync, which saves first.
 */
#region Using Statements
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
#endregion

/// <summary>
/// Expects a GameReset component on the same GameObject, since ConfirmProgress fetches it with
/// GetComponent.
/// </summary>
public class WorldCameraManager : MonoBehaviour {
    #region Internal Classes
    /// <summary>
    /// Serializable so the Inspector can assign these Text references; Start, LateUpdate and the
    /// preview panel fill them from GameManager.State.
    /// </summary>
    [System.Serializable] public class LabelSet {
        public Text stageName;
        public Text stageDesc;
        public Text shadowSupport;
        public Text stars;
        public Text requiredStars;
        public Text requiredMedals;
        public Text medals;
    }
    /// <summary>
    /// Start wires these buttons, but the shadow button only gets a listener when the device
    /// supports shadows.
    /// </summary>
    [System.Serializable] public class ButtonSet {
        public Button preview, unlock, previewClose;
        public Button config, configClose, credits, backCredits, music, shadow, language;
        public Button shop, closeShop;
        public Button rate, closeRate;
        public Button reward, closeReward;
        public Button unlockIsland, resetProgress, confirmProgress, closeProgress;
    }
    /// <summary>
    /// Which of these panels are active decides how LateUpdate handles the overlays, Escape and map
    /// clicks.
    /// </summary>
    [System.Serializable] public class PanelSet {
        public GameObject top, bottom;
        public GameObject preview, config, shop;
        public GameObject props, credits, progressConfirmation;
        public GameObject rate, loading, startHere, locked, comingsoon, reward;
    }
    /// <summary>
    /// Sprites swapped onto toggle buttons: on and off mirror a setting, and disable marks shadows
    /// as unsupported.
    /// </summary>
    [System.Serializable] public class IconSet {
        public Sprite on, off, disable;
    }
    #endregion
    #region Variables
    // UI elements
    public ButtonSet uibuttons = new ButtonSet();
    public LabelSet labels = new LabelSet();
    public PanelSet panels = new PanelSet();
    public IconSet icons = new IconSet();
    /// <summary>
    /// Prefab instanced as a child of each unlocked but uncompleted stage button to draw a pulse
    /// effect.
    /// </summary>
    public GameObject buttonFX;
    /// <summary>
    /// Paired by position with GameManager.State.Stages in ShowButtons, so entry i must be the
    /// button for stage i and there can be no more buttons than stages.
    /// </summary>
    public List<Transform> buttons;
    /// <summary>
    /// Delay between buttons in ShowButtons2; a value of zero or less also skips the per-button
    /// sound there.
    /// </summary>
    private float waitForSeconds = 0.2f;
    /// <summary>
    /// Stage button hit on mouse down; LevelSelect only acts when the release hits this same
    /// transform.
    /// </summary>
    private Transform lastButton;
    /// <summary>
    /// stages is the layer mask used by both click raycasts in LateUpdate.
    /// </summary>
    public LayerMask world, stages;
    /// <summary>
    /// Set by ClosePreviewPanel and cleared by HidePanel once the delayed hide runs.
    /// </summary>
    private GameObject currentPanel;
    // Flag Sprites
    public List<Sprite> flags;
    /// <summary>
    /// Template text of the preview description, with its "XXX" placeholder, captured in Start so
    /// HidePanel can restore it after a preview fills it in.
    /// </summary>
    private string stageDesc;
    /// <summary>
    /// While true, LateUpdate returns before processing mouse clicks on the map.
    /// </summary>
    private bool panelIsActive;
    /// <summary>
    /// Shop layout pieces moved once in ShowShopPanel; when the array is not empty it needs at
    /// least seven entries.
    /// </summary>
    public Transform[] blocks;
    #endregion
    #region Awake, Start
    /// <summary>
    /// Awake runs before Start, so loading here lets Start read the saved GameManager.State; the
    /// animation settings apply only when this component is enabled, but the data load always runs.
    /// </summary>
    public void Awake() {
		if (enabled) {
			GUIAnimSystem.Instance.m_AutoAnimation = false;
			GUIAnimSystem.Instance.m_GUISpeed = 4f;
        }

        DataManager.Load();
    }

    /// <summary>
    /// Order matters: totals and language come first, then listeners, labels and button tints, and
    /// finally either the shop or the reward and rate panels.
    /// </summary>
    void Start() {
        // Sum total Stars collected
        Vector2 totals = GetTotalStarsLevels();
        GameManager.State.TotalStars  = (int)totals.x;
        GameManager.State.TotalLevels = (int)totals.y;

        // Set Current Language
        I2.Loc.LocalizationManager.CurrentLanguage = GameManager.State.Language;

        // Hidden here; LateUpdate decides each frame whether the hint should appear.
        panels.startHere.SetActive(false);

        #region Panel Preview and Config
        uibuttons.previewClose.onClick.AddListener(() => ClosePreviewPanel());
        uibuttons.configClose.onClick.AddListener(() => CloseConfigPanel());
        uibuttons.closeShop.onClick.AddListener(() => CloseShopPanel());
        uibuttons.preview.onClick.AddListener( () => {
            StartCoroutine(LoadSceneAsync("LevelSelect"));
        });
        uibuttons.config.onClick.AddListener( () => {
            ShowConfigPanel();
        });
        uibuttons.credits.onClick.AddListener( () => {
            ShowCreditsPanel();
        });
        uibuttons.backCredits.onClick.AddListener( () => {
            ShowPropsPanel();
        });
        uibuttons.shop.onClick.AddListener( () => {
            ShowShopPanel();
        });
		uibuttons.rate.onClick.AddListener( () => {
			Rate();
		});
		uibuttons.closeRate.onClick.AddListener( () => {
			CloseRatePanel();
		});
        uibuttons.reward.onClick.AddListener( () => {
			ShowRewardPanel();
		});
		uibuttons.closeReward.onClick.AddListener( () => {
			CloseRewardPanel();
		});
        uibuttons.unlockIsland.onClick.AddListener(() => {
            UnlockIsland();
        });
        uibuttons.resetProgress.onClick.AddListener(() => {
            ResetProgress();
        });
        uibuttons.closeProgress.onClick.AddListener(() => {
            CloseProgress();
        });
        uibuttons.confirmProgress.onClick.AddListener(() => {
            ConfirmProgress();
        });
        uibuttons.music.onClick.AddListener(() => {
            MusicOnOff();
        });
        // Without shadow support no listener is added, so the button does nothing, shows the
        // disabled icon and reveals the explanatory label.
        if(GameManager.State.SupportsShadow){
            labels.shadowSupport.gameObject.SetActive(false);
            uibuttons.shadow.onClick.AddListener(() => {
                ShadowOnOff();
            });
            if(GameManager.State.ShadowOnOff) 
            	uibuttons.shadow.GetComponent<Image>().sprite = icons.on;
            else 
            	uibuttons.shadow.GetComponent<Image>().sprite = icons.off;
        }
        else{
            labels.shadowSupport.gameObject.SetActive(true);
            uibuttons.shadow.GetComponent<Image>().sprite = icons.disable;
        }
        uibuttons.language.onClick.AddListener(() => {
            SetLanguage();
        });
        #endregion

        // Save default stage description
        stageDesc = labels.stageDesc.text;
        
        // Show Stars and Medals
        labels.stars.text  = GameManager.State.TotalStars+"";
        labels.medals.text = GameManager.State.TotalMedals+"";
        
        ShowButtons();

        // Show the Menu on Top and Bottom
        ShowMenu();

            // Check if GoToTheShop
        if(GameManager.State.GoToTheShop)
            ShowShopPanel();
        else{
            // LateUpdate keeps the menus hidden and clicks blocked for as long as the reward panel
            // stays active.
            panels.reward.SetActive(true);
            GameManager.State.RateTime++;
            if(GameManager.State.RateTime>10)
                ShowRatePanel();
        }
    }

    /// <summary>
    /// Spends medals to unlock the current island, e.g. MedalsToUnlock 5 with TotalMedals 7 unlocks
    /// it and leaves 2; with too few medals it opens the shop instead.
    /// </summary>
    private void UnlockIsland(){
        if(GameManager.State.Islands[GameManager.State.CurrentIslandID].MedalsToUnlock <= GameManager.State.TotalMedals){
            GameManager.State.Islands[GameManager.State.CurrentIslandID].Unlock = true;
            GameManager.State.TotalMedals -= GameManager.State.Islands[GameManager.State.CurrentIslandID].MedalsToUnlock;
            // Stage IdWorld is compared with the island index plus one, so island 0 unlocks the
            // first stage whose IdWorld is 1.
            int island = GameManager.State.Stages.FindIndex(item => item.IdWorld.Equals(GameManager.State.CurrentIslandID+1));
            GameManager.State.Stages[island].Unlock = true;
            // Passing true makes GetComponentsInChildren include inactive objects, so colliders
            // under disabled children are found and switched back on.
            Collider[] cols = islandPicker.itemIslands[GameManager.State.CurrentIslandID].GetComponentsInChildren<Collider>(true);
            foreach(Collider col in cols)
                col.gameObject.SetActive(true);
            // Retints the stage buttons so the newly unlocked stage shows its state.
            ShowButtons();
        }
        else{
            ShowShopPanel();
        }
    }

    /// <summary>
    /// Shows the start hint unless the "Level-0-1" entry exists and is complete; if no such entry
    /// exists the hint is shown.
    /// </summary>
    private void ShowStartHere(){
        int index = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals("Level-0-1"));
        if(index >= 0 && GameManager.State.LevelProps[index].LevelComplete)
            return;
        panels.startHere.SetActive(true);
    }
    #endregion
    #region Show Rate Panel

    /// <summary>
    /// HideMenu(true) also sets panelIsActive, so map clicks stop while the panel is open.
    /// </summary>
    private void ShowRatePanel(){
		HideMenu(true);
		panels.rate.SetActive(true);
		GUIAnimSystem.Instance.MoveInAll();
	}

	/// <summary>
	/// Resetting RateTime to 0 means the panel returns after eleven more visits; ShowMenu runs
	/// after 0.5 s, letting the move-out animation finish before the panel is deactivated.
	/// </summary>
	private void CloseRatePanel(){
		GameManager.State.RateTime = 0;
		GUIAnimSystem.Instance.MoveOutAll();
		Invoke("ShowMenu", 0.5f);
	}

    #endregion
    #region Show Reward Panel

    /// <summary>
    /// The reward panel may have an Init receiver; DontRequireReceiver avoids an error if it has
    /// none.
    /// </summary>
    private void ShowRewardPanel(){
		HideMenu(true);
		panels.reward.SetActive(true);
		GUIAnimSystem.Instance.MoveInAll();
		panels.reward.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Uses ShowMenu2 because ShowMenu leaves the reward panel active and LateUpdate would keep
	/// hiding the menu.
	/// </summary>
	private void CloseRewardPanel(){
        StartCoroutine("ShowMenu2");
	}


    #endregion
    #region Rate
    /// <summary>
    /// Opens the store page for the app, then closes the panel.
    /// </summary>
    private void Rate() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.fenterio.pepelineadventures");
        CloseRatePanel();
        // Set after CloseRatePanel so its reset to 0 is overwritten; from -99999 the visit counter
        // needs far more visits to pass 10 again.
        GameManager.State.RateTime = -99999;
    }
    #endregion
    #region GetTotalStarsLevels
    /// <summary>
    /// Returns summed stars in x and completed levels in y; e.g. three levels with 3, 2 and 0
    /// stars, the first two complete, give (5, 2).
    /// </summary>
    private Vector2 GetTotalStarsLevels() {
        int stars = 0;
        int levels = 0;
        for(int i=0;i<GameManager.State.LevelProps.Count;i++){
            stars += GameManager.State.LevelProps[i].Stars;
            if(GameManager.State.LevelProps[i].LevelComplete)
                levels++;
        }
        return new Vector2(stars,levels);
    }
    #endregion
    #region SetLanguage
    /// <summary>
    /// Cycles languages in a fixed loop from English to Armenian and back to English, falls back to
    /// English for any unknown value, then applies the choice and saves at once.
    /// </summary>
    private void SetLanguage() {
        AudioManager.Play2D("Click");
        switch(GameManager.State.Language){
            case "English":
                GameManager.State.Language = "Spanish";
                uibuttons.language.GetComponent<Image>().sprite = flags[1];
                break;
            case "Spanish":
                GameManager.State.Language = "Portuguese";
                uibuttons.language.GetComponent<Image>().sprite = flags[2];
                break;
            case "Portuguese":
                GameManager.State.Language = "Russian";
                uibuttons.language.GetComponent<Image>().sprite = flags[3];
                break;
            case "Russian":
                GameManager.State.Language = "French";
                uibuttons.language.GetComponent<Image>().sprite = flags[4];
                break;
            case "French":
                GameManager.State.Language = "German";
                uibuttons.language.GetComponent<Image>().sprite = flags[5];
                break;
            case "German":
                GameManager.State.Language = "Italian";
                uibuttons.language.GetComponent<Image>().sprite = flags[6];
                break;
            case "Italian":
                GameManager.State.Language = "Chinese";
                uibuttons.language.GetComponent<Image>().sprite = flags[7];
                break;
            case "Chinese":
                GameManager.State.Language = "Korean";
                uibuttons.language.GetComponent<Image>().sprite = flags[8];
                break;
            case "Korean":
                GameManager.State.Language = "Japanese";
                uibuttons.language.GetComponent<Image>().sprite = flags[9];
                break;
            case "Japanese":
                GameManager.State.Language = "Arabic";
                uibuttons.language.GetComponent<Image>().sprite = flags[10];
                break;
            case "Arabic":
                GameManager.State.Language = "Armenian";
                uibuttons.language.GetComponent<Image>().sprite = flags[11];
                break;
            case "Armenian":
                GameManager.State.Language = "English";
                uibuttons.language.GetComponent<Image>().sprite = flags[0];
                break;
            default:
                GameManager.State.Language = "English";
                uibuttons.language.GetComponent<Image>().sprite = flags[0];
                break;
            }
        I2.Loc.LocalizationManager.CurrentLanguage = GameManager.State.Language;
        DataManager.Save();
    }

    #endregion
    #region Show Shop Panel
    /// <summary>
    /// The first time the shop opens in this scene with SpendProbability equal to "1", the first
    /// two blocks move down 400 and the next five move up 160 in local units; justOnce stops the
    /// shift from repeating on later openings.
    /// </summary>
    private void ShowShopPanel(){
        if(blocks.Length > 0 && GameManager.State.SpendProbability.Equals("1")  && !justOnce) {
            justOnce = true;
            blocks[0].localPosition -= new Vector3(0,400,0);
            blocks[1].localPosition -= new Vector3(0,400,0);
            blocks[2].localPosition += new Vector3(0,160,0);
            blocks[3].localPosition += new Vector3(0,160,0);
            blocks[4].localPosition += new Vector3(0,160,0);
            blocks[5].localPosition += new Vector3(0,160,0);
            blocks[6].localPosition += new Vector3(0,160,0);
        }

        HideMenu(true);
		panels.shop.SetActive(true);
		GUIAnimSystem.Instance.MoveInAll();
	}

	/// <summary>
	/// ShowMenu, called after 0.5 s, deactivates the shop once the move-out animation has played.
	/// </summary>
	private void CloseShopPanel(){
		GUIAnimSystem.Instance.MoveOutAll();
		Invoke("ShowMenu", 0.5f);
	}
    #endregion
    #region Show / Hide Menu
    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed calls; it clears
    /// panelIsActive and deactivates every modal panel except reward.
    /// </summary>
    private void ShowMenu() {
        panelIsActive = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
        panels.preview.SetActive(false);
        panels.config.SetActive(false);
        panels.shop.SetActive(false);
        panels.rate.SetActive(false);
        panels.loading.SetActive(false);
    }
        
    /// <summary>
    /// Plays the move-out, waits 0.5 s, then returns to the map state like ShowMenu, but also
    /// deactivates the reward panel.
    /// </summary>
    private IEnumerator ShowMenu2() {
        GUIAnimSystem.Instance.MoveOutAll();
        yield return new WaitForSeconds(0.5f);
        panelIsActive = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
        panels.preview.SetActive(false);
        panels.config.SetActive(false);
        panels.shop.SetActive(false);
        panels.rate.SetActive(false);
        panels.reward.SetActive(false);
        panels.loading.SetActive(false);
    }

    /// <summary>
    /// LoadSceneAsync passes false, but LateUpdate stops early during loading anyway because
    /// isLoading is set.
    /// </summary>
    private void HideMenu(bool flag) {
        panelIsActive = flag;
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        panels.startHere.SetActive(false);
    }
    #endregion
    #region Music On/Off
    /// <summary>
    /// Turning sound on restarts the music named after the current island, e.g. island 0 plays
    /// "Level1"; turning it off only changes the flag and icon here.
    /// </summary>
    private void MusicOnOff() {
        AudioManager.Play2D("Click");
        if(GameManager.State.SfxOnOff){
            GameManager.State.SfxOnOff = false;
            uibuttons.music.GetComponent<Image>().sprite = icons.off;
        }
        else{
            GameManager.State.SfxOnOff = true;
            uibuttons.music.GetComponent<Image>().sprite = icons.on;
            AudioManager.PlayLoopBGM("Level" + (GameManager.State.CurrentIslandID + 1));
        }
    }
    /// <summary>
    /// Only flips the saved flag and icon; its listener exists only when shadows are supported.
    /// </summary>
    private void ShadowOnOff() {
        AudioManager.Play2D("Click");
        if(GameManager.State.ShadowOnOff){
            GameManager.State.ShadowOnOff = false;
            uibuttons.shadow.GetComponent<Image>().sprite = icons.off;
        }
        else{
            GameManager.State.ShadowOnOff = true;
            uibuttons.shadow.GetComponent<Image>().sprite = icons.on;
        }
    }
    #endregion
    #region ResetProgress
    /// <summary>
    /// Only swaps the settings view for the confirmation view; nothing is reset until
    /// ConfirmProgress runs.
    /// </summary>
    private void ResetProgress() {
        AudioManager.Play2D("Click");
        panels.props.SetActive(false);
        panels.credits.SetActive(false);
        panels.progressConfirmation.SetActive(true);
    }
    private void CloseProgress() {
        AudioManager.Play2D("Click");
        panels.props.SetActive(true);
        panels.credits.SetActive(false);
        panels.progressConfirmation.SetActive(false);
    }
    /// <summary>
    /// ResetData runs before LoadSceneAsync, whose DataManager.Save then stores the reset state
    /// before the World scene reloads.
    /// </summary>
    private void ConfirmProgress() {
        AudioManager.Play2D("Click");
        GetComponent<GameReset>().ResetData();
        panels.config.SetActive(false);
        StartCoroutine(LoadSceneAsync("World"));
    }
    #endregion
    #region Credits
    /// <summary>
    /// Credits and the settings props view replace each other inside the config panel.
    /// </summary>
    private void ShowCreditsPanel() {
        AudioManager.Play2D("Click");
        panels.props.SetActive(false);
        panels.credits.SetActive(true);
        panels.progressConfirmation.SetActive(false);
    }
    private void ShowPropsPanel() {
        AudioManager.Play2D("Click");
        panels.props.SetActive(true);
        panels.credits.SetActive(false);
        panels.progressConfirmation.SetActive(false);
    }
    #endregion
    #region ShowConfigPanel
    /// <summary>
    /// Syncs the sound, shadow and language icons with the saved state before the panel is shown.
    /// </summary>
    private void ShowConfigPanel() {

        panels.props.SetActive(true);
        panels.credits.SetActive(false);
        panels.progressConfirmation.SetActive(false);

        if(GameManager.State.SfxOnOff)
            uibuttons.music.GetComponent<Image>().sprite = icons.on;
        else
            uibuttons.music.GetComponent<Image>().sprite = icons.off;
        if(!GameManager.State.SupportsShadow)
            uibuttons.shadow.GetComponent<Image>().sprite = icons.disable;
        else if(GameManager.State.ShadowOnOff)
            uibuttons.shadow.GetComponent<Image>().sprite = icons.on;
        else
            uibuttons.shadow.GetComponent<Image>().sprite = icons.off;
        // Flag indices must match the order used in SetLanguage.
        switch(GameManager.State.Language){
            case "English":
                uibuttons.language.GetComponent<Image>().sprite = flags[0];
                break;
            case "Spanish":
                uibuttons.language.GetComponent<Image>().sprite = flags[1];
                break;
            case "Portuguese":
                uibuttons.language.GetComponent<Image>().sprite = flags[2];
                break;
            case "Russian":
                uibuttons.language.GetComponent<Image>().sprite = flags[3];
                break;
            case "French":
                uibuttons.language.GetComponent<Image>().sprite = flags[4];
                break;
            case "German":
                uibuttons.language.GetComponent<Image>().sprite = flags[5];
                break;
            case "Italian":
                uibuttons.language.GetComponent<Image>().sprite = flags[6];
                break;
            case "Chinese":
                uibuttons.language.GetComponent<Image>().sprite = flags[7];
                break;
            case "Korean":
                uibuttons.language.GetComponent<Image>().sprite = flags[8];
                break;
            case "Japanese":
                uibuttons.language.GetComponent<Image>().sprite = flags[9];
                break;
            case "Arabic":
                uibuttons.language.GetComponent<Image>().sprite = flags[10];
                break;
            case "Armenian":
                uibuttons.language.GetComponent<Image>().sprite = flags[11];
                break;
            default:
                uibuttons.language.GetComponent<Image>().sprite = flags[0];
                break;
        }

        // Show Panel
        HideMenu(true);
        panels.config.SetActive(true);
        // Animates only this panel's GAui, while the other panels use GUIAnimSystem.MoveInAll.
        panels.config.GetComponent<GAui>().MoveIn();
    }

    /// <summary>
    /// ShowMenu runs 0.5 s later and deactivates the config panel after its move-out.
    /// </summary>
    private void CloseConfigPanel() {
        panels.config.GetComponent<GAui>().MoveOut();
        Invoke("ShowMenu",0.5f);
    }
    /// <summary>
    /// Hides the config panel at once, with no animation.
    /// </summary>
    private void HideConfigPanel() {
        ShowMenu();
        panels.config.SetActive(false);
    }
    #endregion
    #region LoadScene, Buttons

    /// <summary>
    /// Marks loading so LateUpdate does nothing, clears GoToTheShop and saves, fades the camera
    /// fully dark over one second, then loads the scene.
    /// </summary>
    private IEnumerator LoadSceneAsync(string scene) {
        isLoading = true;
        HideMenu(false);

        GameManager.State.GoToTheShop = false;
        DataManager.Save();

        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(1.0f,1.0f);

        panels.loading.SetActive(true);

        yield return new WaitForSeconds(1);
        // Activation is held back so the scene only switches after loading has finished.
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        async.allowSceneActivation = false;
        // Unity stops progress at 0.9 while allowSceneActivation is false, so this loop ends when
        // loading is done.
        while (async.progress < 0.9f) {
            yield return null;
        }
        async.allowSceneActivation = true;
    }

    /// <summary>
    /// Walks the buttons with an index into Stages: locked stages are left alone, completed ones
    /// get a green tint, and unlocked but unfinished ones get a blue tint and a pulse effect.
    /// </summary>
    private void ShowButtons() {
        int index = 0;
        foreach(Transform button in buttons) {
            if(GameManager.State.Stages[index].Unlock) {
                Renderer[] rs = button.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs) {
                    // Only renderers named "Button" are tinted; renderer.material gives each
                    // renderer its own material instance, so other buttons keep their colour.
                    if(r.name.Equals("Button")){
                        if(GameManager.State.Stages[index].Completed){
                            r.material.SetColor("_Color", new Color(0,1,0,1));
                        }
                        else{
                            r.material.SetColor("_Color", new Color(0.27f,0.64f,1f,1));
                            // instancia efeito de pulso
                            GameObject pulse = Instantiate(buttonFX,UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                            // Parented after instancing at the origin, then placed 0.2 above the
                            // button in its local space.
                            pulse.transform.parent = button;
                            pulse.transform.localPosition = new Vector3(0,0.2f,0);
                            pulse.transform.localRotation = UnityEngine.Quaternion.identity;
                        }
                    }
                }
            }
            index++;
        }
    }
    /// <summary>
    /// Same tinting as ShowButtons, but it yields between buttons so they appear one at a time with
    /// a sound.
    /// </summary>
    private IEnumerator ShowButtons2() {
        int index = 0;
        foreach(Transform button in buttons) {
            if(GameManager.State.Stages[index].Unlock) {
                Renderer[] rs = button.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs) {
                    if(r.name.Equals("Button")){
                        if(GameManager.State.Stages[index].Completed)
                            r.material.SetColor("_Color", new Color(0,1,0,1));
                        else{
                            r.material.SetColor("_Color", new Color(0.27f,0.64f,1f,1));
                            // instancia efeito de pulso
                            GameObject pulse = Instantiate(buttonFX,UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                            pulse.transform.parent = button;
                            pulse.transform.localPosition = new Vector3(0,0.2f,0);
                            pulse.transform.localRotation = UnityEngine.Quaternion.identity;
                        }
                    }
                }
            }
            index++;
            if(waitForSeconds>0) AudioManager.Play2D("Plup");
            yield return new WaitForSeconds(waitForSeconds);
        }
    }
    #endregion
    #region LateUpdate
    /// <summary>
    /// Its itemIslands list is indexed by CurrentIslandID in UnlockIsland.
    /// </summary>
    public AnimatedPicker islandPicker;
    /// <summary>
    /// Set by LoadSceneAsync; after that LateUpdate returns at once.
    /// </summary>
    private bool isLoading;
    private bool justOnce = false;
    /// <summary>
    /// Per frame: medal label, start hint, island overlays, Escape, reward lock, then map clicks,
    /// which are skipped while a panel is active.
    /// </summary>
    void LateUpdate() {
        if(isLoading)
            return;

        // Update Medals
        labels.medals.text  = GameManager.State.TotalMedals+"";
        
        // The hint can only appear on island 0 with no modal panel open; -1 is treated as no
        // island, so Islands is not indexed.
        if(GameManager.State.CurrentIslandID==-1 || GameManager.State.CurrentIslandID>0 || panels.config.activeSelf || 
           panels.rate.activeSelf || panels.preview.activeSelf || panels.shop.activeSelf){
            panels.startHere.SetActive(false);
        }
        else{
            ShowStartHere();
        }
        
        if(panels.config.activeSelf || panels.rate.activeSelf || panels.preview.activeSelf || panels.shop.activeSelf){
            panels.comingsoon.SetActive(false);
            panels.locked.SetActive(false);
        }
        else{
            if(GameManager.State.CurrentIslandID==-1){
                panels.comingsoon.SetActive(false);
                panels.locked.SetActive(false);
            }
            else{
                // Coming soon takes priority over locked; the activeSelf checks start the fade
                // only when an overlay goes from hidden to shown, not every frame.
                if(GameManager.State.Islands[GameManager.State.CurrentIslandID].Comingsoon){
                    if(!panels.comingsoon.activeSelf){
                        panels.comingsoon.SetActive(true);
                        // Both overlays use the same coroutine name, so any running fade is
                        // stopped before a new one starts.
                        StopCoroutine("FadeIn");
                        StartCoroutine("FadeIn",panels.comingsoon.GetComponent<CanvasGroup>());
                    }
                    panels.locked.SetActive(false);
                }
                else if(!GameManager.State.Islands[GameManager.State.CurrentIslandID].Unlock){
                    panels.comingsoon.SetActive(false);
                    if(!panels.locked.activeSelf){
                        // Requirements are written only when the locked overlay first appears.
                        labels.requiredStars.text = GameManager.State.Islands[GameManager.State.CurrentIslandID].RequiredStars+"";
                        labels.requiredMedals.text = GameManager.State.Islands[GameManager.State.CurrentIslandID].MedalsToUnlock+"";
                        panels.locked.SetActive(true);
                        StopCoroutine("FadeIn");
                        StartCoroutine("FadeIn",panels.locked.GetComponent<CanvasGroup>());
                    }
                }
                else{
                    panels.comingsoon.SetActive(false);
                    panels.locked.SetActive(false);
                }
            }
        }

        // Escape closes the preview first, otherwise closes any open modal panel, and quits only
        // from the bare map.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(panels.preview.activeSelf){
                ClosePreviewPanel();
            }
            else if(panels.config.activeSelf || panels.shop.activeSelf || panels.rate.activeSelf || panels.reward.activeSelf){
                StartCoroutine("ShowMenu2");
            }
            else{
                Application.Quit();
            }
        }

        // Forces the menus hidden and panelIsActive true every frame while the reward panel is
        // open.
        if(panels.reward.activeSelf){
            HideMenu(true);
        }

        if(panelIsActive) return;

        // Down the Mouse
        if(Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(ray,out hit,1000,stages)) {
                LevelPress(hit.transform);
            }
        }

        // Release the Mouse
        if(Input.GetMouseButtonUp(0)) {
            Ray ray = Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(ray,out hit,1000,stages)) {
                LevelSelect(hit.transform);
            }
            // Always releases the pressed animation and clears lastButton, even after a selection.
            ResetButtons();
        }
        if(Input.GetKeyDown(KeyCode.A)) {
            GUIAnimSystem.Instance.MoveInAll ();
        }
    }

    /// <summary>
    /// Starts transparent, waits 0.5 s, then adds 0.05 alpha per frame, reaching full opacity after
    /// about 20 frames.
    /// </summary>
    private IEnumerator FadeIn(CanvasGroup cg) {
        cg.alpha = 0;
        yield return new WaitForSeconds(0.5f);
        while(cg.alpha<1){
            cg.alpha+=0.05f;
            yield return null;
        }
    }
    #endregion
    #region LevelPress, LevelSelect
    /// <summary>
    /// Stage objects are named with a dash, e.g. "Stage-3", and the part after the first dash is
    /// matched against Stages names to set CurrentStageID.
    /// </summary>
    private void LevelPress(Transform button) {
        if(button.name.Contains("Stage")) {
            string[] stage = button.name.Split("-"[0]);
            GameManager.State.CurrentStageID = GameManager.State.Stages.FindIndex(item => item.Name.Equals(stage[1]));
            button.GetComponent<Animator>().SetTrigger("Press");
            lastButton = button;

            AudioManager.Play2D("Click");
        }
    }
    /// <summary>
    /// Acts only when press and release hit the same button: an unlocked stage loads the
    /// LevelSelect scene, a locked one opens the preview.
    /// </summary>
    private void LevelSelect(Transform button) {
        if(lastButton == button) {
            string[] stage = button.name.Split("-"[0]);
            GameManager.State.CurrentStageID = GameManager.State.Stages.FindIndex(item => item.Name.Equals(stage[1]));
            if(GameManager.State.Stages[GameManager.State.CurrentStageID].Unlock)
                StartCoroutine(LoadSceneAsync("LevelSelect"));
            else
                ShowPreviewPanel();
        } else {
            ResetButtons();
        }
    }
    /// <summary>
    /// The Unity null check also treats a destroyed transform as absent.
    /// </summary>
    private void ResetButtons() {
        if(lastButton) {
            lastButton.GetComponent<Animator>().SetTrigger("Unpress");
            lastButton = null;
        }
    }
    #endregion
    #region Preview Panel
    /// <summary>
    /// Title is the localized "Stage" word plus the stage name; the description's "XXX" is replaced
    /// with the previous stage's name, e.g. CurrentStageID 4 uses Stages[3].Name.
    /// </summary>
    private void ShowPreviewPanel() {
        panelIsActive = true;
        panels.preview.SetActive(true);
		GUIAnimSystem.Instance.MoveInAll();
        labels.stageName.text = I2.Loc.ScriptLocalization.Get("Stage")+" "+GameManager.State.Stages[GameManager.State.CurrentStageID].Name;
        labels.stageDesc.text = labels.stageDesc.text.Replace("XXX",GameManager.State.Stages[GameManager.State.CurrentStageID-1].Name);
    }
    /// <summary>
    /// The panel is deactivated 0.3 s later, after the move-out animation.
    /// </summary>
    private void ClosePreviewPanel() {
        currentPanel = panels.preview;
        GUIAnimSystem.Instance.MoveOutAll();
        Invoke("HidePanel",0.3f);
    }
    /// <summary>
    /// Restores the template so the next preview finds "XXX" again, and re-enables map clicks.
    /// </summary>
    private void HidePanel() {
        panelIsActive = false;
        labels.stageDesc.text = stageDesc;
        currentPanel.SetActive(false);
        currentPanel = null;
    }
    #endregion
}
