using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's first scene, "0.Loading": builds the scene's objects, runs
/// its frames for a couple of seconds and prints what a player would see and where loading
/// stopped (the engine's log prints as it comes).
/// Saved data lives in a folder that survives runs, so a second run finds it.
/// </summary>
static class Program
{
    static int Main()
    {
        string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TankGame");
        Directory.CreateDirectory(persistent);
        EngineHost.Reset(persistent, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        bool firstLaunch = PlayerPrefs.GetInt("isCreate") == 0;

        // Scene "0.Loading": the persistent managers, then the loading screen and its widgets.
        new GameObject("GameState").AddComponent<GameState>();
        new GameObject("ClientConfig").AddComponent<ClientConfig>();
        new GameObject("AtlasMgr").AddComponent<AtlasMgr>();
        new GameObject("SoundController").AddComponent<SoundController>();
        LoadingHandler loading = new GameObject("LoadingHandler").AddComponent<LoadingHandler>();
        loading.lbl_Status = new GameObject("lbl_Status").AddComponent<UILabel>();
        UpdateMgr update = new GameObject("UpdateMgr").AddComponent<UpdateMgr>();
        update.lbl_Percent = new GameObject("lbl_Percent").AddComponent<UILabel>();
        update.ProgressFill = new GameObject("ProgressFill").AddComponent<UITexture>();

        EngineHost.Run(2f);

        Console.WriteLine("Saved data folder: " + Application.persistentDataPath);
        Console.WriteLine(firstLaunch ? "First launch: default save data written."
                                      : "Saved data found: kept from an earlier run.");
        Console.WriteLine("Coins: " + GameState.DataPlayer.coin + ", sound " + (GameState.DataSetting.isSound == 1 ? "on" : "off")
                          + ", language " + GameState.DataSetting.Language);
        Console.WriteLine("Game data: " + GameState.ListDataLevel.ListLevel.Count + " levels, "
                          + GameState.ListModel.ListModelTank.Count + " tank models, "
                          + GameState.ListModel.ListModelTrap.Count + " trap models");
        Console.WriteLine("Client config: downloaded " + ClientConfig.IsDownloaded + ", version " + ClientConfig.Version);
        Console.WriteLine("Loading screen: \"" + loading.lbl_Status.text + "\" " + update.lbl_Percent.text
                          + " (bar " + update.ProgressFill.fillAmount + ")");
        Console.WriteLine("Resources loaded: " + (AtlasMgr.Instance.AtlatLoaded ? "yes" : "no, loading stopped"));
        // The engine's log was printed above as it came; where loading stopped is its first error.
        Console.WriteLine(EngineHost.Errors.Count == 0 ? "No errors logged." : "Loading stopped at: " + EngineHost.Errors[0]);
        return 0;
    }
}
