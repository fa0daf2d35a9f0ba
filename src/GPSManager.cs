using System.Collections.Generic;
using UnityEngine;
using Prime31;
using UnityEngine.UI;

public class GPSManager : MonoBehaviour {

    public Button leaderboard;
    public Button achievement;
    bool leaderBoardsButtonPressed = false;
    bool achievmentsButtonPressed = false;


    #region events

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
        PlayGameServices.loadPlayerStats(false);

        Debug.Log("authenticationSucceededEvent: " + param);
    }


    void loadPlayerStatsSucceededEvent(Dictionary<string, object> stats) {
        GameManager.AA.SpendProbability = stats["spendPropbability"].ToString();

        Utils.logObject(stats);
    }


    void authenticationFailedEvent(string error) {
        if (error.Contains("Canceled")) {
            GameManager.AA.ShowGPS = false;
        }
        Debug.Log("authenticationFailedEvent: " + error);
    }


    void userSignedOutEvent() {
        GameManager.AA.ShowGPS = false;
        Debug.Log("userSignedOutEvent");
    }


    void reloadDataForKeySucceededEvent(string param) {
        if (param.Contains("Achievement") || param.Contains("Leaderboard")) {
            GPGSAuthenticationOK();
        }
        Debug.Log("reloadDataForKeySucceededEvent: " + param);
    }

    #endregion


    void Start() {
        if (GameManager.AA.ShowGPS) {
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

        if (PlayGameServices.isSignedIn()) {
            SetAchievements();
            SetLeaderBoards();
        }

    }

    // Update is called once per frame
    void Update() {

    }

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
        GameManager.AA.ShowGPS = true;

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
        PlayGameServices.submitScore("LEADERBOARD_MOST_LEVELS_ID", GameManager.AA.TotalLevels, string.Empty);
        PlayGameServices.submitScore("LEADERBOARD_MOST_STARS_ID", GameManager.AA.TotalStars, string.Empty);
        PlayGameServices.submitScore("LEADERBOARD_MOST_MEDALS_ID", GameManager.AA.TotalMedals, string.Empty);
    }

    private void SetAchievements() {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_UNIVERSAL_DJINN_ID", true);

        if (GameManager.AA.TotalLevels > 0) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_ZOMBIE_ID", true);
        }

        if (GameManager.AA.TotalStars >= 50) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_INITIATE_ID", true);
        }
        if (GameManager.AA.TotalStars >= 150) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_MAGE_ID", true);
        }
        if (GameManager.AA.TotalStars >= 450) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_PINHEAD_ID", true);
        }
        if (GameManager.AA.LevelProps.Count >= 64) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_ID", true);
        }
        if (GameManager.AA.LevelProps.Count >= 96) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_PIZZA_GOLEM_ID", true);
        }
        if (GameManager.AA.LevelProps.Count >= 128) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_KEEPER_ID", true);
        }
        if (GameManager.AA.LevelProps.Count >= 192) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_BASHER_ID", true);
        }
        if (GameManager.AA.LevelProps.Count >= 256) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GOLEM_WISEACRE_ID", true);
        }
        if (GameManager.AA.PlayedTime >= 460800) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_VAMPIRE_DJINNSLAYER_ID", true);
        }
        if (GameManager.AA.AvailableHints >= 5) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_ID", true);
        }
        if (GameManager.AA.AvailableHints >= 25) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_CALLER_ID", true);
        }
        if (GameManager.AA.AvailableHints >= 50) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_HOARDER_MASTER_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 1) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_SUMMONER_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 5) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GREEDY_DJINN_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 15) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_BUSTER_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 30) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINN_CALLER_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 60) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINNIFICATION_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 100) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_DJINNMASTER_ID", true);
        }
        if (GameManager.AA.TotalMedals >= 200) {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_GALAXY_DJINN_ID", true);
        }

    }


}
