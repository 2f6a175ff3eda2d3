/*
 * Copies the player's saved progress from PlayerPrefs into fields when constructed. Each Update
 * method writes one part back and calls Save. Array slots are numbered from 0 but keys from 01, so
 * slot i uses key suffix i+1. UpdateDataLevel also reports area achievement progress.
 */
using UnityEngine;

public class Player {
    /// <summary>
    /// Slot 0 keeps its initial 1 because the constructor's loop starts at 1. Slots 1 to 4 come
    /// from tank_model_01 to tank_model_04.
    /// </summary>
    public int[] ListModelTank = new int[5] { 1, 0, 0, 0, 0 };
    public int[] ListPackTank = new int[6];
    public int[] ListItemTank = new int[7];
    public int coin;
    public int currTank;
    public int isAds;
    public int currArea;
    public int currLevel;
    public int CurrBulletType;
    public int playerTurret;

    public Player() {
        coin = PlayerPrefs.GetInt("coin");
        currTank = PlayerPrefs.GetInt("currTank");
        for(int i = 1; i < 5; i++) {
            int value = PlayerPrefs.GetInt("tank_model_0"+i);
            ListModelTank[i] = value;
        }
        for (int i = 0; i < 6; i++) {
            // Key suffix is "0" plus i+1, e.g. i=5 gives tank_pack_06. This yields two digits only
            // while i+1 is below 10.
            int value = PlayerPrefs.GetInt("tank_pack_0" + (i + 1));
            ListPackTank[i] = value;
        }
        for (int i = 0; i < 7; i++) {
            int value = PlayerPrefs.GetInt("tank_item_0" + (i + 1));
            ListItemTank[i] = value;
        }
        isAds = PlayerPrefs.GetInt("tank_model_no_ads");
        currArea = PlayerPrefs.GetInt("currPlayerArea");
        currLevel = PlayerPrefs.GetInt("currPlayerLevel");
        playerTurret = PlayerPrefs.GetInt("playerTurret");
    }

    public void UpdateDataPlayer() {
    }

    /// <summary>
    /// Saves GameState.DataPlayer.coin rather than this instance's field, so the shared player's
    /// coin is written whichever instance calls this.
    /// </summary>
    public void UpdateCoin() {
        PlayerPrefs.SetInt("coin", GameState.DataPlayer.coin);
        PlayerPrefs.Save();
    }

    public void UpdateDataLevel(int area, int level) {
        currArea = area; currLevel = level;
        // Progress is a percentage of nine levels, e.g. level 3 gives 3 / 9 * 100 = 33.3. The
        // float divisor keeps it from truncating to 0.
        float per = level / 9f * 100f;
        // Reaching an area reports every earlier area at 100. An area outside 0 to 3 reports
        // nothing but is still saved.
        if(area == 0) {
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_0_ID", per);
        } else if (area == 1) {
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_0_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_1_ID", per);
        } else if (area == 2) {
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_0_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_1_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_2_ID", per);
        } else if (area == 3) {
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_0_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_1_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_2_ID", 100);
            GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_AREA_3_ID", per);
        }
        PlayerPrefs.SetInt("currPlayerArea", area);
        PlayerPrefs.SetInt("currPlayerLevel", level);
        PlayerPrefs.Save();
    }

    public void UpdateListPackTank() {
        for (int i = 0; i < 6; i++) {
            PlayerPrefs.SetInt("tank_pack_0" + (i + 1), ListPackTank[i]);
        }
        PlayerPrefs.Save();
    }

    public void UpdateListItemTank() {
        for (int i = 0; i < 7; i++) {            
            PlayerPrefs.SetInt("tank_item_0" + (i + 1), ListItemTank[i]);
        }
        PlayerPrefs.Save();
    }
}
