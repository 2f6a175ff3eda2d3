using UnityEngine;

/// <summary>
/// The loading scene's status line.
/// </summary>
public class LoadingHandler : MonoBehaviour {
    public static LoadingHandler Instance;
    public UILabel lbl_Status;

    void Awake()
    {
        Instance = this;
    }
    public void ShowStatus(string status)
    {
        lbl_Status.text = status;
    }
}
