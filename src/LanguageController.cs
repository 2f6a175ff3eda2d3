using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts of every language, read once from StreamingAssets/language.json. One lives in each scene
/// that can change the language: it turns ON_CHANGE_LANGUAGE into ON_UPDATE_LANGUAGE, so the
/// scene's texts reload after the new language is saved.
/// </summary>
public class LanguageController : MonoBehaviour
{
    static Dictionary<string, ListText> ListTexts;

    void Awake()
    {
        this.RegisterListener(EVENT_ID.ON_CHANGE_LANGUAGE, (sender, param) => {
            this.PostEvent(EVENT_ID.ON_UPDATE_LANGUAGE, param);
        });
    }

    /// <summary>
    /// The key's text in GameState.DataSetting.Language; a key with no entry gives the key itself.
    /// </summary>
    public static string getText(string key)
    {
        if (ListTexts == null)
            LoadTexts();
        ListText text;
        if (!ListTexts.TryGetValue(key, out text))
            return key;
        switch (GameState.DataSetting.Language)
        {
            case LANGUAGE.CHINES: return text.txtChi;
            case LANGUAGE.JAPANESE: return text.txtJpn;
            case LANGUAGE.KOREA: return text.txtKor;
            case LANGUAGE.VIETNAMESE: return text.txtVie;
            case LANGUAGE.BRAZIL: return text.txtBra;
            default: return text.txtEng;
        }
    }

    static void LoadTexts()
    {
        JSONObject texts = new JSONObject(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "language.json")));
        ListTexts = new Dictionary<string, ListText>();
        for (int i = 0; i < texts.Count; i++)
        {
            JSONObject text = texts[i];
            string name = text.GetField("name").str;
            ListTexts[name] = new ListText
            {
                name = name,
                txtEng = text.GetField("txtEng").str,
                txtChi = text.GetField("txtChi").str,
                txtJpn = text.GetField("txtJpn").str,
                txtKor = text.GetField("txtKor").str,
                txtVie = text.GetField("txtVie").str,
                txtBra = text.GetField("txtBra").str
            };
        }
    }
}
