/*
 * Loads a level in two parallel parts behind a progress bar. Map tiles read from a JSON file are
 * rebuilt as meshes and instantiated one per repeating call. Meanwhile a CellMatrixData asset is
 * fetched from asset bundles and the level scene is loaded additively. The scene is held from
 * activating until both parts are ready: whichever finishes second sets allowSceneActivation, with
 * isLoadedMap and async as shared state. LoadGameWorld later hands the matrix to the 'Game World'
 * grid once that scene exists.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using AssetBundles;
using System.Collections.Generic;
using Apex.WorldGeometry;
using UnityEngine.SceneManagement;
using System.Text;
using DG.Tweening;


public class SceneDataLoader : MonoBehaviour
{

    /// <summary>
    /// Set by the first loader to wake; later instances leave it untouched.
    /// </summary>
    public static SceneDataLoader Instance;
    public GameObject UI_Root;
    string Path;
    JSONObject loadGameWorld;
    JSONObject loadMesh;
    JSONObject loadTileTools;


    public GameObject TileToolObject;
    public MeshRenderer TileToolRenderer;
    public MeshFilter TileToolFilter;
    /// <summary>
    /// One mesh per LoadMesh entry, indexed by the mesh number in each tile record.
    /// </summary>
    List<Mesh> ListMesh;


    GameObject InitGameWorld;
    GameObject TempObject;
    GridComponent DataGameWorld;

    /// <summary>
    /// Grid data from the asset bundle; LoadGameWorld must run only after StartGameWorldLoader has
    /// set this.
    /// </summary>
    CellMatrixData MatrixData;

    bool isLoading = false;
    /// <summary>
    /// Pending scene load; InitObject releases its activation if the tiles finish after LoadLevel
    /// started.
    /// </summary>
    AsyncOperation async;
    public UITexture spr_Loading;
    public UILabel lbl_LoadingPercent;

    /// <summary>
    /// True only on the instance that became Instance; gates the automatic level load in
    /// InitAssetManager.
    /// </summary>
    bool isLoadNewLevel = false;

    // Init mesh
    int numObject;
    /// <summary>
    /// Kept as a float so numObject / maxObject in InitObject yields a fraction.
    /// </summary>
    float maxObject;
    private float initTimeStep = 0.02f;
     float initTime;
    void Awake()
    {
        if (Instance == null)
        {
            SceneDataLoader.Instance = this;
            isLoadNewLevel = true;
        }
    }
    void Start()

    {
                DG.Tweening.DOTween.Init();
        UI_Root.SetActive(true);
        isLoading = false;
        isLoadedMap = false;
        ListMesh = new List<Mesh>();
        StartCoroutine(InitAssetManager());
        // Bar length in world x. MoveIcon maps progress 0..1 onto it from the fixed startPos,
        // because LoadingStart itself moves.
        distance = LoadingFinish.position.x - LoadingStart.position.x;
        startPos = LoadingStart.position.x;
    }

    public IEnumerator InitAssetManager()
    {
        // Any earlier AssetBundleManager object is destroyed before Initialize sets the manager up
        // again.
        GameObject last_AssetBundleManager = GameObject.Find("AssetBundleManager");
        if (last_AssetBundleManager != null)
        {
            Destroy(last_AssetBundleManager);
            yield return StartCoroutine(Initialize());
        }
        else
        {
            yield return StartCoroutine(Initialize());
        }
        if (isLoadNewLevel)
        {
            // The scene name uses the 0-based area and level, so area 0, level 2 gives
            // 'Level_0_2'.
            GameState.currSceen = "Level_" + GameState.currArea.ToString() + "_" + GameState.currLevel.ToString();
            StartSceneDataLoader(GameState.currSceen);
        }
    }

    public void StartSceneDataLoader(string newLevel)
    {
        // Area and level are shown 1-based here, so area 0, level 2 is displayed as 1 and 3.
        lbl_LoadingState.text = LanguageController.getText("_LOADING_") + "\n" + LanguageController.getText("_AREA_") + " " + (GameState.currArea + 1).ToString() + " - " + LanguageController.getText("_LEVEL_") + " " + (GameState.currLevel + 1).ToString();
        isLoadedMap = false;
        Time.timeScale = 1;
        GameState.currSceen = newLevel;
        Path = Application.persistentDataPath + "/Data/Map/" + newLevel + ".json";
        byte[] data = AtlasMgr.getByte("Map/" + newLevel + ".json");
        string stringdata = Encoding.UTF8.GetString(data);

        JSONObject jsonData = new JSONObject(stringdata, -2, false, false);

        // LoadMesh is a list of triangle index lists; LoadTileTools holds one record per tile.
        loadMesh = jsonData.GetField("LoadMesh");

        loadTileTools = jsonData.GetField("LoadTileTools");
        spr_Loading.fillAmount = 0f;
        MoveIcon(spr_Loading.fillAmount);
        LoadObjectTileTool(newLevel);

        // Tile building and the asset and scene loading run side by side from here.
        StartCoroutine(StartGameWorldLoader());
    }

    void LoadObjectTileTool(string newLevel)
    {
        // The previous level's tiles live under TempObject, so destroying it clears them before
        // the new set is built.
        if (TempObject) { Destroy(TempObject); }

        TempObject = new GameObject("tempObject");
        TempObject.transform.parent = gameObject.transform;
        // Template placed at height 1000; each tile is cloned from it after its mesh and material
        // are swapped in.
        TileToolObject = Instantiate(Resources.Load("Prefabs/TileToolModel"), new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
        TileToolFilter = TileToolObject.GetComponent<MeshFilter>();
        TileToolRenderer = TileToolObject.GetComponent<MeshRenderer>();

        ListMesh = new List<Mesh>();
        for (int j = 0; j < loadMesh.Count; j++)
        {
            Mesh mesh = new Mesh();
            // Each mesh copies the template's vertex data and replaces only the triangle list, so
            // an entry of 6 indices gives two triangles over the template's vertices.
            mesh.vertices = TileToolFilter.sharedMesh.vertices;
            mesh.triangles = TileToolFilter.sharedMesh.triangles;
            mesh.uv = TileToolFilter.sharedMesh.uv;
            mesh.normals = TileToolFilter.sharedMesh.normals;
            mesh.tangents = TileToolFilter.sharedMesh.tangents;
            mesh.colors = TileToolFilter.sharedMesh.colors;
            int[] triangles = new int[loadMesh[j].Count];
            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = int.Parse(loadMesh[j][i].ToString());
            }
            mesh.triangles = triangles;
            ListMesh.Add(mesh);
        }

        lbl_LoadingPercent.text = (spr_Loading.fillAmount * 100f).ToString("0") + "%";
        numObject = 0;
        maxObject = loadTileTools.Count;
        initTime = loadTileTools.Count * initTimeStep;
        // Repeats InitObject at a very short interval until CancelInvoke in its final branch; each
        // call places one tile.
        InvokeRepeating("InitObject", 0f, 0.00002f);
    }

    void InitObject()
    {
        // With an empty LoadTileTools, the first call goes straight to the final branch and the
        // bar stays at 0.
        if (numObject < maxObject)
        {
            // Tile record layout: [0] position xyz, [1] Euler angles xyz, [2] index into ListMesh,
            // [3] key into GameState.ListMaterial, [4] layer.
            int numMesh = (int)loadTileTools[numObject][2].f;
            // Mesh and material are set on the template before Instantiate so the clone starts
            // with them.
            TileToolFilter.sharedMesh = ListMesh[numMesh];

            string numMat = loadTileTools[numObject][3].str;
            TileToolRenderer.sharedMaterial = GameState.ListMaterial[numMat];

            var TempTile = Instantiate(TileToolObject, Vector3.zero, Quaternion.identity);
            TempTile.transform.position = new Vector3(loadTileTools[numObject][0][0].f, loadTileTools[numObject][0][1].f, loadTileTools[numObject][0][2].f);
            TempTile.transform.eulerAngles = new Vector3(loadTileTools[numObject][1][0].f, loadTileTools[numObject][1][1].f, loadTileTools[numObject][1][2].f);
            TempTile.layer = (int)loadTileTools[numObject][4].f;
            TempTile.transform.parent = TempObject.transform;
        }
        else
        {
            // Final call: remove the template, mark the map as built, release scene activation if
            // LoadLevel has already started, and stop the repeating calls; the progress stays at 100%.
            Destroy(TileToolObject);
            isLoadedMap = true;
            if (async != null)
            {
                async.allowSceneActivation = true;
            }
            CancelInvoke("InitObject");
            return;
        }
        numObject++;
        // For example, 50 of 200 tiles placed gives 0.25, shown as 25%.
        float percent = numObject / maxObject;
        lbl_LoadingPercent.text = (percent * 100f).ToString("0") + "%";
        spr_Loading.fillAmount = percent;
        MoveIcon(percent);
    }

    IEnumerator StartGameWorldLoader()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        string level = GameState.currArea.ToString() + "_" + GameState.currLevel.ToString();

        // The bundle 'matrix/<area>_<level>' holds an asset named after the scene, such as
        // 'matrix/0_2' with 'Level_0_2'. A null request ends the coroutine, so the scene load
        // never starts.
        var request = AssetBundleManager.LoadAssetAsync("matrix/" + level, GameState.currSceen, typeof(CellMatrixData));
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        MatrixData = request.GetAsset<CellMatrixData>();
        GameState.isReplay = false;
        LoadNewLevel(GameState.currSceen);
    }

    public void LoadGameWorld()
    {

        DataGameWorld = GameObject.Find("Game World").GetComponent<GridComponent>();
        DataGameWorld.bakedData = MatrixData;
        DataGameWorld.InitGrid();
    }

    protected IEnumerator Initialize()
    {
        // The encrypted bundle source folder is set before Initialize; the wait happens only when
        // Initialize returns a request.
        AssetBundleManager.SetSourceEncryptAssetBundle(Application.persistentDataPath +"/EncryptionData/AssetBundles/");
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
    }



    public void LoadNewLevel(string newScene)
    {
        StartCoroutine(LoadLevel(newScene));
    }

    public void ReloadLevel(string currScene)
    {
        // The old scene is unloaded before the same name is loaded again additively.
        SceneManager.UnloadScene(currScene);
        StartCoroutine(LoadLevel(currScene));
    }


    public void LoadNextLevel(string oldScene, string newScene)
    {

        SceneManager.UnloadScene(oldScene);
        StartCoroutine(LoadLevel(newScene));
    }




    IEnumerator LoadLevel(string newScene)
    {
        API_WebGame.Instance.PUT_LOG("LoadLevel " + newScene, LOG_TYPE.TRACKING);
        Application.backgroundLoadingPriority = ThreadPriority.High;
        UI_Root.SetActive(true);
        isLoading = true;
        // Additive, so this loader and its UI stay loaded alongside the level.
        async = SceneManager.LoadSceneAsync(newScene, LoadSceneMode.Additive);

        // isLoadedMap is reset only in Start and StartSceneDataLoader, so ReloadLevel and
        // LoadNextLevel activate at once after a finished map.
        if (isLoadedMap)
        {
            async.allowSceneActivation = true;
        }
        else
        {

            async.allowSceneActivation = false;
        }
        // While activation is held, the operation does not complete, so this waits until
        // activation is allowed.
        yield return async;
    }

    float distance;
    float startPos;
    public Transform LoadingStart;
    public Transform LoadingFinish;
    bool isLoadedMap = false;

    public UILabel  lbl_LoadingState;

    public void MoveIcon(float percent)
    {
        // With startPos 0, distance 10 and percent 0.25, this gives x = 2.5.
        float xpos = (percent * distance) + startPos;

        Vector3 newPos = new Vector3(xpos,LoadingStart.transform.position.y, LoadingStart.transform.position.z);


        // At 0 the marker snaps back to startPos, since it may still sit where an earlier load
        // left it.
        if (percent == 0)
        {
            LoadingStart.position = new Vector3(startPos, LoadingStart.position.y, LoadingStart.position.z);
        }
        // When ClientConfig.IsDownloaded is 0, the marker tweens linearly over 0.01 s; otherwise
        // it jumps straight to the position.
        if(ClientConfig.IsDownloaded == 0)
        {
            LoadingStart.gameObject.transform.DOMove(newPos, 0.01f).SetEase(Ease.Linear);
        }
        else
        LoadingStart.transform.position = new Vector3(xpos, LoadingStart.transform.position.y, LoadingStart.transform.position.z);
    }

}
