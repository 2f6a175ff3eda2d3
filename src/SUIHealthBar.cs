/*
 * Loads the background and fill textures of a health bar from the UI atlas on Awake.
 */
using UnityEngine;

public class SUIHealthBar : MonoBehaviour {
	public UITexture HealthBar_BG;
	public UITexture HealthBar_FG;
		
	void Awake() {
		HealthBar_BG.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");
		HealthBar_FG.mainTexture = AtlasMgr.Instance.Load("UI", "loading_bar_full");
	}
}
