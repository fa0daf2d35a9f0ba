/*
 * Connects the scene to Google Play Games Services through the Prime31 plugin: it signs the player
 * in, submits three leaderboard scores and unlocks achievements based on the totals kept in
 * GameManager.State. Start signs in automatically only while State.ShowGPS is true, and the two
 * buttons start sign-in when the player is not signed in. When a data reload succeeds for a key
 * naming achievements or leaderboards, GPGSAuthenticationOK submits scores and achievements. It
 * then opens whichever screen a button press was waiting for. Signing out or cancelling sign-in
 * clears ShowGPS, which stops later automatic sign-in.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using UnityEngine.UI;

public class GPSManager : MonoBehaviour {

    public Button leaderboard;
    public Button achievement;
    /// <summary>
    /// Set by a button press so that, when sign-in has to happen first, the requested screen still
    /// opens once GPGSAuthenticationOK runs; cleared after that screen is shown.
    /// </summary>
    bool leaderBoardsButtonPressed = false;
    bool achievmentsButtonPressed = false;


    #region events

    /// <summary>
    /// Each subscription to the plugin's static events is paired with a removal in OnDisable, so a
    /// disabled or destroyed manager is not called back.
    /// </summary>
    void OnEnable() {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
        GPGManager.userSignedOutEvent += userSignedOutEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.loadPlayerStatsSucceededEvent += loadPlayerStatsSucceededEvent;
    }


    void OnDisable() {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
        GPGManager.userSignedOutEvent -= userSignedOutEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.loadPlayerStatsSucceededEvent -= loadPlayerStatsSucceededEvent;
    }


    void authenticationSucceededEvent(string param) {
        // Requests player stats as soon as sign-in succeeds; the result arrives in
        // loadPlayerStatsSucceededEvent.
        PlayGameServices.loadPlayerStats(false);

        Debug.Log("authenticationSucceededEvent: " + param);
    }


    void loadPlayerStatsSucceededEvent(Dictionary<string, object> stats) {
        // Expects the stats dictionary to contain this exact key; the Dictionary indexer throws
        // KeyNotFoundException when it is absent. The value is stored as a string.
        GameManager.State.SpendProbability = stats["spendPropbability"].ToString();

        Utils.logObject(stats);
    }


    void authenticationFailedEvent(string error) {
        // ShowGPS is turned off only when the error message contains "Canceled", so other errors
        // leave automatic sign-in on for the next Start.
        if (error.Contains("Canceled")) {
            GameManager.State.ShowGPS = false;
        }
        Debug.Log("authenticationFailedEvent: " + error);
    }


    void userSignedOutEvent() {
        GameManager.State.ShowGPS = false;
        Debug.Log("userSignedOutEvent");
    }


    void reloadDataForKeySucceededEvent(string param) {
        // Scores and achievements are pushed from here rather than from
        // authenticationSucceededEvent; a key containing either word triggers the push, so it can
        // run more than once per session.
        if (param.Contains("Achievement") || param.Contains("Leaderboard")) {
            GPGSAuthenticationOK();
        }
        Debug.Log("reloadDataForKeySucceededEvent: " + param);
    }

    #endregion


    void Start() {
        if (GameManager.State.ShowGPS) {
            if (!PlayGameServices.isSignedIn()) {
                PlayGameServices.authenticate();
            }
        }

        leaderboard.onClick.AddListener(() => {
            ShowLeaderboards();
        });

        achievement.onClick.AddListener(() => {
            ShowAchievements();
        });

        // Covers a player who is already signed in and so does not go through authenticate() here.
        if (PlayGameServices.isSignedIn()) {
            SetAchievements();
            SetLeaderBoards();
        }

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// When the player is not signed in, this only starts authentication; the leaderboard screen
    /// opens later from GPGSAuthenticationOK because of the flag set first.
    /// </summary>
    private void ShowLeaderboards() {
        leaderBoardsButtonPressed = true;
        if (!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            PlayGameServices.showLeaderboards();
        }
    }

    private void ShowAchievements() {
        achievmentsButtonPressed = true;
        if (!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            PlayGameServices.showAchievements();
        }
    }

    private void GPGSAuthenticationOK() {
        // Leaderboards win when both flags are set, and only the shown screen's flag is cleared,
        // so a pending achievements request stays for the next call.
        GameManager.State.ShowGPS = true;

        SetLeaderBoards();
        SetAchievements();


        if (leaderBoardsButtonPressed) {
            PlayGameServices.showLeaderboards();
            leaderBoardsButtonPressed = false;
        } else if (achievmentsButtonPressed) {
            PlayGameServices.showAchievements();
            achievmentsButtonPressed = false;
        }
    }

    private void SetLeaderBoards() {
        // Submits the current totals rather than increments, so repeated calls send the same
        // values.
        PlayGameServices.submitScore("LEADERBOARD_MOST_LEVELS_ID", GameManager.State.TotalLevels, string.Empty);
        PlayGameServices.submitScore("LEADERBOARD_MOST_STARS_ID", GameManager.State.TotalStars, string.Empty);
        PlayGameServices.submitScore("LEADERBOARD_MOST_MEDALS_ID", GameManager.State.TotalMedals, string.Empty);
    }

    private void SetAchievements() {
        // Each call unlocks every achievement whose threshold the saved totals meet, without
        // tracking earlier unlocks. Thresholds are cumulative: TotalStars 200 unlocks the 50 and
        // 150 star achievements but not the 450 one. This first unlock has no condition, so every
        // call grants it.
        PlayGameServices.unlockAchievement("ACHIEVEMENT_UNIVERSAL_DJINN_ID", true);

        if (GameManager.State.TotalLevels > 0) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_ZOMBIE_ID", true);
        }

        if (GameManager.State.TotalStars >= 50) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_INITIATE_ID", true);
        }
        if (GameManager.State.TotalStars >= 150) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_MAGE_ID", true);
        }
        if (GameManager.State.TotalStars >= 450) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_PINHEAD_ID", true);
        }
        // These thresholds count the entries in LevelProps, not TotalLevels.
        if (GameManager.State.LevelProps.Count >= 64) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_ID", true);
        }
        if (GameManager.State.LevelProps.Count >= 96) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_PIZZA_GOLEM_ID", true);
        }
        if (GameManager.State.LevelProps.Count >= 128) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_ID", true);
        }
        if (GameManager.State.LevelProps.Count >= 192) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_BASHER_ID", true);
        }
        if (GameManager.State.LevelProps.Count >= 256) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_WISEACRE_ID", true);
        }
        // PlayedTime is compared with this number exactly as it is stored in State.
        if (GameManager.State.PlayedTime >= 460800) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_VAMPIRE_DJINNSLAYER_ID", true);
        }
        // These depend on the hints currently held, not on hints ever earned, so a player who
        // spends below a threshold before this runs is not granted it.
        if (GameManager.State.AvailableHints >= 5) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_ID", true);
        }
        if (GameManager.State.AvailableHints >= 25) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_CALLER_ID", true);
        }
        if (GameManager.State.AvailableHints >= 50) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_MASTER_ID", true);
        }
        if (GameManager.State.TotalMedals >= 1) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_SUMMONER_ID", true);
        }
        if (GameManager.State.TotalMedals >= 5) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GREEDY_DJINN_ID", true);
        }
        if (GameManager.State.TotalMedals >= 15) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_BUSTER_ID", true);
        }
        if (GameManager.State.TotalMedals >= 30) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_CALLER_ID", true);
        }
        if (GameManager.State.TotalMedals >= 60) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINNIFICATION_ID", true);
        }
        if (GameManager.State.TotalMedals >= 100) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINNMASTER_ID", true);
        }
        if (GameManager.State.TotalMedals >= 200) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GALAXY_DJINN_ID", true);
        }

    }


}
