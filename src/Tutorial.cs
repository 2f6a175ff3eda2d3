/*
 * Loads twenty tutorial flags from PlayerPrefs keys named exactly like the fields. The class has
 * no save method, so nothing here writes a changed field back to PlayerPrefs.
 */
using UnityEngine;

public class Tutorial {
    /// <summary>
    /// Each field stores the raw int read from PlayerPrefs, and no check limits it to 0 or 1.
    /// </summary>
    public int is_Tut_ShowShop;
    public int is_Tut_ChangePlayer;
    public int is_Tut_ChooseArea;
    public int is_Tut_ChooseLevel;
    public int is_Tut_ItemShield;
    public int is_Tut_ItemHeart;
    public int is_Tut_ItemNitrol;
    public int is_Tut_ItemCoin;
    public int is_Tut_BulletBound;
    public int is_Tut_BulletThree;
    public int is_Tut_BulletRocket;
    public int is_Tut_BulletArtillery;
    public int is_Tut_QuestKill;
    public int is_Tut_QuestKey;
    public int is_Tut_QuestDefend_Kill;
    public int is_Tut_QuestDefend_Protect;
    public int is_Tut_Level_0_0;
    public int is_Tut_Level_0_4;
    public int is_Tut_Level_1_7;
    public int is_Tut_Level_3_0;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for any key never written. GameState's reseed writes only some
    /// of these keys, such as is_Tut_ShowShop. The rest, such as is_Tut_QuestKey and
    /// is_Tut_Level_0_0, read 0 after a reset because DeleteAll cleared them.
    /// </summary>
    public Tutorial() {
        is_Tut_ShowShop = PlayerPrefs.GetInt("is_Tut_ShowShop");
        is_Tut_ChangePlayer = PlayerPrefs.GetInt("is_Tut_ChangePlayer");        
        is_Tut_ChooseArea = PlayerPrefs.GetInt("is_Tut_ChooseArea");
        is_Tut_ChooseLevel = PlayerPrefs.GetInt("is_Tut_ChooseLevel");        
        is_Tut_ItemShield = PlayerPrefs.GetInt("is_Tut_ItemShield");
        is_Tut_ItemHeart = PlayerPrefs.GetInt("is_Tut_ItemHeart");
        is_Tut_ItemNitrol = PlayerPrefs.GetInt("is_Tut_ItemNitrol");
        is_Tut_ItemCoin = PlayerPrefs.GetInt("is_Tut_ItemCoin");        
        is_Tut_BulletBound = PlayerPrefs.GetInt("is_Tut_BulletBound");
        is_Tut_BulletThree = PlayerPrefs.GetInt("is_Tut_BulletThree");
        is_Tut_BulletRocket = PlayerPrefs.GetInt("is_Tut_BulletRocket");
        is_Tut_BulletArtillery = PlayerPrefs.GetInt("is_Tut_BulletArtillery");        
        is_Tut_QuestKill = PlayerPrefs.GetInt("is_Tut_QuestKill");
        is_Tut_QuestKey = PlayerPrefs.GetInt("is_Tut_QuestKey");
        is_Tut_QuestDefend_Kill = PlayerPrefs.GetInt("is_Tut_QuestDefend_Kill");
        is_Tut_QuestDefend_Protect = PlayerPrefs.GetInt("is_Tut_QuestDefend_Protect");
        is_Tut_Level_0_0 = PlayerPrefs.GetInt("is_Tut_Level_0_0");
        is_Tut_Level_0_4 = PlayerPrefs.GetInt("is_Tut_Level_0_4");
        is_Tut_Level_1_7 = PlayerPrefs.GetInt("is_Tut_Level_1_7");
        is_Tut_Level_3_0 = PlayerPrefs.GetInt("is_Tut_Level_3_0");
    }
}
