using UnityEngine;
using DG.Tweening;

/// <summary>
/// The home scene's menu. The options panel slides it out while it is open and back when it
/// closes, on unscaled time like the options panels.
/// </summary>
public class HomeHandler : MonoBehaviour {
    public static HomeHandler Instance;
    // HomeMenu rests at MenuMoveFrom and slides out to MenuMoveTo.
    public Transform HomeMenu, MenuMoveFrom, MenuMoveTo;
    float moveTime = 0.5f;

    void Awake()
    {
        Instance = this;
        GameState.currSceen = "1.Home";
    }
    /// <summary>
    /// 1 slides the menu out, 0 brings it back.
    /// </summary>
    public void MoveWindow(int index)
    {
        Vector3 to = index == 1 ? MenuMoveTo.position : MenuMoveFrom.position;
        HomeMenu.DOMove(to, moveTime).SetUpdate(UpdateType.Normal, true);
    }
}
