/*
 * Prepares the saved game state when the scene starts, either by loading saved data or by building
 * fresh defaults and saving them. Fresh data is built when DeleteData is ticked, when
 * State.Genuine is false, or when the build version stored in PlayerPrefs differs from
 * buildVersion. CreateData picks a language from the device and grants initHints hints. It then
 * creates six islands and ninety-nine stages, fills their fixed values through SetupIslands and
 * SetupStages, and saves through DataManager. State.Levels is emptied afterwards on every path.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSetup : MonoBehaviour {
    /// <summary>
    /// Starting hint count, set in the Inspector and applied only when fresh data is created.
    /// </summary>
    public int initHints;
    /// <summary>
    /// When ticked in the Inspector, every Awake rebuilds the defaults and overwrites saved
    /// progress.
    /// </summary>
    public bool DeleteData = false;
    /// <summary>
    /// Written to PlayerPrefs by CreateData and compared in Awake; changing it makes each player's
    /// next launch rebuild the defaults once.
    /// </summary>
    private float buildVersion = 0.001f;
    private void Awake() {

        if (DeleteData || !GameManager.State.Genuine) {
            CreateData();
        } else {
            // GetFloat returns 0 when the key is missing, so a first launch fails this comparison
            // and goes to CreateData. The exact equality holds because the same literal is written
            // and then read back.
            float version = PlayerPrefs.GetFloat("BuildVersion");
            if (version == buildVersion) {
                DataManager.Load();
            } else {
                CreateData();
            }
        }
        // Runs after both the load and the create path, so Levels never carries entries from a
        // save into the scene.
        GameManager.State.Levels.Clear();
    }

    private void CreateData() {
        // The version is written first, before the state it marks is built and saved.
        PlayerPrefs.SetFloat("BuildVersion", buildVersion);
        // Maps the device language to one of eleven names; every other value, including
        // SystemLanguage.Unknown, falls back to English.
        switch (Application.systemLanguage) {
            case SystemLanguage.English:
                GameManager.State.Language = "English";
                break;
            case SystemLanguage.Spanish:
                GameManager.State.Language = "Spanish";
                break;
            case SystemLanguage.Portuguese:
                GameManager.State.Language = "Portuguese";
                break;
            case SystemLanguage.Russian:
                GameManager.State.Language = "Russian";
                break;
            case SystemLanguage.French:
                GameManager.State.Language = "French";
                break;
            case SystemLanguage.German:
                GameManager.State.Language = "German";
                break;
            case SystemLanguage.Italian:
                GameManager.State.Language = "Italian";
                break;
            case SystemLanguage.Chinese:
                GameManager.State.Language = "Chinese";
                break;
            case SystemLanguage.Korean:
                GameManager.State.Language = "Korean";
                break;
            case SystemLanguage.Japanese:
                GameManager.State.Language = "Japanese";
                break;
            case SystemLanguage.Arabic:
                GameManager.State.Language = "Arabic";
                break;
            default:
                GameManager.State.Language = "English";
                break;
        }

        // Replaces any earlier hint count, so a rebuild through DeleteData also resets hints.
        GameManager.State.AvailableHints = initHints;

        // The lists are filled with new objects first because SetupIslands and SetupStages assign
        // into existing indices, and a List indexer throws ArgumentOutOfRangeException past Count.
        List<Island> islsList = new List<Island>();
        for (int i = 0; i < 6; i++) {
            islsList.Add(new Island());
        }
        GameManager.State.Islands = islsList;

        List<Stage> stsList = new List<Stage>();
        // Ninety-nine stages are allocated here, while SetupStages fills only indices 0 to 28.
        for (int i = 0; i < 99; i++) {
            stsList.Add(new Stage());
        }
        GameManager.State.Stages = stsList;

        SetupIslands();
        SetupStages();

        // Saves immediately, so the next Awake with the same buildVersion loads this data instead
        // of rebuilding it.
        DataManager.Save();
    }

    private void SetupIslands() {
        // Each island's Id is its index plus one, and only the first island starts unlocked.
        // RequiredStars rises with each island (0, 150, 310, 480, 660, 850); MedalsToUnlock goes
        // 0, 10, 30, 60 and is 0 for the last two, which are marked Comingsoon.
        GameManager.State.Islands[0].Id = 1;
        GameManager.State.Islands[0].Name = "Playa";
        GameManager.State.Islands[0].Unlock = true;
        GameManager.State.Islands[0].Comingsoon = false;
        GameManager.State.Islands[0].RequiredStars = 0;
        GameManager.State.Islands[0].MedalsToUnlock = 0;

        GameManager.State.Islands[1].Id = 2;
        GameManager.State.Islands[1].Name = "Desierto";
        GameManager.State.Islands[1].Unlock = false;
        GameManager.State.Islands[1].Comingsoon = false;
        GameManager.State.Islands[1].RequiredStars = 150;
        GameManager.State.Islands[1].MedalsToUnlock = 10;

        GameManager.State.Islands[2].Id = 3;
        GameManager.State.Islands[2].Name = "Bosque";
        GameManager.State.Islands[2].Unlock = false;
        GameManager.State.Islands[2].Comingsoon = false;
        GameManager.State.Islands[2].RequiredStars = 310;
        GameManager.State.Islands[2].MedalsToUnlock = 30;

        GameManager.State.Islands[3].Id = 4;
        GameManager.State.Islands[3].Name = "Lava";
        GameManager.State.Islands[3].Unlock = false;
        GameManager.State.Islands[3].Comingsoon = false;
        GameManager.State.Islands[3].RequiredStars = 480;
        GameManager.State.Islands[3].MedalsToUnlock = 60;

        GameManager.State.Islands[4].Id = 5;
        GameManager.State.Islands[4].Name = "Mix";
        GameManager.State.Islands[4].Unlock = false;
        GameManager.State.Islands[4].Comingsoon = true;
        GameManager.State.Islands[4].RequiredStars = 660;
        GameManager.State.Islands[4].MedalsToUnlock = 0;

        GameManager.State.Islands[5].Id = 6;
        GameManager.State.Islands[5].Name = "Invierno";
        GameManager.State.Islands[5].Unlock = false;
        GameManager.State.Islands[5].Comingsoon = true;
        GameManager.State.Islands[5].RequiredStars = 850;
        GameManager.State.Islands[5].MedalsToUnlock = 0;
    }

    private void SetupStages() {
        // Each stage's Id is its index plus one, and Name runs from A to Z and then AA to AC.
        // IdWorld groups four consecutive stages per world for worlds 1 to 6 (indices 0 to 23).
        // Only this first stage starts unlocked.
        GameManager.State.Stages[0].IdWorld = 1;
        GameManager.State.Stages[0].Id = 1;
        GameManager.State.Stages[0].Name = "A";
        GameManager.State.Stages[0].Unlock = true;

        GameManager.State.Stages[1].IdWorld = 1;
        GameManager.State.Stages[1].Id = 2;
        GameManager.State.Stages[1].Name = "B";
        GameManager.State.Stages[1].Unlock = false;

        GameManager.State.Stages[2].IdWorld = 1;
        GameManager.State.Stages[2].Id = 3;
        GameManager.State.Stages[2].Name = "C";
        GameManager.State.Stages[2].Unlock = false;

        GameManager.State.Stages[3].IdWorld = 1;
        GameManager.State.Stages[3].Id = 4;
        GameManager.State.Stages[3].Name = "D";
        GameManager.State.Stages[3].Unlock = false;

        // IdWorld moves to 2 here, while Id and Name continue from the previous world instead of
        // restarting.
        GameManager.State.Stages[4].IdWorld = 2;
        GameManager.State.Stages[4].Id = 5;
        GameManager.State.Stages[4].Name = "E";
        GameManager.State.Stages[4].Unlock = false;

        GameManager.State.Stages[5].IdWorld = 2;
        GameManager.State.Stages[5].Id = 6;
        GameManager.State.Stages[5].Name = "F";
        GameManager.State.Stages[5].Unlock = false;

        GameManager.State.Stages[6].IdWorld = 2;
        GameManager.State.Stages[6].Id = 7;
        GameManager.State.Stages[6].Name = "G";
        GameManager.State.Stages[6].Unlock = false;

        GameManager.State.Stages[7].IdWorld = 2;
        GameManager.State.Stages[7].Id = 8;
        GameManager.State.Stages[7].Name = "H";
        GameManager.State.Stages[7].Unlock = false;

        GameManager.State.Stages[8].IdWorld = 3;
        GameManager.State.Stages[8].Id = 9;
        GameManager.State.Stages[8].Name = "I";
        GameManager.State.Stages[8].Unlock = false;

        GameManager.State.Stages[9].IdWorld = 3;
        GameManager.State.Stages[9].Id = 10;
        GameManager.State.Stages[9].Name = "J";
        GameManager.State.Stages[9].Unlock = false;

        GameManager.State.Stages[10].IdWorld = 3;
        GameManager.State.Stages[10].Id = 11;
        GameManager.State.Stages[10].Name = "K";
        GameManager.State.Stages[10].Unlock = false;

        GameManager.State.Stages[11].IdWorld = 3;
        GameManager.State.Stages[11].Id = 12;
        GameManager.State.Stages[11].Name = "L";
        GameManager.State.Stages[11].Unlock = false;

        GameManager.State.Stages[12].IdWorld = 4;
        GameManager.State.Stages[12].Id = 13;
        GameManager.State.Stages[12].Name = "M";
        GameManager.State.Stages[12].Unlock = false;

        GameManager.State.Stages[13].IdWorld = 4;
        GameManager.State.Stages[13].Id = 14;
        GameManager.State.Stages[13].Name = "N";
        GameManager.State.Stages[13].Unlock = false;

        GameManager.State.Stages[14].IdWorld = 4;
        GameManager.State.Stages[14].Id = 15;
        GameManager.State.Stages[14].Name = "O";
        GameManager.State.Stages[14].Unlock = false;

        GameManager.State.Stages[15].IdWorld = 4;
        GameManager.State.Stages[15].Id = 16;
        GameManager.State.Stages[15].Name = "P";
        GameManager.State.Stages[15].Unlock = false;

        GameManager.State.Stages[16].IdWorld = 5;
        GameManager.State.Stages[16].Id = 17;
        GameManager.State.Stages[16].Name = "Q";
        GameManager.State.Stages[16].Unlock = false;

        GameManager.State.Stages[17].IdWorld = 5;
        GameManager.State.Stages[17].Id = 18;
        GameManager.State.Stages[17].Name = "R";
        GameManager.State.Stages[17].Unlock = false;

        GameManager.State.Stages[18].IdWorld = 5;
        GameManager.State.Stages[18].Id = 19;
        GameManager.State.Stages[18].Name = "S";
        GameManager.State.Stages[18].Unlock = false;

        GameManager.State.Stages[19].IdWorld = 5;
        GameManager.State.Stages[19].Id = 20;
        GameManager.State.Stages[19].Name = "T";
        GameManager.State.Stages[19].Unlock = false;

        GameManager.State.Stages[20].IdWorld = 6;
        GameManager.State.Stages[20].Id = 21;
        GameManager.State.Stages[20].Name = "U";
        GameManager.State.Stages[20].Unlock = false;

        GameManager.State.Stages[21].IdWorld = 6;
        GameManager.State.Stages[21].Id = 22;
        GameManager.State.Stages[21].Name = "V";
        GameManager.State.Stages[21].Unlock = false;

        GameManager.State.Stages[22].IdWorld = 6;
        GameManager.State.Stages[22].Id = 23;
        GameManager.State.Stages[22].Name = "W";
        GameManager.State.Stages[22].Unlock = false;

        GameManager.State.Stages[23].IdWorld = 6;
        GameManager.State.Stages[23].Id = 24;
        GameManager.State.Stages[23].Name = "X";
        GameManager.State.Stages[23].Unlock = false;

        // World 7 takes five stages, indices 24 to 28, instead of four.
        GameManager.State.Stages[24].IdWorld = 7;
        GameManager.State.Stages[24].Id = 25;
        GameManager.State.Stages[24].Name = "Y";
        GameManager.State.Stages[24].Unlock = false;

        GameManager.State.Stages[25].IdWorld = 7;
        GameManager.State.Stages[25].Id = 26;
        GameManager.State.Stages[25].Name = "Z";
        GameManager.State.Stages[25].Unlock = false;

        GameManager.State.Stages[26].IdWorld = 7;
        GameManager.State.Stages[26].Id = 27;
        GameManager.State.Stages[26].Name = "AA";
        GameManager.State.Stages[26].Unlock = false;

        GameManager.State.Stages[27].IdWorld = 7;
        GameManager.State.Stages[27].Id = 28;
        GameManager.State.Stages[27].Name = "AB";
        GameManager.State.Stages[27].Unlock = false;

        GameManager.State.Stages[28].IdWorld = 7;
        GameManager.State.Stages[28].Id = 29;
        GameManager.State.Stages[28].Name = "AC";
        GameManager.State.Stages[28].Unlock = false;
    }

}
