/*
 * Fills the in-game HUD's UITexture slots with textures from AtlasMgr as soon as the component
 * wakes. Each public field is a UITexture wired up in the Unity inspector, grouped by screen:
 * score, quest counter, timer, bullet buttons, boosters, win, lose and pause panels, and the
 * ready/go overlay. Awake looks each texture up by atlas name and sprite name, almost always in
 * the "UI" atlas, and sets it as that field's mainTexture. No method in this class reads or
 * changes the fields afterwards.
 */
using UnityEngine;

public class SUIPlay : MonoBehaviour
{
	/// <summary>
	/// Loads the same "black_transparent" texture as Root_BlackTran.
	/// </summary>
	public UITexture Root_BG_Black;
	/// <summary>
	/// The five score digits all start on the texture "0_2"; the quest digits use "0_3" and the
	/// timer digits "0_1", so each group draws from its own texture name.
	/// </summary>
	public UITexture Root_Score_0;// 0
	public UITexture Root_Score_1;// 0
	public UITexture Root_Score_2;// 0
	public UITexture Root_Score_3;// 0
	public UITexture Root_Score_4;//00
	public UITexture Root_Score_Title;//It's a image
	/// <summary>
	/// Four quest digits plus a slash separator, all set in Awake.
	/// </summary>
	public UITexture Root_Quest_0;// 000
	public UITexture Root_Quest_1;// 000
	public UITexture Root_Quest_2;// 000
	public UITexture Root_Quest_3;// 000
	public UITexture Root_Quest_Slash;// 000
	public UITexture Root_Quest_Icon;
	/// <summary>
	/// Four timer digits, split by the two separators that follow, which both load "a".
	/// </summary>
	public UITexture Root_Time_0;//00
	public UITexture Root_Time_1;//00
	public UITexture Root_Time_2;//00
	public UITexture Root_Time_3;//00
	public UITexture Root_Time_spr1;//:
	public UITexture Root_Time_spr2;//:
	public UITexture Root_Button_Pause;
	/// <summary>
	/// The four bullet buttons pair with the four glow fields below, and all four glows load the
	/// same "glow" texture.
	/// </summary>
	public UITexture Root_Button_NormalBullet;
	public UITexture Root_Button_3RayBullet;
	public UITexture Root_Button_ArtilleryBullet;
	public UITexture Root_Button_RocketBullet;
	public UITexture Root_Button_Glow0;
	public UITexture Root_Button_Glow1;
	public UITexture Root_Button_Glow2;
	public UITexture Root_Button_Glow3;
	/// <summary>
	/// Three booster buttons, each loading its own pack texture.
	/// </summary>
	public UITexture Root_PackageUse_DMGBooter;
	public UITexture Root_PackageUse_HealthBooter;
	public UITexture Root_PackageUse_SheildPack;
	/// <summary>
	/// Root_Win_BG, Root_Win_BG_spr, Root_Lose_BG and Root_Lose_BG_spr get no texture in Awake and
	/// keep whatever texture they already hold.
	/// </summary>
	public UITexture Root_Win_BG;
	public UITexture Root_Win_BG_spr;
	public UITexture Root_Win_Title;
	/// <summary>
	/// Both the win and lose medals start on "silver".
	/// </summary>
	public UITexture Root_Win_Title_medal;
	public UITexture Root_Win_Button_Replay;
	public UITexture Root_Win_Button_Home;
	public UITexture Root_Win_Button_Next;
	public UITexture Root_Win_Button_ShareFB;
	public UITexture Root_Lose_BG;
	public UITexture Root_Lose_BG_spr;
	public UITexture Root_Lose_Title;
	public UITexture Root_Lose_Title_medal;
	public UITexture Root_Lose_Button_Replay;
	public UITexture Root_Lose_Button_Home;
	public UITexture Root_Lose_Button_Respawn_coin;
	/// <summary>
	/// The pause background is the only field in this class loaded from the "BG" atlas instead of
	/// "UI".
	/// </summary>
	public UITexture Root_Pause_BG;
	public UITexture Root_Pause_Title;
	public UITexture Root_Pause_Button_Resume;
	public UITexture Root_Pause_Button_Replay;
	public UITexture Root_Pause_Button_Option;
	public UITexture Root_Pause_Button_Home;
	public UITexture Root_Turret_btn;
	public UITexture Root_Shield_btn;
	/// <summary>
	/// Overlay with separate "ready" and "go" textures above a transparent black backing.
	/// </summary>
	public UITexture Root_BlackTran;
	public UITexture Root_BlackTran_Ready;
	public UITexture Root_BlackTran_Go;
	public UITexture Root_Button_Respawn;
		
	/// <summary>
	/// Unity calls Awake once when the object loads and before any Start, so these textures are in
	/// place before the first frame. AtlasMgr.Instance must already work at this point. Every field
	/// used here must be assigned in the inspector; a missing one throws on its line, and every
	/// assignment after it is skipped.
	/// </summary>
	void Awake(){
		Root_BG_Black.mainTexture = AtlasMgr.Instance.Load("UI","black_transparent");
		Root_Score_0.mainTexture = AtlasMgr.Instance.Load("UI","0_2");
		Root_Score_1.mainTexture = AtlasMgr.Instance.Load("UI","0_2");
		Root_Score_2.mainTexture = AtlasMgr.Instance.Load("UI","0_2");
		Root_Score_3.mainTexture = AtlasMgr.Instance.Load("UI","0_2");
		Root_Score_4.mainTexture = AtlasMgr.Instance.Load("UI","0_2");
		Root_Score_Title.mainTexture = AtlasMgr.Instance.Load("UI","Score");
		Root_Quest_0.mainTexture = AtlasMgr.Instance.Load("UI","0_3");
		Root_Quest_1.mainTexture = AtlasMgr.Instance.Load("UI","0_3");
		Root_Quest_2.mainTexture = AtlasMgr.Instance.Load("UI","0_3");
		Root_Quest_3.mainTexture = AtlasMgr.Instance.Load("UI","0_3");
		Root_Quest_Slash.mainTexture = AtlasMgr.Instance.Load("UI","slash");
		Root_Time_0.mainTexture = AtlasMgr.Instance.Load("UI","0_1");
		Root_Time_1.mainTexture = AtlasMgr.Instance.Load("UI","0_1");
		Root_Time_2.mainTexture = AtlasMgr.Instance.Load("UI","0_1");
		Root_Time_3.mainTexture = AtlasMgr.Instance.Load("UI","0_1");
		Root_Time_spr1.mainTexture = AtlasMgr.Instance.Load("UI","a");
		Root_Time_spr2.mainTexture = AtlasMgr.Instance.Load("UI","a");
		Root_Button_Pause.mainTexture = AtlasMgr.Instance.Load("UI","button_pause");
		Root_Button_NormalBullet.mainTexture = AtlasMgr.Instance.Load("UI","NormalBullet");
		Root_Button_3RayBullet.mainTexture = AtlasMgr.Instance.Load("UI","3RayBullet");
		Root_Button_ArtilleryBullet.mainTexture = AtlasMgr.Instance.Load("UI","ArtilleryBullet");
		Root_Button_RocketBullet.mainTexture = AtlasMgr.Instance.Load("UI","RocketBullet");
		// All four glows share one texture, so they differ only in position and visibility.
		Root_Button_Glow0.mainTexture = AtlasMgr.Instance.Load("UI","glow");
		Root_Button_Glow1.mainTexture = AtlasMgr.Instance.Load("UI","glow");
		Root_Button_Glow2.mainTexture = AtlasMgr.Instance.Load("UI","glow");
		Root_Button_Glow3.mainTexture = AtlasMgr.Instance.Load("UI","glow");
		Root_PackageUse_DMGBooter.mainTexture = AtlasMgr.Instance.Load("UI","dmg_pack");
		Root_PackageUse_HealthBooter.mainTexture = AtlasMgr.Instance.Load("UI","hp_pack");
		Root_PackageUse_SheildPack.mainTexture = AtlasMgr.Instance.Load("UI","shield_pack");
		Root_Win_Title.mainTexture = AtlasMgr.Instance.Load("UI","mission_clear");
		Root_Win_Title_medal.mainTexture = AtlasMgr.Instance.Load("UI","silver");
		Root_Win_Button_Replay.mainTexture = AtlasMgr.Instance.Load("UI","button_restart");
		Root_Win_Button_Home.mainTexture = AtlasMgr.Instance.Load("UI","button_home");
		Root_Win_Button_Next.mainTexture = AtlasMgr.Instance.Load("UI","button_next");
		Root_Win_Button_ShareFB.mainTexture = AtlasMgr.Instance.Load("UI","button_share_fb");
		Root_Lose_Title.mainTexture = AtlasMgr.Instance.Load("UI","mission_failed");
		Root_Lose_Title_medal.mainTexture = AtlasMgr.Instance.Load("UI","silver");
		Root_Lose_Button_Replay.mainTexture = AtlasMgr.Instance.Load("UI","button_restart");
		Root_Lose_Button_Home.mainTexture = AtlasMgr.Instance.Load("UI","button_home");
		Root_Lose_Button_Respawn_coin.mainTexture = AtlasMgr.Instance.Load("UI","coin_icon");
		// Comes from the "BG" atlas, the same "control_table" texture the tutorial windows use.
		Root_Pause_BG.mainTexture = AtlasMgr.Instance.Load("BG","control_table");
		Root_Pause_Title.mainTexture = AtlasMgr.Instance.Load("UI","title");
		Root_Pause_Button_Resume.mainTexture = AtlasMgr.Instance.Load("UI","button_continue");
		Root_Pause_Button_Replay.mainTexture = AtlasMgr.Instance.Load("UI","button_restart");
		Root_Pause_Button_Option.mainTexture = AtlasMgr.Instance.Load("UI","button_option");
		Root_Pause_Button_Home.mainTexture = AtlasMgr.Instance.Load("UI","button_home");
		// Both the turret and shield buttons load "turret_set".
		Root_Turret_btn.mainTexture = AtlasMgr.Instance.Load("UI","turret_set");
		Root_Shield_btn.mainTexture = AtlasMgr.Instance.Load("UI","turret_set");
		Root_BlackTran.mainTexture = AtlasMgr.Instance.Load("UI","black_transparent");
		Root_BlackTran_Ready.mainTexture = AtlasMgr.Instance.Load("UI","ready");
		Root_BlackTran_Go.mainTexture = AtlasMgr.Instance.Load("UI","go");
		Root_Button_Respawn.mainTexture = AtlasMgr.Instance.Load("UI","resurection");
	}
}
