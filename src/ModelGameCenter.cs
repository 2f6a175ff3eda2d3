/*
 * Loads three running totals from PlayerPrefs when constructed, with 0 for any unset key.
 * UpdateDataGameCenter writes all three back and saves.
 */
using UnityEngine;

public class ModelGameCenter
{
    public int totalStar;
    public int totalKill;
    public int totalCoin;
    public ModelGameCenter() {
        totalStar = PlayerPrefs.GetInt("totalStar");
        totalKill = PlayerPrefs.GetInt("totalKill");
        totalCoin = PlayerPrefs.GetInt("totalCoin");
    }

    public void UpdateDataGameCenter() {
        PlayerPrefs.SetInt("totalStar", totalStar);
        PlayerPrefs.SetInt("totalKill", totalKill);
        PlayerPrefs.SetInt("totalCoin", totalCoin);
        PlayerPrefs.Save();
    }
}
