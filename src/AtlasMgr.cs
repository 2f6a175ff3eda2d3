/*
 * Loads the game's PNG textures at startup, either from a packed encrypted store or from loose
 * files, then groups them by atlas and looks them up by name. LoadAtlas first fills the static
 * ListByteDecompress by unpacking the data.bin/data.json pair in every directory under the
 * EncryptionData/Data folder. CheckAtlasEncrypt then builds MyAtlas and a load queue from the PNG
 * entries. A chain of coroutines decodes one queued item per run and reports progress through
 * UpdateMgr. When the queue is done it sets AtlatLoaded, starts sound loading and loads the home
 * scene, after which Load and getByte serve lookups by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtlasMgr : MonoBehaviour {
    public static AtlasMgr Instance;
    public bool AtlatLoaded = false;
    /// <summary>
    /// Chunk size used when file bytes are interleaved in data.bin; a file's bytes arrive in pieces
    /// of this many bytes, with its last piece shorter.
    /// </summary>
    static int MAX_BYTE = 88888;
    static string DataPath = string.Empty;
    string PATH;
    /// <summary>
    /// Holds every unpacked file from all directories, appended in directory-walk order; on the
    /// encrypted path AtlasItem.ItemId indexes into this list.
    /// </summary>
    public static List<DATAIMPORT> ListByteDecompress = new List<DATAIMPORT>();

    public List<AtlasInfo> MyAtlas;
    /// <summary>
    /// Items waiting to be decoded, walked in order by QueueLoadItemId and set to null once loading
    /// finishes.
    /// </summary>
    List<AtlasItem> QueueLoadItem;
    int QueueLoadItemId = 0;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start () {
    }
    public void LoadAtlas()
    {
        LoadingHandler.Instance.ShowStatus(LanguageController.getText("_LOADINGRESOURCE_"));
        UpdateMgr.Instance.UpdateProcess(0);
        // PATH is read only by the loose-file path, CheckAtlas and LoadItem.
        PATH = Application.persistentDataPath + "/Data/Atlas/";
        // ImportBundle must finish first, because CheckAtlasEncrypt indexes ListByteDecompress,
        // which ImportBundle fills.
        ImportBundle();
        CheckAtlasEncrypt();
    }
    /// <summary>
    /// Searches linearly by name. On a miss the out value is a fresh AtlasInfo that is not in
    /// MyAtlas, so the caller must add it.
    /// </summary>
    bool IsAtlasAdded(string atlas, out AtlasInfo outatlas)
    {
        outatlas = new AtlasInfo();
        foreach (AtlasInfo item in MyAtlas)
        {
            if (item.Name == atlas)
            {
                outatlas = item;
                return true;
            }
        }
        return false;
    }
    void CheckAtlasEncrypt()
    {
        MyAtlas = new List<AtlasInfo>();
        QueueLoadItem = new List<AtlasItem>();
        QueueLoadItemId = 0;
        for (int i = 0; i < ListByteDecompress.Count; i++)
        {
            // Only entries whose name contains .png become atlas items; other unpacked files stay
            // reachable through getByte.
            if(ListByteDecompress[i].filename.Contains(".png") == false)
            {
                continue;
            }
            //Check atlas data
            AtlasInfo SAtlas = new AtlasInfo();
            // On a hit SAtlas is the existing entry, so every file from the same relative
            // directory is appended to one shared atlas.
            if (IsAtlasAdded(ListByteDecompress[i].path, out SAtlas) == false)
            {
                SAtlas.Name = ListByteDecompress[i].path;
                SAtlas.Items = new List<AtlasItem>();
                MyAtlas.Add(SAtlas);
            }
            string name = ListByteDecompress[i].filename.Replace(".png", string.Empty);
            //Load item
            var tmpAtl = new AtlasItem(i, SAtlas.Items.Count, SAtlas.Name, name);
            SAtlas.Items.Add(tmpAtl);
            QueueLoadItem.Add(tmpAtl);
        }
        StartCoroutine(LoadItemSecure());
    }
    void CheckAtlas()
    {
        MyAtlas = new List<AtlasInfo>();
        QueueLoadItem = new List<AtlasItem>();
        QueueLoadItemId = 0;
        string[] atlases = System.IO.Directory.GetDirectories(PATH);
        for (int j = 0; j < atlases.Length; j++)
        {
            AtlasInfo SAtlas = new AtlasInfo();
            SAtlas.Name = atlases[j].Replace(PATH, string.Empty);
            string[] filePaths = System.IO.Directory
                                        .GetFiles(atlases[j], "*.png");
            SAtlas.Items = new List<AtlasItem>();
            MyAtlas.Add(SAtlas);
            for (int k = 0; k < filePaths.Length; k++)
            {
                string item_name = filePaths[k].Replace(PATH + SAtlas.Name + "/", string.Empty).Replace(".png", string.Empty);
                // Here the meaning is reversed: ItemId is the file index k within the atlas and
                // AtlasId is the atlas index j, matching LoadItem's MyAtlas[AtlasId].Items[ItemId]
                // lookup.
                var tmpAtl = new AtlasItem(k, j, SAtlas.Name, item_name);
                MyAtlas[j].Items.Add(tmpAtl);
                QueueLoadItem.Add(tmpAtl);
            }
        }
        StartCoroutine(LoadItem());
    }
    static void ImportBundle()
    {
        string FullPath = Application.persistentDataPath + "/EncryptionData/";
        StoreAssetBundleEncrypt(FullPath + "Data/");
    }
    public static byte[] getByte(string assetname)
    {
        foreach (DATAIMPORT item in ListByteDecompress)
        {
            string fullpath = item.path;
            // Entries from the root Data folder have an empty path, so their key is just the
            // filename; others match as path/filename.
            if (item.path != string.Empty)
                fullpath = fullpath + "/";
            if (fullpath + item.filename == assetname)
            {
                return item.ListBytes;
            }
        }
        // A missing asset yields an empty array rather than null.
        return new byte[0];
    }
    static void StoreAssetBundleEncrypt(string path)
    {
        int TotalItem;
        // Entries from earlier directories are already in the list, so this directory's files are
        // indexed from TotalItem onward.
        TotalItem = ListByteDecompress.Count;
        //reader
        byte[] MyByte = System.IO.File.ReadAllBytes(path + "/data.bin");
        string exportImageJson = MaHoa.Decrypt(System.IO.File.ReadAllText(path + "/data.json"));
        DATAEXPORT tmpData = JsonUtility.FromJson<DATAEXPORT>(exportImageJson);
        //Tạo các Image set
        for (int i = 0; i < tmpData.MaxByte.Count; i++)
        {
            var tmpImages = new DATAIMPORT();
            tmpImages.CurrentByte = 0;
            tmpImages.MaxByte = tmpData.MaxByte[i];
            tmpImages.ListBytes = new byte[tmpImages.MaxByte];
            tmpImages.filename = tmpData.ListFileName[i];
            // Stores the directory relative to EncryptionData/Data, which is empty for the root;
            // getByte and Load match on this string.
            tmpImages.path = path.Replace(Application.persistentDataPath + "/EncryptionData/Data/", string.Empty);
            ListByteDecompress.Add(tmpImages);
        }
        int CurrenPos = 0;
        // data.bin is a sequence of chunks, and each value in order names which file, counted from
        // TotalItem, the next chunk belongs to. A 200000-byte file takes chunks of 88888, 88888
        // and 22224 bytes: Target goes 88888, then 177776, then 266664 is capped to 200000.
        foreach (int item in tmpData.order)
        {
            DATAIMPORT tmpImages = ListByteDecompress[TotalItem + item];
            //Nếu tỏng đây còn MAX_BYTE nữa thì gán đến MAX_BYTE, còn không thì gán đến hết
            //Số kí tự đang là n, nếu n+MAX_BYTE lớn hơn số kí tự cho phép, thì gán đên số kí tự cho phép, còn không thì se cong voi MAXBYTE
            int Target = tmpImages.CurrentByte + MAX_BYTE;
            if (Target > tmpImages.MaxByte)
            {
                //So sanh thu so ky tu co ma dat den vi tri da copy cong voi so ky tu cho phep, so voi ky tu tong thi lon hon
                Target = tmpImages.MaxByte;
            }
            for (int i = tmpImages.CurrentByte; i < Target; i++)
            {
                tmpImages.ListBytes[i] = MyByte[CurrenPos];
                CurrenPos++;
            }
            tmpImages.CurrentByte = Target;
            // Writes the updated entry back so the list holds the advanced CurrentByte.
            ListByteDecompress[TotalItem + item] = tmpImages;
        }
        //Loop each path
        string[] listdir = System.IO.Directory.GetDirectories(path);
        // Recurses depth-first into subdirectories after this directory's own files have been
        // added.
        for (int i = 0; i < listdir.Length; i++)
        {
            StoreAssetBundleEncrypt(listdir[i]);
        }

    }
    /// <summary>
    /// Decodes the item at QueueLoadItemId, yields, then starts itself again for the next item, so
    /// one texture is decoded per run. QueueLoadItem must hold at least one item, because the first
    /// index is read before any count check.
    /// </summary>
    IEnumerator LoadItemSecure()
    {
        Texture2D tempTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        tempTexture.Compress(false);
        tempTexture.wrapMode = TextureWrapMode.Clamp;
        tempTexture.LoadImage(ListByteDecompress[QueueLoadItem[QueueLoadItemId].ItemId].ListBytes);
        AtlasInfo atl;
        // The atlas is found here because CheckAtlasEncrypt added it before queuing the item.
        IsAtlasAdded(QueueLoadItem[QueueLoadItemId].AtlasName, out atl);
        atl.Items[QueueLoadItem[QueueLoadItemId].AtlasId].STexture = tempTexture;
        yield return true;
        //finish
        if (QueueLoadItemId < QueueLoadItem.Count - 1)
        {
            // Reports the integer percent of items before this one; for example, index 4 of 10
            // reports 40. The final branch reports 100.
            UpdateMgr.Instance.UpdateProcess(QueueLoadItemId * 100 / QueueLoadItem.Count);
            QueueLoadItemId++;
            StartCoroutine(LoadItemSecure());
        }
        else
        {
            UpdateMgr.Instance.UpdateProcess(100);
            AtlatLoaded = true;
            QueueLoadItem = null;
            SoundController.Instance.StartLoadSound();
            // Completion order is: flag set, queue released, sound loading started, then the scene
            // change.
            StartCoroutine(LoadHome());
        }
    }
    IEnumerator LoadItem()
    {
        string url = "file://" + PATH + QueueLoadItem[QueueLoadItemId].AtlasName + "/" + QueueLoadItem[QueueLoadItemId].ItemName + ".png";
        WWW www = new WWW(url);
        yield return www;
        // A failed read is logged and skipped. That item's STexture stays null, so Load returns
        // the blank fallback for it.
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Texture2D tempTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tempTexture.Compress(false);
            tempTexture.wrapMode = TextureWrapMode.Clamp;
            www.LoadImageIntoTexture(tempTexture);
            MyAtlas[QueueLoadItem[QueueLoadItemId].AtlasId].Items[QueueLoadItem[QueueLoadItemId].ItemId].STexture = tempTexture;
        }
        //finish
        if (QueueLoadItemId < QueueLoadItem.Count - 1)
        {
            UpdateMgr.Instance.UpdateProcess(QueueLoadItemId * 100 / QueueLoadItem.Count);
            QueueLoadItemId++;
            StartCoroutine(LoadItem());
        }
        else
        {
            UpdateMgr.Instance.UpdateProcess(100);
            AtlatLoaded = true;
            QueueLoadItem = null;
            SoundController.Instance.StartLoadSound();
            StartCoroutine(LoadHome());
        }
        www.Dispose();
    }
    IEnumerator LoadHome()
    {
        yield return new WaitForSeconds(0f);
        Application.LoadLevel("1.Home");
    }
    public Texture2D Load(string atlas_name, string texture_name){
        Texture2D tempResultTexture = null;
        foreach (AtlasInfo atl in MyAtlas)
        {
            // Stored names are relative paths under the Atlas folder, so callers pass the atlas
            // name without that prefix.
            if(atl.Name == "Atlas/" + atlas_name)
            {
                foreach (AtlasItem item in atl.Items)
                {
                    if(item.ItemName == texture_name)
                    {
                        tempResultTexture = item.STexture;
                        break;
                    }
                }
                break;
            }
        }
        // An unknown atlas or texture name, or an item left null, returns a new blank 2x2 texture,
        // never null.
        if(tempResultTexture != null)
            return tempResultTexture;
        else
            return new Texture2D(2, 2);
    }
}
public class AtlasInfo{
    public string Name;
    public List<AtlasItem> Items;
}
public class AtlasItem{
    public int ItemId;
    public int AtlasId;
    public string AtlasName;
    public string ItemName;
    public Texture2D STexture;
    public AtlasItem (int item_id, int atlas_id, string atlas_name, string item_name){
        this.ItemId = item_id;
        this.AtlasId = atlas_id;
        this.AtlasName = atlas_name;
        this.ItemName = item_name;
        this.STexture = null;
    }
}
