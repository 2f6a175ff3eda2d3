/*
 * Wraps the saved settings: the constructor reads seven values from PlayerPrefs, and
 * UpdateDataSetting writes the same seven back and saves. Missing keys read as 0, so before a
 * reseed both volumes are 0 and Language is cast from 0.
 */
using UnityEngine;

public class Setting {
    public int isSound {
        get;
        set;
    }

    public float volumeBGM {
        get;
        set;
    }

    public float volumeSFX {
        get;
        set;
    }
    public int controller {
        get;
        set;
    }

    public int staticControl {
        get;
        set;
    }

    public int isCreate {
        get;
        set;
    }

    /// <summary>
    /// These tutorial flags are neither loaded by the constructor nor saved by UpdateDataSetting,
    /// so each starts at 0 in every new Setting.
    /// </summary>
    public int isTut_Bullet_Bound {
        get;
        set;
    }
    public int isTut_Bullet_Three {
        get;
        set;
    }
    public int isTut_Bullet_Rocket {
        get;
        set;
    }
    public int isTut_Bullet_Boom {
        get;
        set;
    }
    public int isTut_Item_Shield {
        get;
        set;
    }
    public int isTut_Item_Nitrol {
        get;
        set;
    }
    public int isTut_Item_Heart {
        get;
        set;
    }
    public LANGUAGE Language {
        get;
        set;
    }

    public Setting() {
        isSound = PlayerPrefs.GetInt("isSound");
        volumeBGM = PlayerPrefs.GetFloat("volumeBGM");
        volumeSFX = PlayerPrefs.GetFloat("volumeSFX");
        controller = PlayerPrefs.GetInt("controller");
        staticControl = PlayerPrefs.GetInt("staticControl");
        isCreate = PlayerPrefs.GetInt("isCreate");
        Language = (LANGUAGE)PlayerPrefs.GetInt("Language");    
    }

    public void UpdateDataSetting() {
        PlayerPrefs.SetInt("isSound", isSound);
        PlayerPrefs.SetFloat("volumeBGM", volumeBGM);
        PlayerPrefs.SetFloat("volumeSFX", volumeSFX);
        PlayerPrefs.SetInt("controller", controller);
        PlayerPrefs.SetInt("staticControl", staticControl);
        PlayerPrefs.SetInt("isCreate", isCreate);
        PlayerPrefs.SetInt("Language", (int)Language);
        PlayerPrefs.Save();
    }
}
