using UnityEngine;

/// <summary>
/// Drives the loading scene: reads the client config, then starts the resource import, whose
/// progress it shows as a percent label and a fill bar.
/// </summary>
public class UpdateMgr : MonoBehaviour {
    public static UpdateMgr Instance;
    public UILabel lbl_Percent;
    public UITexture ProgressFill;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        ClientConfig.LoadConfig();
        AtlasMgr.Instance.LoadAtlas();
    }
    public void UpdateProcess(int percent)
    {
        lbl_Percent.text = percent + "%";
        ProgressFill.fillAmount = percent / 100f;
    }
}
