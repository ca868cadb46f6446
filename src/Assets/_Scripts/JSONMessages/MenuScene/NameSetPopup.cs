/*
 * Popup that, on close, saves the typed name to SetupManager and to ObscuredPrefs under "name", or
 * the translated "namelessWarrior" if the field is empty, then opens the duel popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameSetPopup : PopUp
{
    public Text nameText;
    public PopUp duelPopup;
    // Use this for initialization

    private void Start()
    {
    }

    public override void Close()
    {
        string text = Translator.TranslateText("namelessWarrior");
        if (nameText.text != string.Empty)
        {
            text = nameText.text;
        }
        SetupManager.playerName = text;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("name", text);
        base.Close();
        duelPopup.Open();
    }
}
