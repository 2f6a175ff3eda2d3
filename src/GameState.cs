/*
 * Sets up the game's shared state at startup and holds it in static members that other scripts
 * read. On Awake it builds the settings from PlayerPrefs. On a first run, or when isClear is set,
 * it wipes and reseeds every saved pref. It then builds the player, tutorial and achievement-total
 * models from those prefs and loads the level and model JSON data. Start then fills a static table
 * of environment materials from Resources. The models read PlayerPrefs in their constructors, so
 * the reseed must finish before they are created, and ListMaterial stays null until this Start has
 * run.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameState : MonoBehaviour {
    /// <summary>
    /// Reset to 0 in Start each time this component starts.
    /// </summary>
    private int ScreenShotNum;
    /// <summary>
    /// Inspector switch: when true, Awake wipes and reseeds all PlayerPrefs even if a save already
    /// exists, so leaving it on loses saved progress on every launch.
    /// </summary>
    public bool isClear = false;
    public static bool isReplay = false;
    /// <summary>
    /// Environment materials keyed by the asset's name under Resources/Material/Envi, e.g. "2_5".
    /// The table is built in Start, so it is null before that.
    /// </summary>
    public static Dictionary<string, Material> ListMaterial;
    public static Dictionary<string, GameObject> ListItem;
    /// <summary>
    /// These flags are declared here but never assigned by this class, so they hold false until
    /// other code sets them.
    /// </summary>
    public static bool isDMGBooter;
    public static bool isHealthBooter;
    public static bool isShieldPack;
    public static bool isRocketPack;
    public static bool isArtilleryPack;
    public static bool is3RayPack;

    /// <summary>
    /// Read from PlayerPrefs at the start of Awake. It is rebuilt after a reseed so it holds the
    /// freshly written defaults.
    /// </summary>
    public static Setting DataSetting {
        get;
        set;
    }

    public static Player DataPlayer {
        get;
        set;
    }

    public static Tutorial DataTutorial {
        get;
        set;
    }

    /// <summary>
    /// Built from datamodel.json in LoadData.
    /// </summary>
    public static DataModel ListModel {
        get;
        set;
    }
    /// <summary>
    /// Built from datalevel.json in LoadData.
    /// </summary>
    public static DataLevel ListDataLevel {
        get;
        set;
    }
    public static ModelGameCenter DataGameCenter {
        get;
        set;
    }
    /// <summary>
    /// These static indexes are separate from Player.currArea and Player.currLevel. This class
    /// never assigns them, so they start at 0.
    /// </summary>
    public static int currArea {
        get;
        set;
    }
    public static int currLevel {
        get;
        set;
    }
    /// <summary>
    /// Set to "0.Loading" at the start of Awake.
    /// </summary>
    public static string currSceen {
        get;
        set;
    }
    public static bool IsRelease {
        get;
        set;
    }
    public static bool isLoginGameCenter {
        get;
        set;
    }
    public static bool IsLoadOption {
        get;
        set;
    }      
    /// <summary>
    /// Reset to 0 in Start.
    /// </summary>
    public static int teleportDefendNextPos {
        get;
        set;
    }


    /// <summary>
    /// Awake runs before any Start, so the static models built here are ready for other scripts'
    /// Start methods. The order matters: Setting is read first only to test isCreate, the reseed
    /// writes defaults, Setting is rebuilt, and only then are Player, Tutorial and ModelGameCenter
    /// constructed from the saved values.
    /// </summary>
    private void Awake() {
        currSceen = "0.Loading";
        DataSetting = new Setting();
        // PlayerPrefs.GetInt returns 0 for a missing key, so isCreate is 0 on a fresh install. The
        // reseed writes isCreate = 1, so later launches skip this block unless isClear is set.
        if (DataSetting.isCreate == 0 || isClear) {
            // DeleteAll removes every key, including ones not rewritten below, so those read back
            // as their defaults afterwards. For example, currTank, Language and totalStar all read
            // 0 after a reset.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("coin", 0);

            PlayerPrefs.SetInt("currArea", 0);
            PlayerPrefs.SetInt("currLevel", 0);
            PlayerPrefs.SetInt("currPlayerArea", 0);
            PlayerPrefs.SetInt("currPlayerLevel", 0);

            // pack
            PlayerPrefs.SetInt("tank_model_no_ads", 0);

            //setting data
            PlayerPrefs.SetInt("isCreate", 1);
            PlayerPrefs.SetInt("isSound", 1);
            PlayerPrefs.SetFloat("volumeBGM", 1);
            PlayerPrefs.SetFloat("volumeSFX", 1);

            //datalevel
            PlayerPrefs.SetString("0-0", "0,00:00,0,0");
            PlayerPrefs.SetString("0-1", "1,00:00,0,0");
            PlayerPrefs.SetString("0-2", "1,00:00,0,0");
            PlayerPrefs.SetString("0-3", "0,00:00,0,0");
            PlayerPrefs.SetString("0-4", "0,00:00,0,0");
            PlayerPrefs.SetString("0-5", "1,00:00,0,0");
            PlayerPrefs.SetString("0-6", "1,00:00,0,0");
            PlayerPrefs.SetString("0-7", "1,00:00,0,0");
            PlayerPrefs.SetString("0-8", "3,00:00,0,0");

            PlayerPrefs.SetString("1-0", "0,00:00,0,0");
            PlayerPrefs.SetString("1-1", "0,00:00,0,0");
            PlayerPrefs.SetString("1-2", "0,00:00,0,0");
            PlayerPrefs.SetString("1-3", "2,00:00,0,0");
            PlayerPrefs.SetString("1-4", "1,00:00,0,0");
            PlayerPrefs.SetString("1-5", "1,00:00,0,0");
            PlayerPrefs.SetString("1-6", "2,00:00,0,0");
            PlayerPrefs.SetString("1-7", "0,00:00,0,0");
            PlayerPrefs.SetString("1-8", "3,00:00,0,0");

            PlayerPrefs.SetString("2-0", "1,00:00,0,0");
            PlayerPrefs.SetString("2-1", "1,00:00,0,0");
            PlayerPrefs.SetString("2-2", "0,00:00,0,0");
            PlayerPrefs.SetString("2-3", "0,00:00,0,0");
            PlayerPrefs.SetString("2-4", "1,00:00,0,0");
            PlayerPrefs.SetString("2-5", "1,00:00,0,0");
            PlayerPrefs.SetString("2-6", "1,00:00,0,0");
            PlayerPrefs.SetString("2-7", "1,00:00,0,0");
            PlayerPrefs.SetString("2-8", "3,00:00,0,0");

            PlayerPrefs.SetString("3-0", "2,00:00,0,0");
            PlayerPrefs.SetString("3-1", "1,00:00,0,0");
            PlayerPrefs.SetString("3-2", "1,00:00,0,0");
            PlayerPrefs.SetString("3-3", "1,00:00,0,0");
            PlayerPrefs.SetString("3-4", "1,00:00,0,0");
            PlayerPrefs.SetString("3-5", "2,00:00,0,0");
            PlayerPrefs.SetString("3-6", "1,00:00,0,0");
            PlayerPrefs.SetString("3-7", "1,00:00,0,0");
            PlayerPrefs.SetString("3-8", "3,00:00,0,0");

            PlayerPrefs.SetInt("is_Tut_ShowShop", 0);
            PlayerPrefs.SetInt("is_Tut_ChangePlayer", 0);
            PlayerPrefs.SetInt("is_Tut_ChooseArea", 0);
            PlayerPrefs.SetInt("is_Tut_ChooseLevel", 0);
            PlayerPrefs.SetInt("is_Tut_ItemShield", 0);
            PlayerPrefs.SetInt("is_Tut_ItemHeart", 0);
            PlayerPrefs.SetInt("is_Tut_ItemNitrol", 0);
            PlayerPrefs.SetInt("is_Tut_ItemCoin", 0);
            PlayerPrefs.SetInt("is_Tut_BulletBound", 0);
            PlayerPrefs.SetInt("is_Tut_BulletThree", 0);
            PlayerPrefs.SetInt("is_Tut_BulletRocket", 0);
            PlayerPrefs.SetInt("is_Tut_BulletBoom", 0);
            PlayerPrefs.SetInt("is_Tut_QuestKill", 0);
            PlayerPrefs.SetInt("is_Tut_QuestTime", 0);
            PlayerPrefs.SetInt("is_Tut_QuestCollect", 0);
            PlayerPrefs.SetInt("staticControl", 0);
            // Flushes the seeded values to disk before Setting is rebuilt and the other models
            // read them.
            PlayerPrefs.Save();
            // Rebuilt so DataSetting holds the seeded values (isSound 1, both volumes 1, isCreate
            // 1) rather than the zeros read before the wipe.
            DataSetting = new Setting();
            // Called only on the reseed path, never on a normal launch.
            GameCenter.Instance.ResetAchievements();
        }

        DataPlayer = new Player();
        DataTutorial = new Tutorial();
        DataGameCenter = new ModelGameCenter();

        // Both flags are forced on every launch, overwriting any earlier value of these statics.
        IsRelease = true;
        IsLoadOption = false;
        // Runs after the models are built. It copies and parses the JSON files synchronously, so
        // Awake does not return until both are loaded.
        LoadData();
    }

    /// <summary>
    /// Rebuilds the static material table from scratch each time a GameState starts, dropping any
    /// earlier table. Resources.Load returns null for a missing asset and the as cast keeps it
    /// null, so a wrong path stores a null entry rather than failing here. Dictionary.Add throws on
    /// a repeated key, so every added key must be unique.
    /// </summary>
    void Start()
    {
        ListMaterial = new Dictionary<string, Material>();
        // Each key is the same as the asset name after Material/Envi/, e.g. key "1_1" loads
        // Material/Envi/1_1.
        ListMaterial.Add("1_1", Resources.Load("Material/Envi/1_1", typeof(Material)) as Material);
        ListMaterial.Add("1_2", Resources.Load("Material/Envi/1_2", typeof(Material)) as Material);
        ListMaterial.Add("1_3", Resources.Load("Material/Envi/1_3", typeof(Material)) as Material);
        ListMaterial.Add("1_5", Resources.Load("Material/Envi/1_5", typeof(Material)) as Material);
        ListMaterial.Add("1_6", Resources.Load("Material/Envi/1_6", typeof(Material)) as Material);
        ListMaterial.Add("1_7", Resources.Load("Material/Envi/1_7", typeof(Material)) as Material);
        ListMaterial.Add("1_8", Resources.Load("Material/Envi/1_8", typeof(Material)) as Material);
        ListMaterial.Add("1_9", Resources.Load("Material/Envi/1_9", typeof(Material)) as Material);
        ListMaterial.Add("1_10", Resources.Load("Material/Envi/1_10", typeof(Material)) as Material);
        ListMaterial.Add("1_11", Resources.Load("Material/Envi/1_11", typeof(Material)) as Material);
        ListMaterial.Add("1_12", Resources.Load("Material/Envi/1_12", typeof(Material)) as Material);
        ListMaterial.Add("1_13", Resources.Load("Material/Envi/1_13", typeof(Material)) as Material);
        ListMaterial.Add("1_14", Resources.Load("Material/Envi/1_14", typeof(Material)) as Material);
        ListMaterial.Add("1_15", Resources.Load("Material/Envi/1_15", typeof(Material)) as Material);
        ListMaterial.Add("1_16", Resources.Load("Material/Envi/1_16", typeof(Material)) as Material);
        ListMaterial.Add("1_17", Resources.Load("Material/Envi/1_17", typeof(Material)) as Material);
        ListMaterial.Add("1_18", Resources.Load("Material/Envi/1_18", typeof(Material)) as Material);
        ListMaterial.Add("1_19", Resources.Load("Material/Envi/1_19", typeof(Material)) as Material);
        ListMaterial.Add("1_20", Resources.Load("Material/Envi/1_20", typeof(Material)) as Material);

        ListMaterial.Add("2_1", Resources.Load("Material/Envi/2_1", typeof(Material)) as Material);
        ListMaterial.Add("2_2", Resources.Load("Material/Envi/2_2", typeof(Material)) as Material);
        ListMaterial.Add("2_3", Resources.Load("Material/Envi/2_3", typeof(Material)) as Material);
        ListMaterial.Add("2_4", Resources.Load("Material/Envi/2_4", typeof(Material)) as Material);
        ListMaterial.Add("2_5", Resources.Load("Material/Envi/2_5", typeof(Material)) as Material);
        ListMaterial.Add("2_6", Resources.Load("Material/Envi/2_6", typeof(Material)) as Material);
        ListMaterial.Add("2_7", Resources.Load("Material/Envi/2_7", typeof(Material)) as Material);
        ListMaterial.Add("2_8", Resources.Load("Material/Envi/2_8", typeof(Material)) as Material);
        ListMaterial.Add("2_9", Resources.Load("Material/Envi/2_9", typeof(Material)) as Material);
        ListMaterial.Add("2_10", Resources.Load("Material/Envi/2_10", typeof(Material)) as Material);
        ListMaterial.Add("2_11", Resources.Load("Material/Envi/2_11", typeof(Material)) as Material);
        ListMaterial.Add("2_12", Resources.Load("Material/Envi/2_12", typeof(Material)) as Material);
        ListMaterial.Add("2_13", Resources.Load("Material/Envi/2_13", typeof(Material)) as Material);
        ListMaterial.Add("2_14", Resources.Load("Material/Envi/2_14", typeof(Material)) as Material);
        ListMaterial.Add("2_15", Resources.Load("Material/Envi/2_15", typeof(Material)) as Material);
        ListMaterial.Add("2_16", Resources.Load("Material/Envi/2_16", typeof(Material)) as Material);
        ListMaterial.Add("2_17", Resources.Load("Material/Envi/2_17", typeof(Material)) as Material);

        ListMaterial.Add("3_1", Resources.Load("Material/Envi/3_1", typeof(Material)) as Material);
        ListMaterial.Add("3_2", Resources.Load("Material/Envi/3_2", typeof(Material)) as Material);
        ListMaterial.Add("3_3", Resources.Load("Material/Envi/3_3", typeof(Material)) as Material);
        ListMaterial.Add("3_4", Resources.Load("Material/Envi/3_4", typeof(Material)) as Material);
        ListMaterial.Add("3_5", Resources.Load("Material/Envi/3_5", typeof(Material)) as Material);
        ListMaterial.Add("3_6", Resources.Load("Material/Envi/3_6", typeof(Material)) as Material);
        ListMaterial.Add("3_7", Resources.Load("Material/Envi/3_7", typeof(Material)) as Material);
        ListMaterial.Add("3_8", Resources.Load("Material/Envi/3_8", typeof(Material)) as Material);
        ListMaterial.Add("3_9", Resources.Load("Material/Envi/3_9", typeof(Material)) as Material);
        ListMaterial.Add("3_10", Resources.Load("Material/Envi/3_10", typeof(Material)) as Material);
        ListMaterial.Add("3_11", Resources.Load("Material/Envi/3_11", typeof(Material)) as Material);
        ListMaterial.Add("3_12", Resources.Load("Material/Envi/3_12", typeof(Material)) as Material);
        ListMaterial.Add("3_13", Resources.Load("Material/Envi/3_13", typeof(Material)) as Material);
        ListMaterial.Add("3_14", Resources.Load("Material/Envi/3_14", typeof(Material)) as Material);
        ListMaterial.Add("3_15", Resources.Load("Material/Envi/3_15", typeof(Material)) as Material);
        ListMaterial.Add("3_16", Resources.Load("Material/Envi/3_16", typeof(Material)) as Material);
        ListMaterial.Add("3_17", Resources.Load("Material/Envi/3_17", typeof(Material)) as Material);
        ListMaterial.Add("3_18", Resources.Load("Material/Envi/3_18", typeof(Material)) as Material);

        ListMaterial.Add("4_1", Resources.Load("Material/Envi/4_1", typeof(Material)) as Material);
        ListMaterial.Add("4_2", Resources.Load("Material/Envi/4_2", typeof(Material)) as Material);
        ListMaterial.Add("4_3", Resources.Load("Material/Envi/4_3", typeof(Material)) as Material);
        ListMaterial.Add("4_4", Resources.Load("Material/Envi/4_4", typeof(Material)) as Material);
        ListMaterial.Add("4_5", Resources.Load("Material/Envi/4_5", typeof(Material)) as Material);
        ListMaterial.Add("4_6", Resources.Load("Material/Envi/4_6", typeof(Material)) as Material);
        ListMaterial.Add("4_7", Resources.Load("Material/Envi/4_7", typeof(Material)) as Material);
        ListMaterial.Add("4_8", Resources.Load("Material/Envi/4_8", typeof(Material)) as Material);
        ListMaterial.Add("4_9", Resources.Load("Material/Envi/4_9", typeof(Material)) as Material);

        teleportDefendNextPos = 0;
        ScreenShotNum = 0;
        // Cleared here, after Awake, so it reads false until some later code sets it.
        isLoginGameCenter = false;
    }


    /// <summary>
    /// Makes sure writable copies of datalevel.json and datamodel.json exist under
    /// persistentDataPath, then parses both. A copy is made only when the persistent file is
    /// missing, so an existing copy is never replaced by the bundled one. Any exception from the
    /// file calls propagates out of Awake.
    /// </summary>
    void LoadData() {
        string filePath = Application.persistentDataPath + "/datalevel.json";
        string filePathInApp = System.IO.Path.Combine(Application.streamingAssetsPath, "datalevel.json");
        if (!File.Exists(filePath)) {
            // On Android, streamingAssetsPath points inside the packaged app, which File cannot
            // read, so the bundled file is fetched through WWW instead.
            if (Application.platform == RuntimePlatform.Android) {
                WWW reader = new WWW(filePathInApp);
                // Spins on the main thread until the request finishes, so the copy is complete
                // before the file is read below.
                while (!reader.isDone) {

                }
                File.WriteAllBytes(filePath, reader.bytes);
            } else
                File.Copy(filePathInApp, filePath);
        }

        string filePathj = Application.persistentDataPath + "/datamodel.json";
        string filePathjInApp = System.IO.Path.Combine(Application.streamingAssetsPath, "datamodel.json");
        if (!File.Exists(filePathj)) {
            if (Application.platform == RuntimePlatform.Android) {
                WWW reader = new WWW(filePathjInApp);
                while (!reader.isDone) {

                }
                File.WriteAllBytes(filePathj, reader.bytes);
            } else
                File.Copy(filePathjInApp, filePathj);
        }

        // Model data is parsed before level data, and each constructor receives the whole parsed
        // JSON object.
        string file = File.ReadAllText(filePathj);
        JSONObject j = new JSONObject(file);
        ListModel = new DataModel(j);

        string filer = File.ReadAllText(filePath);
        JSONObject jr = new JSONObject(filer);
        ListDataLevel = new DataLevel(jr);
    }
}
