/*
 * Shows localized help: ShowHelp reads the key stored at helpId and writes its I2 Localization
 * translation into the text of the most recently enabled instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour {

    [System.Serializable]
    public class HelpEntry {
        public string text;
    }

    public List<HelpEntry> helps = new List<HelpEntry>();

    public UnityEngine.UI.Text text;

    static HelpManager instance;

    void OnEnable() {
        instance = this;
    }

    public static void ShowHelp(int helpId) {
        instance.text.text = I2.Loc.ScriptLocalization.Get(instance.helps[helpId].text);
    }
}
