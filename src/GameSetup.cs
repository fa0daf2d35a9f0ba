using System.Collections.Generic;
using UnityEngine;

public class GameSetup : MonoBehaviour {
    public int initHints;
    public bool DeleteData = false;
    private float buildVersion = 0.001f;
    private void Awake() {

        if (DeleteData || !GameManager.AA.Genuine) {
            CreateData();
        } else {
            float version = PlayerPrefs.GetFloat("BuildVersion");
            if (version == buildVersion) {
                DataManager.Load();
            } else {
                CreateData();
            }
        }
        GameManager.AA.Levels.Clear();
    }

    private void CreateData() {
        PlayerPrefs.SetFloat("BuildVersion", buildVersion);
        switch (Application.systemLanguage) {
            case SystemLanguage.English:
                GameManager.AA.Language = "English";
                break;
            case SystemLanguage.Spanish:
                GameManager.AA.Language = "Spanish";
                break;
            case SystemLanguage.Portuguese:
                GameManager.AA.Language = "Portuguese";
                break;
            case SystemLanguage.Russian:
                GameManager.AA.Language = "Russian";
                break;
            case SystemLanguage.French:
                GameManager.AA.Language = "French";
                break;
            case SystemLanguage.German:
                GameManager.AA.Language = "German";
                break;
            case SystemLanguage.Italian:
                GameManager.AA.Language = "Italian";
                break;
            case SystemLanguage.Chinese:
                GameManager.AA.Language = "Chinese";
                break;
            case SystemLanguage.Korean:
                GameManager.AA.Language = "Korean";
                break;
            case SystemLanguage.Japanese:
                GameManager.AA.Language = "Japanese";
                break;
            case SystemLanguage.Arabic:
                GameManager.AA.Language = "Arabic";
                break;
            default:
                GameManager.AA.Language = "English";
                break;
        }

        GameManager.AA.AvailableHints = initHints;

        List<Island> islsList = new List<Island>();
        for (int i = 0; i < 6; i++) {
            islsList.Add(new Island());
        }
        GameManager.AA.Islands = islsList;

        List<Stage> stsList = new List<Stage>();
        for (int i = 0; i < 99; i++) {
            stsList.Add(new Stage());
        }
        GameManager.AA.Stages = stsList;

        SetupIslands();
        SetupStages();

        DataManager.Save();
    }

    private void SetupIslands() {
        GameManager.AA.Islands[0].Id = 1;
        GameManager.AA.Islands[0].Name = "Playa";
        GameManager.AA.Islands[0].Unlock = true;
        GameManager.AA.Islands[0].Comingsoon = false;
        GameManager.AA.Islands[0].RequiredStars = 0;
        GameManager.AA.Islands[0].MedalsToUnlock = 0;

        GameManager.AA.Islands[1].Id = 2;
        GameManager.AA.Islands[1].Name = "Desierto";
        GameManager.AA.Islands[1].Unlock = false;
        GameManager.AA.Islands[1].Comingsoon = false;
        GameManager.AA.Islands[1].RequiredStars = 150;
        GameManager.AA.Islands[1].MedalsToUnlock = 10;

        GameManager.AA.Islands[2].Id = 3;
        GameManager.AA.Islands[2].Name = "Bosque";
        GameManager.AA.Islands[2].Unlock = false;
        GameManager.AA.Islands[2].Comingsoon = false;
        GameManager.AA.Islands[2].RequiredStars = 310;
        GameManager.AA.Islands[2].MedalsToUnlock = 30;

        GameManager.AA.Islands[3].Id = 4;
        GameManager.AA.Islands[3].Name = "Lava";
        GameManager.AA.Islands[3].Unlock = false;
        GameManager.AA.Islands[3].Comingsoon = false;
        GameManager.AA.Islands[3].RequiredStars = 480;
        GameManager.AA.Islands[3].MedalsToUnlock = 60;

        GameManager.AA.Islands[4].Id = 5;
        GameManager.AA.Islands[4].Name = "Mix";
        GameManager.AA.Islands[4].Unlock = false;
        GameManager.AA.Islands[4].Comingsoon = true;
        GameManager.AA.Islands[4].RequiredStars = 660;
        GameManager.AA.Islands[4].MedalsToUnlock = 0;

        GameManager.AA.Islands[5].Id = 6;
        GameManager.AA.Islands[5].Name = "Invierno";
        GameManager.AA.Islands[5].Unlock = false;
        GameManager.AA.Islands[5].Comingsoon = true;
        GameManager.AA.Islands[5].RequiredStars = 850;
        GameManager.AA.Islands[5].MedalsToUnlock = 0;
    }

    private void SetupStages() {
        GameManager.AA.Stages[0].IdWorld = 1;
        GameManager.AA.Stages[0].Id = 1;
        GameManager.AA.Stages[0].Name = "A";
        GameManager.AA.Stages[0].Unlock = true;

        GameManager.AA.Stages[1].IdWorld = 1;
        GameManager.AA.Stages[1].Id = 2;
        GameManager.AA.Stages[1].Name = "B";
        GameManager.AA.Stages[1].Unlock = false;

        GameManager.AA.Stages[2].IdWorld = 1;
        GameManager.AA.Stages[2].Id = 3;
        GameManager.AA.Stages[2].Name = "C";
        GameManager.AA.Stages[2].Unlock = false;

        GameManager.AA.Stages[3].IdWorld = 1;
        GameManager.AA.Stages[3].Id = 4;
        GameManager.AA.Stages[3].Name = "D";
        GameManager.AA.Stages[3].Unlock = false;

        GameManager.AA.Stages[4].IdWorld = 2;
        GameManager.AA.Stages[4].Id = 5;
        GameManager.AA.Stages[4].Name = "E";
        GameManager.AA.Stages[4].Unlock = false;

        GameManager.AA.Stages[5].IdWorld = 2;
        GameManager.AA.Stages[5].Id = 6;
        GameManager.AA.Stages[5].Name = "F";
        GameManager.AA.Stages[5].Unlock = false;

        GameManager.AA.Stages[6].IdWorld = 2;
        GameManager.AA.Stages[6].Id = 7;
        GameManager.AA.Stages[6].Name = "G";
        GameManager.AA.Stages[6].Unlock = false;

        GameManager.AA.Stages[7].IdWorld = 2;
        GameManager.AA.Stages[7].Id = 8;
        GameManager.AA.Stages[7].Name = "H";
        GameManager.AA.Stages[7].Unlock = false;

        GameManager.AA.Stages[8].IdWorld = 3;
        GameManager.AA.Stages[8].Id = 9;
        GameManager.AA.Stages[8].Name = "I";
        GameManager.AA.Stages[8].Unlock = false;

        GameManager.AA.Stages[9].IdWorld = 3;
        GameManager.AA.Stages[9].Id = 10;
        GameManager.AA.Stages[9].Name = "J";
        GameManager.AA.Stages[9].Unlock = false;

        GameManager.AA.Stages[10].IdWorld = 3;
        GameManager.AA.Stages[10].Id = 11;
        GameManager.AA.Stages[10].Name = "K";
        GameManager.AA.Stages[10].Unlock = false;

        GameManager.AA.Stages[11].IdWorld = 3;
        GameManager.AA.Stages[11].Id = 12;
        GameManager.AA.Stages[11].Name = "L";
        GameManager.AA.Stages[11].Unlock = false;

        GameManager.AA.Stages[12].IdWorld = 4;
        GameManager.AA.Stages[12].Id = 13;
        GameManager.AA.Stages[12].Name = "M";
        GameManager.AA.Stages[12].Unlock = false;

        GameManager.AA.Stages[13].IdWorld = 4;
        GameManager.AA.Stages[13].Id = 14;
        GameManager.AA.Stages[13].Name = "N";
        GameManager.AA.Stages[13].Unlock = false;

        GameManager.AA.Stages[14].IdWorld = 4;
        GameManager.AA.Stages[14].Id = 15;
        GameManager.AA.Stages[14].Name = "O";
        GameManager.AA.Stages[14].Unlock = false;

        GameManager.AA.Stages[15].IdWorld = 4;
        GameManager.AA.Stages[15].Id = 16;
        GameManager.AA.Stages[15].Name = "P";
        GameManager.AA.Stages[15].Unlock = false;

        GameManager.AA.Stages[16].IdWorld = 5;
        GameManager.AA.Stages[16].Id = 17;
        GameManager.AA.Stages[16].Name = "Q";
        GameManager.AA.Stages[16].Unlock = false;

        GameManager.AA.Stages[17].IdWorld = 5;
        GameManager.AA.Stages[17].Id = 18;
        GameManager.AA.Stages[17].Name = "R";
        GameManager.AA.Stages[17].Unlock = false;

        GameManager.AA.Stages[18].IdWorld = 5;
        GameManager.AA.Stages[18].Id = 19;
        GameManager.AA.Stages[18].Name = "S";
        GameManager.AA.Stages[18].Unlock = false;

        GameManager.AA.Stages[19].IdWorld = 5;
        GameManager.AA.Stages[19].Id = 20;
        GameManager.AA.Stages[19].Name = "T";
        GameManager.AA.Stages[19].Unlock = false;

        GameManager.AA.Stages[20].IdWorld = 6;
        GameManager.AA.Stages[20].Id = 21;
        GameManager.AA.Stages[20].Name = "U";
        GameManager.AA.Stages[20].Unlock = false;

        GameManager.AA.Stages[21].IdWorld = 6;
        GameManager.AA.Stages[21].Id = 22;
        GameManager.AA.Stages[21].Name = "V";
        GameManager.AA.Stages[21].Unlock = false;

        GameManager.AA.Stages[22].IdWorld = 6;
        GameManager.AA.Stages[22].Id = 23;
        GameManager.AA.Stages[22].Name = "W";
        GameManager.AA.Stages[22].Unlock = false;

        GameManager.AA.Stages[23].IdWorld = 6;
        GameManager.AA.Stages[23].Id = 24;
        GameManager.AA.Stages[23].Name = "X";
        GameManager.AA.Stages[23].Unlock = false;

        GameManager.AA.Stages[24].IdWorld = 7;
        GameManager.AA.Stages[24].Id = 25;
        GameManager.AA.Stages[24].Name = "Y";
        GameManager.AA.Stages[24].Unlock = false;

        GameManager.AA.Stages[25].IdWorld = 7;
        GameManager.AA.Stages[25].Id = 26;
        GameManager.AA.Stages[25].Name = "Z";
        GameManager.AA.Stages[25].Unlock = false;

        GameManager.AA.Stages[26].IdWorld = 7;
        GameManager.AA.Stages[26].Id = 27;
        GameManager.AA.Stages[26].Name = "AA";
        GameManager.AA.Stages[26].Unlock = false;

        GameManager.AA.Stages[27].IdWorld = 7;
        GameManager.AA.Stages[27].Id = 28;
        GameManager.AA.Stages[27].Name = "AB";
        GameManager.AA.Stages[27].Unlock = false;

        GameManager.AA.Stages[28].IdWorld = 7;
        GameManager.AA.Stages[28].Id = 29;
        GameManager.AA.Stages[28].Name = "AC";
        GameManager.AA.Stages[28].Unlock = false;
    }

}
