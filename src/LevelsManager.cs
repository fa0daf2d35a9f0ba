/*
 * Runs one level scene's HUD. Start reads the current level's record from GameManager.State, fills
 * the labels, sets up the timer and the star or move target, wires the buttons, and schedules the
 * help, hint and stage-banner overlays with Invoke. Update polls the shared flags every frame,
 * counts the timer down, refreshes button states and opens the win or game-over panel. Overlays
 * are closed through ShowTopPanel, ShowMenu, CloseWarning or CloseHelpPanel, which clear IsPaused.
 * Scene changes go through the LoadScene coroutines, which fade out, save and then activate the
 * target scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the in-level HUD and its overlays. GameManager.State carries the shared game state; this
/// class reads flags such as IsGameOver, IsPathComplete and ShowWin each frame and reacts to them.
/// IsPaused is set and cleared by the panel methods here, so every panel that sets it needs a
/// matching path that clears it.
/// </summary>
public class LevelsManager : MonoBehaviour
{
    public HudLabels labels = new HudLabels();
    public PanelObjects panels = new PanelObjects();
    public ButtonRefs buttons = new ButtonRefs();
    public IconSprites icons = new IconSprites();
    public StatusBars bars = new StatusBars();

    public List<GameObject> stars;
    public List<Sprite> flags;

    /// <summary>
    /// True only when the level has a positive TargetTime; Update runs the countdown only while
    /// this is set.
    /// </summary>
    private bool byTime;
    /// <summary>
    /// Seconds left on the level timer. Start, Hint and Restart(true) each refill it from
    /// TargetTime, and Update subtracts frame time from it.
    /// </summary>
    private float solveTime;
    private TileManager tileManager;
    private bool nextIsNewStage;
    /// <summary>
    /// The overlay that ShowTopPanel deactivates when a panel closes. ShowAdPanel and ShowHintPanel
    /// both set it to the hint panel.
    /// </summary>
    private GameObject currentPanel;
    /// <summary>
    /// The best star count stored for this level before play begins, shown in the stars bar in star
    /// mode.
    /// </summary>
    private int lastLevelStars;
    /// <summary>
    /// Set by ShowWinPanel from GetNextLevelName. It is either a level name or one of the scene
    /// names "World" and "LevelSelect".
    /// </summary>
    private string nextLevel;
    /// <summary>
    /// Makes Update open the win panel only once, even though GameManager.State.ShowWin stays set.
    /// </summary>
    private bool isWinPanelShowed;
    /// <summary>
    /// Set once the BlinkTimer coroutine is running, so Update does not start a second copy each
    /// frame.
    /// </summary>
    private bool blinkTimer;
    /// <summary>
    /// The timer label's font size read in Start. Hint and Restart(true) restore it after
    /// BlinkTimer has enlarged the text.
    /// </summary>
    private int timeFontSize;
    /// <summary>
    /// Set by both LoadScene coroutines and never cleared, because the scene is replaced. It blocks
    /// Escape handling, focus-loss pausing and the frame-rate warning during the transition.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// The move target for a win: the number of hint steps in the level data, plus one for
    /// Level-0-6.
    /// </summary>
    private int targetMoves;
    /// <summary>
    /// The GameRestarts count at which the hint panel opens on load or restart. ShowHintPanel
    /// resets it to 5, and CloseHelpPanel lowers it to 1 on some tutorial levels.
    /// </summary>
    public int restartsToShowHint = 5;
    private CBIManager cbiManager;
    /// <summary>
    /// Result of the interstitial request made in Start. Only the string overload of LoadScene
    /// reads it, to show the ad before changing scene.
    /// </summary>
    private bool adStatus;
    /// <summary>
    /// Lets CloseHelpPanel lower restartsToShowHint only once for the lifetime of this component.
    /// </summary>
    private bool needHelpOnlyOnceClosePanel;
    /// <summary>
    /// Set by Restart and cleared when the next help, hint or stage-banner panel runs, so the
    /// frame-rate warning stays quiet during a restart.
    /// </summary>
    private bool isRestarting;
    /// <summary>
    /// Once set, Update stops checking whether the current tutorial level should offer the hint
    /// panel.
    /// </summary>
    private bool needHelpOnlyOnceUpdate;

    public void Awake()
    {
        // The GUI animation settings are applied only when this component is enabled. Save data is
        // loaded in every case.
        if (enabled)
        {
            GUIAnimSystem.Instance.m_AutoAnimation = false;
            GUIAnimSystem.Instance.m_GUISpeed = 4f;
        }

        DataManager.Load();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Watches the smoothed frame rate while shadows are on. It starts after a 5 second settling
    /// delay and samples every 0.1 s. When the rate drops below 16 fps, it pauses play and slides
    /// in the shadow warning.
    /// </summary>
    private IEnumerator CheckFPS()
    {
        yield return new WaitForSeconds(5f);
        while (GameManager.State.ShadowOnOff)
        {
            // Frames per second from the smoothed frame time. For example, a 0.08 s
            // smoothDeltaTime gives 12.5 fps, which is below the threshold.
            var fps = 1f / Time.smoothDeltaTime;
            // The warning waits only while the tutorial help panel shows, so it never stacks on
            // top of help. panels.warning != null stops the warning from being shown again after
            // CloseWarning destroys it.
            if (fps < 16f && !GameManager.State.IsPaused && !GameManager.State.IsPathComplete && !GameManager.State.IsGameOver
                && !GameManager.State.IsHintMode && !(panels.help && panels.help.activeSelf) && panels.warning != null && !isLoading && !isRestarting)
            {
                // Start counts this value down by one per level load and starts the frame-rate
                // check only when it is at or below zero. Setting it to 16 means the next 16 loads
                // skip the check, and the 17th runs it again.
                GameManager.State.Hints = 16;
                panels.top.SetActive(false);
                panels.bottom.SetActive(false);
                GameManager.State.IsPaused = true;
                panels.warning.SetActive(true);
                GUIAnimSystem.Instance.MoveIn(panels.warning.transform, true);
            }
            yield return new WaitForSeconds(.1f);
        }
    }

    /// <summary>
    /// The warning's OK button turns shadows off first and then closes the warning the same way as
    /// its close button.
    /// </summary>
    private void OkWarning()
    {
        ShadowOnOff();
        CloseWarning();
    }

    /// <summary>
    /// The warning is destroyed rather than hidden, so it can appear at most once per scene load.
    /// Clearing IsPaused here is its only unpause path.
    /// </summary>
    private void CloseWarning()
    {
        // The string overload is needed because CheckFPS was started by name, and only that form
        // can stop it.
        StopCoroutine("CheckFPS");
        Destroy(panels.warning);
        GameManager.State.IsPaused = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
    }

    /// <summary>
    /// Runs as a coroutine. Nothing below the one second fade wait, including the button listeners,
    /// is in place until that wait ends.
    /// </summary>
    private IEnumerator Start()
    {
        // Shadows are turned off on the tagged Light when the player has disabled them or the
        // device does not support them.
        if (!GameManager.State.ShadowOnOff || !GameManager.State.SupportsShadow)
        {
            GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows = LightShadows.None;
        }

        cbiManager = GameObject.Find("CBIManager").GetComponent<CBIManager>();
        if (cbiManager != null)
        {
            // The interstitial is requested on about half of level loads.
            if(UnityEngine.Random.value >= 0.5f)
            {
            adStatus = cbiManager.RequestInterstitial();
        }            
        }

        if (!GameManager.State.SupportsShadow)
        {
            Destroy(panels.warning);
        }
        else
        {
            if (GameManager.State.ShadowOnOff)
            {
                // The frame-rate check is armed only when the countdown in Hints has reached zero.
                // The counter is decremented on every load that has shadows on.
                if (GameManager.State.Hints <= 0)
                {
                    StartCoroutine("CheckFPS");
                    buttons.okWarning.onClick.AddListener(OkWarning);
                    buttons.closeWarning.onClick.AddListener(CloseWarning);
                }
                GameManager.State.Hints--;
            }
            else
            {
                Destroy(panels.warning);
            }
        }

        // Every overlay and both HUD bars stay hidden while the camera fades in from black over
        // one second.
        HideAll();
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(1f, 1f);
        yield return new WaitForSeconds(1f);

        foreach (var star in stars)
        {
            star.SetActive(false);
        }

        // Each level load counts as a restart. For example, arriving with 4 makes it 5, which
        // meets the default restartsToShowHint of 5, so the hint panel is scheduled below.
        GameManager.State.GameRestarts++;

        targetMoves = GameManager.State.Levels[GameManager.State.CurrentLevelID].Hints.Count;

        if (GameManager.State.CurrentLevelName == "Level-0-6")
        {
            targetMoves++;
        }

        // Level names have the form "Level-<stage>-<number>". nameParts[1] indexes Stages and
        // nameParts[2] is shown as written. A name without two dashes throws here.
        var nameParts = GameManager.State.CurrentLevelName.Split('-');

        labels.levelName.text = ScriptLocalization.Get("Stage") + " " + GameManager.State.Stages[int.Parse(nameParts[1])].Name +
            "\n" + ScriptLocalization.Get("Level") + " " + nameParts[2];
        labels.targetMoves.text = targetMoves + string.Empty;

        // A positive TargetTime turns on the countdown bar and timer. Otherwise the bar stays
        // hidden and byTime remains false.
        if (GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime > 0)
        {
            bars.time.SetActive(true);
            solveTime = GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime;
            timeFontSize = labels.targetTime.fontSize;
            byTime = true;
        }
        else
        {
            bars.time.SetActive(false);
        }

        // Star-mode levels reset the stars earned this run and show the stored best in place of
        // the move target.
        if (GameManager.State.Levels[GameManager.State.CurrentLevelID].IsStarMode)
        {
            GameManager.State.CurrentLevelStars = 0;
            lastLevelStars = GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars;
            bars.target.SetActive(false);
            bars.stars.SetActive(true);
            labels.stars.text = lastLevelStars + string.Empty;
        }
        else
        {
            bars.target.SetActive(true);
            bars.stars.SetActive(false);
        }

        // restart and restart2 reset the level in place. winRestart and goRestart pass false,
        // which reloads the whole scene.
        buttons.restart.onClick.AddListener(() => Restart(true));
        buttons.restart2.onClick.AddListener(() => Restart(true));
        // The lambda reads tileManager at click time, so assigning it near the end of Start is
        // enough.
        buttons.undo.onClick.AddListener(() => tileManager.Undo());
        buttons.winRestart.onClick.AddListener(() => Restart(false));
        buttons.next.onClick.AddListener(LoadNextLevel);
        buttons.home.onClick.AddListener(() => StartCoroutine(LoadScene("LevelSelect")));
        buttons.levelSelect.onClick.AddListener(() => StartCoroutine(LoadScene("LevelSelect")));
        buttons.levels.onClick.AddListener(() => StartCoroutine(LoadScene("World")));
        buttons.pause.onClick.AddListener(Pause);
        buttons.resume.onClick.AddListener(Resume);
        buttons.hint2.onClick.AddListener(Hint2);
        // The hint and goHint buttons call Hint with its default argument, which spends one of the
        // player's hints.
        buttons.hint.onClick.AddListener(() => Hint());
        buttons.hintClose.onClick.AddListener(CloseHintPanel);
        buttons.adClose.onClick.AddListener(CloseAdPanel);
        buttons.goShop.onClick.AddListener(GoToTheShop);
        buttons.goShopClose.onClick.AddListener(CloseShopPanel);
        buttons.goLevels.onClick.AddListener(() => StartCoroutine(LoadScene("LevelSelect")));
        buttons.goRestart.onClick.AddListener(() => Restart(false));
        buttons.goHint.onClick.AddListener(() => Hint());
        buttons.music.onClick.AddListener(MusicOnOff);
        buttons.music.GetComponent<Image>().sprite = GameManager.State.SfxOnOff ? icons.on : icons.off;
        buttons.language.onClick.AddListener(SetLanguage);
        // On devices without shadow support, the shadow button gets the disabled icon and no
        // listener, so it does nothing.
        if (!GameManager.State.SupportsShadow)
        {
            labels.shadowSupport.gameObject.SetActive(true);
            buttons.shadow.GetComponent<Image>().sprite = icons.disable;
        }
        else
        {
            labels.shadowSupport.gameObject.SetActive(false);
            buttons.shadow.onClick.AddListener(ShadowOnOff);
            if (GameManager.State.ShadowOnOff)
            {
                buttons.shadow.GetComponent<Image>().sprite = icons.on;
            }
            else
            {
                buttons.shadow.GetComponent<Image>().sprite = icons.off;
            }
        }
        buttons.helpClose.onClick.AddListener(CloseHelpPanel);
        // Tutorial panels wait 3.5 s, or 0.5 s when CameraAnimation is on. The hint panel takes
        // priority over the help panel when enough restarts have built up.
        var showTime = 3.5f;
        if (GameManager.State.CameraAnimation)
        {
            showTime = .5f;
        }
        if (GameManager.State.GameRestarts >= restartsToShowHint)
        {            
            Invoke("ShowHintPanel", showTime);
        }
        else
        if (panels.help != null && !GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].LevelComplete)
        {
            Invoke("ShowHelpPanel", showTime);
        }
        tileManager = GameObject.FindWithTag("TileManager").GetComponent<TileManager>();
        // The stage/level banner uses its own delay: 3 s, or immediately when CameraAnimation is
        // on.
        showTime = 3f;
        if (GameManager.State.CameraAnimation)
        {
            showTime = 0;
        }
        Invoke("ShowStageLevel", showTime);

    }

    /// <summary>
    /// The shop request is passed to the World scene through the shared GoToTheShop flag.
    /// </summary>
    private void GoToTheShop()
    {
        GameManager.State.GoToTheShop = true;
        StartCoroutine(LoadScene("World"));
    }

    /// <summary>
    /// Maps each tutorial level to a help page index from 0 to 8. On any other level it destroys
    /// the help panel, so the panels.help checks elsewhere treat it as absent for the rest of the
    /// scene.
    /// </summary>
    private void ShowHelpPanel()
    {
        isRestarting = false;
        // If another overlay is already pausing play, such as the frame-rate warning, the help
        // panel is skipped and left in place.
        if (GameManager.State.IsPaused)
        {
            return;
        }

        var panelId = -1;

        switch (GameManager.State.CurrentLevelName)
        {
            case "Level-0-1":
                panelId = 0;
                break;
            case "Level-0-2":
                panelId = 1;
                break;
            case "Level-0-3":
                panelId = 2;
                break;
            case "Level-0-4":
                panelId = 3;
                break;
            case "Level-0-5":
                panelId = 4;
                break;
            case "Level-0-6":
                panelId = 5;
                break;
            case "Level-0-13":
                panelId = 6;
                break;
            case "Level-1-4":
                panelId = 7;
                break;
            case "Level-1-11":
                panelId = 8;
                break;
        }

        if (panelId == -1)
        {
            Destroy(panels.help);
            return;
        }

        GameManager.State.IsPaused = true;
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        panels.help.SetActive(true);
        GUIAnimSystem.Instance.MoveIn(panels.help.transform, true);
        HelpManager.ShowHelp(panelId);
    }

    /// <summary>
    /// The help panel is destroyed, so it shows at most once per scene load. On most tutorial
    /// levels a free hint follows, with Hint(false) not spending AvailableHints.
    /// </summary>
    private void CloseHelpPanel()
    {
        Destroy(panels.help);
        GameManager.State.IsPaused = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);

        switch (GameManager.State.CurrentLevelName)
        {
            case "Level-0-1":
                Hint(false);
                break;
            case "Level-0-2":
                Hint(false);
                break;
            case "Level-0-3":
                Hint(false);
                break;
            case "Level-0-4":
                // On Levels 0-4 to 0-6, closing help makes the next restart open the hint panel,
                // because GameRestarts will be at least 1. This happens once per component
                // lifetime.
                if (!needHelpOnlyOnceClosePanel)
                {
                    restartsToShowHint = 1;
                    needHelpOnlyOnceClosePanel = true;
                }
                break;
            case "Level-0-5":
                if (!needHelpOnlyOnceClosePanel)
                {
                    restartsToShowHint = 1;
                    needHelpOnlyOnceClosePanel = true;
                }
                break;
            case "Level-0-6":
                if (!needHelpOnlyOnceClosePanel)
                {
                    restartsToShowHint = 1;
                    needHelpOnlyOnceClosePanel = true;
                }
                break;
            case "Level-0-13":
                Hint(false);
                break;
            case "Level-1-4":
                Hint(false);
                break;
            case "Level-1-11":
                Hint(false);
                break;
        }
    }

    /// <summary>
    /// help, stageLevel and warning can already have been destroyed, so they are checked before
    /// use. The other panels are expected to exist for the whole scene.
    /// </summary>
    private void HideAll()
    {
        panels.win.SetActive(false);
        panels.pause.SetActive(false);
        panels.hint.SetActive(false);
        panels.gameOver.SetActive(false);
        panels.ad.SetActive(false);
        panels.goShop.SetActive(false);
        panels.loading.SetActive(false);
        if (panels.help && panels.help.activeSelf)
        {
            panels.help.SetActive(false);
        }
        if (panels.stageLevel)
        {
            panels.stageLevel.SetActive(false);
        }
        if (panels.warning)
        {
            panels.warning.SetActive(false);
        }
        HideStagePanel();
    }

    /// <summary>
    /// Only the SfxOnOff flag and the icon change here. The click sound plays before the toggle, so
    /// it uses the old setting.
    /// </summary>
    private void MusicOnOff()
    {
        AudioManager.Play2D("Click");
        if(GameManager.State.SfxOnOff)
        {
            GameManager.State.SfxOnOff = false;
            buttons.music.GetComponent<Image>().sprite = icons.off;
        }
        else
        {
            GameManager.State.SfxOnOff = true;
            buttons.music.GetComponent<Image>().sprite = icons.on;
        }
    }

    /// <summary>
    /// The tagged Light is looked up on each toggle. Turning shadows on sets hard shadows.
    /// </summary>
    private void ShadowOnOff()
    {
        AudioManager.Play2D("Click");
        if (GameManager.State.ShadowOnOff)
        {
            GameManager.State.ShadowOnOff = false;
            buttons.shadow.GetComponent<Image>().sprite = icons.off;
            GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows = LightShadows.None;
        }
        else
        {
            GameManager.State.ShadowOnOff = true;
            buttons.shadow.GetComponent<Image>().sprite = icons.on;
            GameObject.FindGameObjectWithTag("Light").GetComponent<Light>().shadows = LightShadows.Hard;
        }
    }

    /// <summary>
    /// Cycles through twelve languages in a fixed order and wraps back to English. An unknown value
    /// also resets to English. The flags list must hold at least twelve sprites, in the same order
    /// as in Pause.
    /// </summary>
    private void SetLanguage()
    {
        AudioManager.Play2D("Click");

        switch (GameManager.State.Language)
        {
            case "English":
                GameManager.State.Language = "Spanish";
                buttons.language.GetComponent<Image>().sprite = flags[1];
                break;
            case "Spanish":
                GameManager.State.Language = "Portuguese";
                buttons.language.GetComponent<Image>().sprite = flags[2];
                break;
            case "Portuguese":
                GameManager.State.Language = "Russian";
                buttons.language.GetComponent<Image>().sprite = flags[3];
                break;
            case "Russian":
                GameManager.State.Language = "French";
                buttons.language.GetComponent<Image>().sprite = flags[4];
                break;
            case "French":
                GameManager.State.Language = "German";
                buttons.language.GetComponent<Image>().sprite = flags[5];
                break;
            case "German":
                GameManager.State.Language = "Italian";
                buttons.language.GetComponent<Image>().sprite = flags[6];
                break;
            case "Italian":
                GameManager.State.Language = "Chinese";
                buttons.language.GetComponent<Image>().sprite = flags[7];
                break;
            case "Chinese":
                GameManager.State.Language = "Korean";
                buttons.language.GetComponent<Image>().sprite = flags[8];
                break;
            case "Korean":
                GameManager.State.Language = "Japanese";
                buttons.language.GetComponent<Image>().sprite = flags[9];
                break;
            case "Japanese":
                GameManager.State.Language = "Arabic";
                buttons.language.GetComponent<Image>().sprite = flags[10];
                break;
            case "Arabic":
                GameManager.State.Language = "Armenian";
                buttons.language.GetComponent<Image>().sprite = flags[11];
                break;
            case "Armenian":
                GameManager.State.Language = "English";
                buttons.language.GetComponent<Image>().sprite = flags[0];
                break;
            default:
                GameManager.State.Language = "English";
                buttons.language.GetComponent<Image>().sprite = flags[0];
                break;
        }

        // Pushes the choice to the localization library so ScriptLocalization lookups and
        // localized text switch language.
        LocalizationManager.CurrentLanguage = GameManager.State.Language;
    }

    /// <summary>
    /// Shows the stage/level banner and the HUD bars. The banner slides out after 5 s and is
    /// deactivated 2 s after that, unless CancelInvoke in Restart(true) drops those steps.
    /// </summary>
    private void ShowStageLevel()
    {        
        isRestarting = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
        panels.stageLevel.SetActive(true);
        panels.stageLevel.GetComponent<GAui>().MoveIn();
        Invoke("HideStageLevel", 5f);
    }

    private void HideStageLevel()
    {
        panels.stageLevel.GetComponent<GAui>().MoveOut();
        Invoke("HideStagePanel", 2f);
    }

    private void HideStagePanel()
    {
        panels.stageLevel.SetActive(false);
    }

    /// <summary>
    /// With flag false the hint is free, as tutorials use it. Otherwise one AvailableHints is
    /// spent, or the ad/shop panel opens when none are left. A call made while a hint is already
    /// running does nothing.
    /// </summary>
    private void Hint(bool flag = true)
    {
        if (GameManager.State.IsHintMode)
        {
            return;
        }

        if (flag)
        {
            if (GameManager.State.AvailableHints <= 0)
            {
                ShowAdPanel();
                return;
            }
            GameManager.State.AvailableHints--;
        }
        
        GameManager.State.IsHintMode = true;
        // Starting a hint also rescues a lost level: it clears game-over and path-complete, refills
        // the timer and brings the music back. Update then resumes ticking, and the ad and shop
        // panels slide out.
        GameManager.State.IsGameOver = false;
        GameManager.State.IsPathComplete = false;
        if (GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime > 0)
        {
            solveTime = GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime;
            labels.targetTime.color = Color.white;
            labels.targetTime.fontSize = timeFontSize;
            StopCoroutine("BlinkTimer");
        }
        // When the level was lost, the game-over panel slides out and ShowTopPanel runs 0.25 s
        // later to deactivate it and unpause.
        if (panels.gameOver.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.gameOver.transform, true);
            Invoke("ShowTopPanel", .25f);
            AudioManager.PlayLoopBGM("Level");
        }
        if (panels.ad.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.ad.transform, true);
        }
        if (panels.goShop.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.goShop.transform, true);
        }

        AudioManager.Play2D("Hint");
        tileManager.InitHint();
    }

    /// <summary>
    /// Offers a way to get more hints when the player has none. It shows the ad panel if an ad is
    /// available and the shop panel if not, and in both cases the close button stays visible.
    /// </summary>
    private void ShowAdPanel()
    {
        if (GameManager.State.IsPaused)
        {
            return;
        }
        GameManager.State.IsPaused = true;
        // Pointing currentPanel at the hint panel lets ShowTopPanel deactivate it when this offer
        // closes.
        currentPanel = panels.hint;
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        if (AdsManager.isAdAvailable)
        {
            panels.ad.SetActive(true);
            buttons.adClose.gameObject.SetActive(true);
            GUIAnimSystem.Instance.MoveIn(panels.ad.transform, true);
        }
        else
        {
            panels.goShop.SetActive(true);
            buttons.goShopClose.gameObject.SetActive(true);
            GUIAnimSystem.Instance.MoveIn(panels.goShop.transform, true);
        }
    }

    /// <summary>
    /// The hint panel's own button. It does nothing with zero hints left. Otherwise it spends one,
    /// slides the panels out and lets ShowTopPanel unpause 0.25 s later.
    /// </summary>
    private void Hint2()
    {
        if (GameManager.State.AvailableHints <= 0)
        {
            return;
        }

        AudioManager.Play2D("Hint");
        GUIAnimSystem.Instance.MoveOut(panels.hint.transform, true);
        if (panels.ad.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.ad.transform, true);
        }
        if (panels.goShop.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.goShop.transform, true);
        }
        Invoke("ShowTopPanel", .25f);
        GameManager.State.AvailableHints--;
        GameManager.State.IsHintMode = true;
        tileManager.InitHint();
    }

    /// <summary>
    /// Reloads a scene by build index and shows no interstitial. Both overloads fade to black over
    /// 1 s, save, and wait again. They then hold activation until progress reaches 0.9, where Unity
    /// stops reporting while activation is held back, and only then let the scene switch.
    /// </summary>
    private IEnumerator LoadScene(int buildIndex)
    {
        isLoading = true;
        HideAll();
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(1f, 1f);
        panels.loading.SetActive(true);
        yield return new WaitForSeconds(1f);
        DataManager.Save();
        yield return new WaitForSeconds(1f);
        var async = SceneManager.LoadSceneAsync(buildIndex);
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return null;
        }
        
        async.allowSceneActivation = true;
    }

    /// <summary>
    /// Same sequence as the build-index overload, plus showing the interstitial requested in Start
    /// when that request reported success.
    /// </summary>
    private IEnumerator LoadScene(string levelName)
    {
        isLoading = true;
        HideAll();
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(1f, 1f);
        panels.loading.SetActive(true);
        yield return new WaitForSeconds(1f);
        if (adStatus)
        {
            Debug.Log("AD STATUS: " + cbiManager.ShowInterstitial());            
        }
        DataManager.Save();
        yield return new WaitForSeconds(1f);
        var async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }

    /// <summary>
    /// flag true resets the board in place: it refills the timer, cancels every pending Invoke and
    /// then schedules the next overlay. flag false reloads the scene, and that scene's Start counts
    /// the restart.
    /// </summary>
    private void Restart(bool flag)
    {
        isRestarting = true;
        AudioManager.Play2D("Click");
        GameManager.State.IsHintMode = false;

        if (flag)
        {
            buttons.hint.enabled = true;
            panels.stageLevel.SetActive(false);
            panels.top.SetActive(false);
            panels.bottom.SetActive(false);
            iTween.CameraFadeAdd();
            iTween.CameraFadeFrom(1f, 1f);
            DataManager.Save();
            if (GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime > 0)
            {
                solveTime = GameManager.State.Levels[GameManager.State.CurrentLevelID].TargetTime;
                labels.targetTime.color = Color.white;
                labels.targetTime.fontSize = timeFontSize;
                StopCoroutine("BlinkTimer");
                blinkTimer = false;
            }
            tileManager.ResetTiles();
            // CancelInvoke drops every pending Invoke on this component, including banner hiding
            // and ShowTopPanel. Resume runs after it so that the ShowMenu call it schedules
            // survives and clears IsPaused.
            CancelInvoke();
            Resume();
            // Counted here because the scene is not reloaded. For example, with restartsToShowHint
            // at 1 after a tutorial help panel, the first restart opens the hint panel.
            GameManager.State.GameRestarts++;
            if (GameManager.State.GameRestarts >= restartsToShowHint)
            {
                Invoke("ShowHintPanel", .5f);
            }
            else 
            if (panels.help && !GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].LevelComplete)
            {
                Invoke("ShowHelpPanel", .5f);
            }
            else
            {
                Invoke("ShowStageLevel", 1f);
            }
        }
        else
        {
            StartCoroutine(LoadScene(SceneManager.GetActiveScene().buildIndex));
        }
    }

    /// <summary>
    /// Opens the hint offer together with the ad or shop panel. Those side panels have no close
    /// button here, so the hint panel's close button, through CloseHintPanel, dismisses them all.
    /// </summary>
    private void ShowHintPanel()
    {
        isRestarting = false;
        if (GameManager.State.IsPaused || GameManager.State.IsGameOver || GameManager.State.IsPathComplete)
        {
            return;
        }

        // After the hint panel has shown once, five more restarts are needed before it opens
        // again.
        restartsToShowHint = 5;
        GameManager.State.IsPaused = true;
        currentPanel = panels.hint;
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);

        panels.hint.SetActive(true);
        GUIAnimSystem.Instance.MoveIn(panels.hint.transform, true);

        labels.hintAvailableHints.text = GameManager.State.AvailableHints + string.Empty;

        if (GameManager.State.AvailableHints <= 0)
        {
            buttons.hint2.GetComponent<Image>().sprite = icons.hint2Off;
        }

        if (AdsManager.isAdAvailable)
        {
            panels.ad.SetActive(true);
            buttons.adClose.gameObject.SetActive(false);
            GUIAnimSystem.Instance.MoveIn(panels.ad.transform, true);
        }
        else
        {
            panels.goShop.SetActive(true);
            buttons.goShopClose.gameObject.SetActive(false);
            GUIAnimSystem.Instance.MoveIn(panels.goShop.transform, true);
        }
    }

    /// <summary>
    /// Slides the ad panel out and leaves ShowTopPanel to deactivate it and clear IsPaused once the
    /// animation has had 0.5 s.
    /// </summary>
    private void CloseAdPanel()
    {
        AudioManager.Play2D("Click");
        GUIAnimSystem.Instance.MoveOut(panels.ad.transform, true);
        Invoke("ShowTopPanel", .5f);
    }

    private void CloseShopPanel()
    {
        AudioManager.Play2D("Click");
        GUIAnimSystem.Instance.MoveOut(panels.goShop.transform, true);
        Invoke("ShowTopPanel", .5f);
    }

    /// <summary>
    /// Declining the hint resets GameRestarts to 0, so the five-restart count toward the next hint
    /// offer starts over.
    /// </summary>
    private void CloseHintPanel()
    {
        AudioManager.Play2D("Click");
        GameManager.State.GameRestarts = 0;
        GUIAnimSystem.Instance.MoveOut(panels.hint.transform, true);
        if (panels.ad.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.ad.transform, true);
        }
        if (panels.goShop.activeSelf)
        {
            GUIAnimSystem.Instance.MoveOut(panels.goShop.transform, true);
        }
        Invoke("ShowTopPanel", 1f);
    }

    /// <summary>
    /// The common unpause path for the hint, ad, shop and game-over overlays. It deactivates
    /// whichever of them is still active and brings the HUD bars back.
    /// </summary>
    private void ShowTopPanel()
    {
        if (currentPanel)
        {
            currentPanel.SetActive(false);
        }
        if (panels.ad.activeSelf)
        {
            panels.ad.SetActive(false);
        }
        if (panels.goShop.activeSelf)
        {
            panels.goShop.SetActive(false);
        }
        if (panels.gameOver.activeSelf)
        {
            panels.gameOver.SetActive(false);
        }
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
        GameManager.State.IsPaused = false;
    }

    /// <summary>
    /// For a real level name, it looks up that level's indices by name and returns the world's
    /// shared level scene, "Level" followed by IdWorld, so IdWorld 2 gives "Level2". Scene names
    /// pass through unchanged. FindIndex yields -1 when no entry has the name.
    /// </summary>
    private string SetNextSceneName()
    {
        if (!nextLevel.Equals("World") && !nextLevel.Equals("LevelSelect"))
        {
            GameManager.State.CurrentLevelID = GameManager.State.Levels.FindIndex(item => item.Name.Equals(GameManager.State.CurrentLevelName));
            GameManager.State.CurrentLevelPropsID = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(GameManager.State.CurrentLevelName));
            return "Level" + GameManager.State.Stages[GameManager.State.CurrentStageID].IdWorld;
        }
        return nextLevel;
    }

    private void LoadNextLevel()
    {        
        AudioManager.Play2D("Click");
        GameManager.State.GameRestarts = 0;
        GameManager.State.IsHintMode = false;
        // This must run before SetNextSceneName, which looks up the new level by CurrentLevelName.
        // When nextLevel is "World" or "LevelSelect", that scene name is what gets stored.
        GameManager.State.CurrentLevelName = nextLevel;        
        
        StartCoroutine(LoadScene(SetNextSceneName()));
    }

    /// <summary>
    /// Hides every overlay, shows the pause menu and updates the language button so it shows the
    /// flag for the current language.
    /// </summary>
    private void Pause()
    {
        GameManager.State.IsPaused = true;
        HideAll();
        panels.top.SetActive(false);
        panels.bottom.SetActive(false);
        panels.pause.SetActive(true);
        panels.pause.GetComponentInChildren<GAui>().MoveIn();

        switch (GameManager.State.Language)
        {
            case "English":
                buttons.language.GetComponent<Image>().sprite = flags[0];
                break;
            case "Spanish":
                buttons.language.GetComponent<Image>().sprite = flags[1];
                break;
            case "Portuguese":
                buttons.language.GetComponent<Image>().sprite = flags[2];
                break;
            case "Russian":
                buttons.language.GetComponent<Image>().sprite = flags[3];
                break;
            case "French":
                buttons.language.GetComponent<Image>().sprite = flags[4];
                break;
            case "German":
                buttons.language.GetComponent<Image>().sprite = flags[5];
                break;
            case "Italian":
                buttons.language.GetComponent<Image>().sprite = flags[6];
                break;
            case "Chinese":
                buttons.language.GetComponent<Image>().sprite = flags[7];
                break;
            case "Korean":
                buttons.language.GetComponent<Image>().sprite = flags[8];
                break;
            case "Japanese":
                buttons.language.GetComponent<Image>().sprite = flags[9];
                break;
            case "Arabic":
                buttons.language.GetComponent<Image>().sprite = flags[10];
                break;
            case "Armenian":
                buttons.language.GetComponent<Image>().sprite = flags[11];
                break;
            default:
                buttons.language.GetComponent<Image>().sprite = flags[0];
                break;
        }
    }

    /// <summary>
    /// Slides the pause menu out if it is showing. ShowMenu then clears IsPaused after 0.5 s, so
    /// play does not resume during the animation.
    /// </summary>
    private void Resume()
    {
        AudioManager.Play2D("Click");

        if (panels.pause.activeSelf)
        {
            panels.pause.GetComponentInChildren<GAui>().MoveOut();
        }

        Invoke("ShowMenu", 0.5f);
    }

    private void ShowMenu()
    {
        GameManager.State.IsPaused = false;
        panels.top.SetActive(true);
        panels.bottom.SetActive(true);
        panels.pause.SetActive(false);
    }

    /// <summary>
    /// Losing focus pauses play automatically, except when play is already paused, over or
    /// complete, when the win panel is up, or when a scene is loading.
    /// </summary>
    private void OnApplicationFocus(bool flag)
    {
        if (!flag)
        {
            if (!GameManager.State.IsPaused && !GameManager.State.IsGameOver && !GameManager.State.IsPathComplete && !panels.win.activeSelf && !isLoading)
            {
                Pause();
            }
        }
    }

    private void Update()
    {
        // Escape closes the topmost overlay in this priority order. It is ignored during loading
        // and while the path is complete without the pieces having met. On game over or the win
        // panel it goes to level select, and otherwise it toggles pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isLoading)
            {
                return;
            }
            if (panels.help && panels.help.activeSelf)
            {
                CloseHelpPanel();
            }
            else if(panels.warning && panels.warning.activeSelf)
            {
                CloseWarning();
            }
            else if (panels.hint.activeSelf)
            {
                CloseHintPanel();
            }
            else if (GameManager.State.IsPathComplete && !GameManager.State.TheyMet)
            {
                return;
            }
            else if (GameManager.State.IsGameOver || panels.win.activeSelf)
            {
                StartCoroutine(LoadScene("LevelSelect"));
            }            
            else if (panels.ad.activeSelf)
            {
                CloseAdPanel();
            }
            else if (panels.goShop.activeSelf)
            {
                CloseShopPanel();
            }
            else if (GameManager.State.IsPaused)
            {
                ShowMenu();
            }
            else
            {
                Pause();
            }
        }

        // The win panel opens on the first frame that ShowWin is set. The early return skips all
        // HUD updates for that frame.
        if (GameManager.State.ShowWin && !isWinPanelShowed)
        {
            ShowWinPanel();
            return;
        }

        if (GameManager.State.AvailableHints <= 0)
        {
            buttons.goHint.GetComponent<Image>().sprite = icons.hint2Off;
            buttons.hint2.GetComponent<Image>().sprite = icons.hint2Off;
        }
        else
        {
            buttons.goHint.GetComponent<Image>().sprite = icons.hint2On;
            buttons.hint2.GetComponent<Image>().sprite = icons.hint2On;
        }

        labels.hintAvailableHints.text = GameManager.State.AvailableHints + string.Empty;
        labels.goAvailableHints.text = GameManager.State.AvailableHints + string.Empty;

        // Once the game is over or the path is complete, the HUD is hidden every frame, and the
        // timer and buttons below stop updating.
        if (GameManager.State.IsGameOver || GameManager.State.IsPathComplete)
        {
            panels.stageLevel.SetActive(false);
            panels.top.SetActive(false);
            panels.bottom.SetActive(false);
            if (panels.warning)
            {
                panels.warning.SetActive(false);
            }
            
            return;
        }

        if (byTime && !GameManager.State.IsPathComplete)
        {
            // For example, 75.4 seconds left shows as "01:15": Floor(75.4 / 60) is 1 and
            // Floor(75.4) % 60 is 15.
            labels.targetTime.text = FloatToTime(solveTime, "#00:00");
            if (solveTime <= 10 && !blinkTimer)
            {
                StartCoroutine("BlinkTimer");
                blinkTimer = true;
            }
            // The countdown stops while a hint plays or an overlay pauses the game, although the
            // label still refreshes.
            if (!GameManager.State.IsHintMode && !GameManager.State.IsPaused)
            {
                solveTime -= Time.deltaTime;
            }
            // Setting IsGameOver makes the early return above take effect from the next frame, so
            // the game-over panel opens only once.
            if (solveTime <= 0)
            {
                StopCoroutine("BlinkTimer");
                GameManager.State.IsGameOver = true;
                ShowGameOverPanel();
                Debug.LogError("Game Over");
            }
        }
    
        labels.currentMoves2.text = GameManager.State.Moves + string.Empty;
        labels.availableHints.text = GameManager.State.AvailableHints + string.Empty;

        // The restart2 and undo buttons need at least one move and are disabled during a hint.
        if (GameManager.State.Moves > 0 && !GameManager.State.IsHintMode)
        {
            buttons.restart2.GetComponent<Image>().sprite = icons.restartOn;
            buttons.restart2.enabled = true;
        }
        else
        {
            buttons.restart2.GetComponent<Image>().sprite = icons.restartOff;
            buttons.restart2.enabled = false;
        }

        if (GameManager.State.Moves == 0 || GameManager.State.IsHintMode)
        {
            buttons.undo.GetComponent<Image>().sprite = icons.undoOff;
            buttons.undo.enabled = false;
        }
        else
        {
            buttons.undo.GetComponent<Image>().sprite = icons.undoOn;
            buttons.undo.enabled = true;
        }
        // The hint button is disabled the first time hint mode is seen. Leaving hint mode only
        // restores its icon; the button is enabled again only by Restart(true) or a scene reload.
        if (GameManager.State.IsHintMode)
        {
            if (buttons.hint.enabled)
            {
                buttons.hint.GetComponent<Image>().sprite = icons.hintOff;
                buttons.hint.enabled = false;
            }
        }
        else
        {
            buttons.hint.GetComponent<Image>().sprite = icons.hintOn;
        }

        if (Time.frameCount % 30 == 0)
        {
            GC.Collect();
        }

        // On Levels 0-4 to 0-6, the hint panel is offered once, when moves exceed the target. For
        // example, with targetMoves 4 it opens on the fifth move. Every other level sets the flag
        // on the first frame.
        if (!needHelpOnlyOnceUpdate)
        {
            switch (GameManager.State.CurrentLevelName)
            {
                case "Level-0-1":
                    needHelpOnlyOnceUpdate = true;
                    break;
                case "Level-0-2":
                    needHelpOnlyOnceUpdate = true;
                    break;
                case "Level-0-3":
                    needHelpOnlyOnceUpdate = true;
                    break;
                case "Level-0-4":
                    if (GameManager.State.Moves > targetMoves)
                    {
                        needHelpOnlyOnceUpdate = true;
                        Invoke("ShowHintPanel", .5f);
                    }
                    break;
                case "Level-0-5":
                    if (GameManager.State.Moves > targetMoves)
                    {
                        needHelpOnlyOnceUpdate = true;
                        Invoke("ShowHintPanel", .5f);
                    }
                    break;
                case "Level-0-6":
                    if (GameManager.State.Moves > targetMoves)
                    {
                        needHelpOnlyOnceUpdate = true;
                        Invoke("ShowHintPanel", .5f);
                    }
                    break;
                case "Level-0-13":
                    needHelpOnlyOnceUpdate = true;
                    break;
                case "Level-1-4":
                    needHelpOnlyOnceUpdate = true;
                    break;
                case "Level-1-11":
                    needHelpOnlyOnceUpdate = true;
                    break;
                default:
                    needHelpOnlyOnceUpdate = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Turns the timer label red, then pulses its size by 2 points each half second and plays a
    /// tick once per second. It idles while play is paused, over or complete, and runs until it is
    /// stopped by name.
    /// </summary>
    private IEnumerator BlinkTimer()
    {
        labels.targetTime.color = Color.red;

        while (true)
        {
            while (GameManager.State.IsPaused || GameManager.State.IsGameOver || GameManager.State.IsPathComplete)
            {
                yield return null;
            }

            AudioManager.Play2D("TicTac");
            labels.targetTime.fontSize += 2;
            yield return new WaitForSeconds(0.5f);
            // Stopping the coroutine between these two lines leaves the font 2 points larger until
            // a hint or restart puts it back.
            labels.targetTime.fontSize -= 2;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Shows the game-over panel with the ad or shop offer beside it, neither closable on its own.
    /// Leaving goes through a hint, a restart or level select.
    /// </summary>
    private void ShowGameOverPanel()
    {
        panels.gameOver.SetActive(true);
        GUIAnimSystem.Instance.MoveIn(panels.gameOver.transform, true);

        labels.goAvailableHints.text = GameManager.State.AvailableHints + string.Empty;

        if (GameManager.State.AvailableHints <= 0)
        {
            buttons.goHint.GetComponent<Image>().sprite = icons.hint2Off;
        }

        if (AdsManager.isAdAvailable)
        {
            panels.ad.SetActive(true);
            buttons.adClose.gameObject.SetActive(false);
            GUIAnimSystem.Instance.MoveIn(panels.ad.transform, true);
        }
        else
        {
            panels.goShop.SetActive(true);
            buttons.goShopClose.gameObject.SetActive(false);
            GUIAnimSystem.Instance.MoveIn(panels.goShop.transform, true);
        }
    }

    /// <summary>
    /// Unlocks and returns the next level. For example, "Level-2-7" gives "Level-2-8", and a
    /// LevelProps entry is created if none exists. For level 16 and above, the stage is marked
    /// complete, the next stage is unlocked if that index exists, and "World" is returned. A locked
    /// current stage gives "LevelSelect".
    /// </summary>
    private string GetNextLevelName()
    {
        var nameParts = GameManager.State.CurrentLevelName.Split('-');
        string nextLevel = null;
        if (int.Parse(nameParts[2]) < 16)
        {
            if (!GameManager.State.Stages[GameManager.State.CurrentStageID].Unlock)
            {
                nextLevel = "LevelSelect";
            }
            else
            {
                nextLevel = nameParts[0] + "-" + nameParts[1] + "-" + (int.Parse(nameParts[2]) + 1);
                var id = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(nextLevel));
                if (id < 0)
                {
                    GameManager.State.LevelProps.Add(new LevelProps() { Name = nextLevel, LevelUnlock = true });
                }
                else
                {
                    GameManager.State.LevelProps[id].LevelUnlock = true;
                }
            }
        }
        else
        {
            // The next stage index comes from the level name, while the completed stage comes from
            // CurrentStageID.
            var nextStageId = int.Parse(nameParts[1]) + 1;
            GameManager.State.Stages[GameManager.State.CurrentStageID].Completed = true;

            if (nextStageId < GameManager.State.Stages.Count)
            {
                GameManager.State.Stages[nextStageId].Unlock = true;
            }

            nextLevel = "World";
        }

        return nextLevel;
    }

    /// <summary>
    /// Records the result. In star mode it keeps the best star count. In move mode it rates
    /// targetMoves / Moves and awards a medal for beating the target. It also stores the best move
    /// count and finally works out nextLevel for the Next button.
    /// </summary>
    private void ShowWinPanel()
    {
        isWinPanelShowed = true;
        // Adds the seconds since this level's scene loaded.
        GameManager.State.PlayedTime += Time.timeSinceLevelLoad;
        panels.win.SetActive(true);
        panels.win.GetComponent<GAui>().MoveIn();
        GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].LevelComplete = true;

        if (GameManager.State.Levels[GameManager.State.CurrentLevelID].IsStarMode)
        {
            // The stars list needs at least as many entries as stars earned in the level.
            for (var i = 0; i < GameManager.State.CurrentLevelStars; i++)
            {
                stars[i].SetActive(true);
            }

            if (GameManager.State.CurrentLevelStars > GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars)
            {
                GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars = GameManager.State.CurrentLevelStars;
            }

            labels.winTargetMoves.text = "-";
        }
        else
        {
            // Float division. With a target of 8, 8 moves give 1.0 and 3 stars, 10 moves give 0.8
            // and 2 stars, and 12 moves give about 0.67 and 1 star. A stored rating is only
            // raised, never lowered.
            var ratio = (float)targetMoves / GameManager.State.Moves;
            if (ratio >= 1f)
            {
                GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars = 3;
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                stars[2].SetActive(true);
            }
            else if (ratio >= .75f)
            {
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                if (GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars < 2)
                {
                    GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars = 2;
                }
            }
            else
            {
                stars[0].SetActive(true);
                if (GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars < 1)
                {
                    GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].Stars = 1;
                }
            }

            labels.winTargetMoves.text = targetMoves + string.Empty;
        }

        foreach (var star in stars)
        {
            if (star.activeSelf)
            {
                star.GetComponent<GAui>().MoveIn();
            }
        }

        labels.winTotalMoves.text = GameManager.State.Moves + string.Empty;

        // The medal needs strictly fewer moves than the target and is counted once per level,
        // toward TotalMedals.
        if (GameManager.State.Moves < targetMoves && !GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].LevelCompleteWithMedal)//medal
        {
            GameManager.State.TotalMedals++;
            GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].LevelCompleteWithMedal = true;
            Invoke("ShowMedalIcon", .5f);
        }
        else
        {
            panels.medal.SetActive(false);
        }

        // A stored BestMoves of 0 is treated as having no record yet.
        if (GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].BestMoves == 0 || GameManager.State.Moves < GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].BestMoves)
        {
            GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].BestMoves = GameManager.State.Moves;
        }

        labels.winBestMoves.text = GameManager.State.LevelProps[GameManager.State.CurrentLevelPropsID].BestMoves + string.Empty;

        nextLevel = GetNextLevelName();
    }

    private void ShowMedalIcon()
    {
        panels.medal.SetActive(true);
    }

    /// <summary>
    /// Formats seconds according to the named layout, and an unlisted layout returns an empty
    /// string. Layouts with minutes split the value into Floor(t / 60) and Floor(t) % 60. Layouts
    /// without minutes wrap seconds at 60 and join them to the fraction with a colon, so 75.25 with
    /// "00.00" gives "15:25".
    /// </summary>
    public string FloatToTime(float toConvert, string format)
    {
        var result = string.Empty;

        switch (format)
        {
            case "00.0":
                result = string.Format("{0:00}:{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 10 % 10));
                break;
            case "#0.0":
                result = string.Format("{0:#0}:{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 10 % 10));
                break;
            case "00.00":
                result = string.Format("{0:00}:{1:00}", Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 100 % 100));
                break;
            case "00.000":
                result = string.Format("{0:00}:{1:000}", Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 1000 % 1000));
                break;
            case "#00.000":
                result = string.Format("{0:#00}:{1:000}", Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 1000 % 1000));
                break;
            case "#0:00":
                result = string.Format("{0:#0}:{1:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60);
                break;
            case "#00:00":
                result = string.Format("{0:#00}:{1:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60);
                break;
            case "0:00.0":
                result = string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 10 % 10));
                break;
            case "#0:00.0":
                result = string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 10 % 10));
                break;
            case "0:00.00":
                result = string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 100 % 100));
                break;
            case "#0:00.00":
                result = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 100 % 100));
                break;
            case "0:00.000":
                result = string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 1000 % 1000));
                break;
            case "#0:00.000":
                result = string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60, Mathf.Floor(toConvert * 1000 % 1000));
                break;
        }

        return result;
    }
}
