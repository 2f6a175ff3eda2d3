/*
 * Assigns textures to the tutorial and social-sharing popup UITextures on wake, loading from
 * AtlasMgr's "UI" atlas or, for the three window frames, the "BG" atlas.
 */
using UnityEngine;

public class SUITutorial : MonoBehaviour
{
	public UITexture Tutorial_Avatar;
	public UITexture Tutorial_Window;
	/// <summary>
	/// Awake gives this field no texture, so it keeps whatever texture it already holds.
	/// </summary>
	public UITexture Tutorial_MessageDynamicBG;
	public UITexture Tutorial_MessageDynamicWindow;
	public UITexture Tutorial_MessageDynamicTitle;
	public UITexture Tutorial_MessageDynamicClose;
	public UITexture Facebook_Window;
	public UITexture Facebook_button_ok;
	public UITexture Facebook_BG;
	public UITexture Facebook_LoadingIcon;

	/// <summary>
	/// Each field must be wired in the inspector; a missing one throws and skips the lines after
	/// it.
	/// </summary>
	void Awake()
	{
		Tutorial_Avatar.mainTexture = AtlasMgr.Instance.Load("UI","Avata");
		Tutorial_Window.mainTexture = AtlasMgr.Instance.Load("BG","control_table");
		Tutorial_MessageDynamicWindow.mainTexture = AtlasMgr.Instance.Load("BG","control_table");
		Tutorial_MessageDynamicTitle.mainTexture = AtlasMgr.Instance.Load("UI","title");
		Tutorial_MessageDynamicClose.mainTexture = AtlasMgr.Instance.Load("UI","button_next");
		Facebook_Window.mainTexture = AtlasMgr.Instance.Load("BG","control_table");
		Facebook_button_ok.mainTexture = AtlasMgr.Instance.Load("UI","button");
		Facebook_BG.mainTexture = AtlasMgr.Instance.Load("UI","black_transparent");
		Facebook_LoadingIcon.mainTexture = AtlasMgr.Instance.Load("UI","loading 1");
	}
}
