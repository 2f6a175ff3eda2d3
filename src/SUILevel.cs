/*
 * Fills the level-select map and the level-detail popup with their images during Awake. Awake
 * works in two passes. First it fetches each image once from AtlasMgr into a local Texture2D. Then
 * it hands those locals out to the widgets, so one fetched texture can back many widgets. For
 * example, nine number images label the levels of all four areas. All fields must be wired in the
 * scene before the object wakes.
 */
using UnityEngine;
/// <summary>
/// Holds only scene references. It adds no state beyond the textures set in Awake.
/// </summary>
public class SUILevel : MonoBehaviour {

	///Texture Level Menu
	public UITexture Root_BG;
	public UITexture Root_BG_black;
	public UITexture Root_button_back;
	/// <summary>
	/// Four area widgets; index n takes entry zone(n+1), so Root_Area_0 shows zone1.
	/// </summary>
	public UITexture Root_Area_0;
	public UITexture Root_Area_1;
	public UITexture Root_Area_2;
	public UITexture Root_Area_3;
	/// <summary>
	/// Field AreaX_k labels level k of area X. It receives number image k+1, for any X from 0 to 3.
	/// </summary>
	public UITexture Root_Level_Area0_0_spr_numb;
	public UITexture Root_Level_Area0_1_spr_numb;
	public UITexture Root_Level_Area0_2_spr_numb;
	public UITexture Root_Level_Area0_3_spr_numb;
	public UITexture Root_Level_Area0_4_spr_numb;
	public UITexture Root_Level_Area0_5_spr_numb;
	public UITexture Root_Level_Area0_6_spr_numb;
	public UITexture Root_Level_Area0_7_spr_numb;
	public UITexture Root_Level_Area0_8_spr_numb;
	public UITexture Root_Level_Area1_0_spr_numb;
	public UITexture Root_Level_Area1_1_spr_numb;
	public UITexture Root_Level_Area1_2_spr_numb;
	public UITexture Root_Level_Area1_3_spr_numb;
	public UITexture Root_Level_Area1_4_spr_numb;
	public UITexture Root_Level_Area1_5_spr_numb;
	public UITexture Root_Level_Area1_6_spr_numb;
	public UITexture Root_Level_Area1_7_spr_numb;
	public UITexture Root_Level_Area1_8_spr_numb;
	public UITexture Root_Level_Area2_0_spr_numb;
	public UITexture Root_Level_Area2_1_spr_numb;
	public UITexture Root_Level_Area2_2_spr_numb;
	public UITexture Root_Level_Area2_3_spr_numb;
	public UITexture Root_Level_Area2_4_spr_numb;
	public UITexture Root_Level_Area2_5_spr_numb;
	public UITexture Root_Level_Area2_6_spr_numb;
	public UITexture Root_Level_Area2_7_spr_numb;
	public UITexture Root_Level_Area2_8_spr_numb;
	public UITexture Root_Level_Area3_0_spr_numb;
	public UITexture Root_Level_Area3_1_spr_numb;
	public UITexture Root_Level_Area3_2_spr_numb;
	public UITexture Root_Level_Area3_3_spr_numb;
	public UITexture Root_Level_Area3_4_spr_numb;
	public UITexture Root_Level_Area3_5_spr_numb;
	public UITexture Root_Level_Area3_6_spr_numb;
	public UITexture Root_Level_Area3_7_spr_numb;
	public UITexture Root_Level_Area3_8_spr_numb;
	/// <summary>
	/// Widgets of the popup shown for a chosen level: background, title, buttons, stars, loading
	/// bar, and bullet and pack slots with glows.
	/// </summary>
	public UITexture Root_ChooseLevel_BG;
	public UITexture Root_ChooseLevel_GB_title;
	public UITexture Root_ChooseLevel_Label_icon;
	public UITexture Root_ChooseLevel_Button_play;
	public UITexture Root_ChooseLevel_Button_back;
	/// <summary>
	/// The three star slots all get the same empty-star texture in Awake.
	/// </summary>
	public UITexture Root_ChooseLevel_Star_0;
	public UITexture Root_ChooseLevel_Star_1;
	public UITexture Root_ChooseLevel_Star_2;
	/// <summary>
	/// Loading bar pair: loading_bar_empty as background and loading_bar_full as foreground.
	/// </summary>
	public UITexture Root_ChooseLevel_Loading_BG;
	public UITexture Root_ChooseLevel_Loading_FG;
	public UITexture Root_ChooseLevel_Bullet_3RayPack;
	public UITexture Root_ChooseLevel_Bullet_ArtilleryPack;
	public UITexture Root_ChooseLevel_Bullet_RocketPack;
	public UITexture Root_ChooseLevel_Bullet_Glow_1;
	public UITexture Root_ChooseLevel_Bullet_Glow_2;
	public UITexture Root_ChooseLevel_Bullet_Glow_3;
	public UITexture Root_ChooseLevel_Pack_DMGBooter;
	public UITexture Root_ChooseLevel_Pack_HealthBooter;
	public UITexture Root_ChooseLevel_Pack_SheildPack;
	public UITexture Root_ChooseLevel_Pack_Glow_1;
	public UITexture Root_ChooseLevel_Pack_Glow_2;
	public UITexture Root_ChooseLevel_Pack_Glow_3;
	public UITexture Root_Area_BG_Title;
	public UITexture Root_Area_BG_Tran;
	/// <summary>
	/// Root_TotalStar is the only widget here that gets the filled "star" entry.
	/// </summary>
	public UITexture Root_TotalStar;

	/// <summary>
	/// Runs once, when the object is first activated, before any Start. A null field throws at its
	/// assignment and leaves every widget after it without an image.
	/// </summary>
	void Awake()
	{
		///Texture Level Manu
		Texture2D levelmenubg = AtlasMgr.Instance.Load("BG", "level_select_map");
		Texture2D bgblack =AtlasMgr.Instance.Load ("UI", "black_transparent");
		Texture2D btn = AtlasMgr.Instance.Load ("UI","button_back");

		Texture2D levelarea01 =AtlasMgr.Instance.Load ("UI","zone1");
		Texture2D levelarea02 =AtlasMgr.Instance.Load ("UI","zone2");
		Texture2D levelarea03 =AtlasMgr.Instance.Load ("UI","zone3");
		Texture2D levelarea04 =AtlasMgr.Instance.Load ("UI","zone4");
		// Number entries are named 1_2 to 9_2. Local numN holds entry "N_2", for N from 1 to 9.
		Texture2D num1 = AtlasMgr.Instance.Load ("UI","1_2");
		Texture2D num2 = AtlasMgr.Instance.Load ("UI","2_2");
		Texture2D num3 = AtlasMgr.Instance.Load ("UI","3_2");
		Texture2D num4 = AtlasMgr.Instance.Load ("UI","4_2");
		Texture2D num5 = AtlasMgr.Instance.Load ("UI","5_2");
		Texture2D num6 = AtlasMgr.Instance.Load ("UI","6_2");
		Texture2D num7 = AtlasMgr.Instance.Load ("UI","7_2");
		Texture2D num8 = AtlasMgr.Instance.Load ("UI","8_2");
		Texture2D num9 = AtlasMgr.Instance.Load ("UI","9_2");

		///Texture Choose level
		Texture2D chooselevelbg = AtlasMgr.Instance.Load("BG", "control_table");
		Texture2D title = AtlasMgr.Instance.Load ("UI","title");
		Texture2D play = AtlasMgr.Instance.Load ("UI","button");
		// Only the empty star is fetched for the popup. The filled star is fetched at the end for
		// Root_TotalStar.
		Texture2D star0 = AtlasMgr.Instance.Load ("UI","star_empty");

		Texture2D loadBg = AtlasMgr.Instance.Load ("UI","loading_bar_empty");
		Texture2D loadFg = AtlasMgr.Instance.Load ("UI","loading_bar_full");

		Texture2D bullet1 = AtlasMgr.Instance.Load ("UI","3RayBullet");
		Texture2D bullet2 = AtlasMgr.Instance.Load ("UI","ArtilleryBullet");
		Texture2D bullet3 = AtlasMgr.Instance.Load ("UI","RocketBullet");
		Texture2D dmg = AtlasMgr.Instance.Load ("UI","dmg_pack");
		Texture2D helth = AtlasMgr.Instance.Load ("UI","hp_pack");
		Texture2D shield = AtlasMgr.Instance.Load ("UI","shield_pack");
		// A single glow texture is kept for all six glow widgets in the popup.
		Texture2D glow = AtlasMgr.Instance.Load ("UI","glow");
		///Texture Level Menu
		Root_BG.mainTexture = levelmenubg;
		Root_BG_black.mainTexture = bgblack;
		Root_button_back.mainTexture = btn;
		Root_Area_0.mainTexture = levelarea01;
		Root_Area_1.mainTexture = levelarea02;
		Root_Area_2.mainTexture = levelarea03;
		Root_Area_3.mainTexture = levelarea04;
		// Worked case: Root_Level_Area0_4_spr_numb gets num5, the "5_2" entry, so the fifth slot
		// of an area shows 5.
		Root_Level_Area0_0_spr_numb.mainTexture = num1;
		Root_Level_Area0_1_spr_numb.mainTexture = num2;
		Root_Level_Area0_2_spr_numb.mainTexture = num3;
		Root_Level_Area0_3_spr_numb.mainTexture = num4;
		Root_Level_Area0_4_spr_numb.mainTexture = num5;
		Root_Level_Area0_5_spr_numb.mainTexture = num6;
		Root_Level_Area0_6_spr_numb.mainTexture = num7;
		Root_Level_Area0_7_spr_numb.mainTexture = num8;
		Root_Level_Area0_8_spr_numb.mainTexture = num9;

		// Areas 1 to 3 reuse the same nine number textures as area 0, following the same k to k+1
		// mapping.
		Root_Level_Area1_0_spr_numb.mainTexture = num1;
		Root_Level_Area1_1_spr_numb.mainTexture = num2;
		Root_Level_Area1_2_spr_numb.mainTexture = num3;
		Root_Level_Area1_3_spr_numb.mainTexture = num4;
		Root_Level_Area1_4_spr_numb.mainTexture = num5;
		Root_Level_Area1_5_spr_numb.mainTexture = num6;
		Root_Level_Area1_6_spr_numb.mainTexture = num7;
		Root_Level_Area1_7_spr_numb.mainTexture = num8;
		Root_Level_Area1_8_spr_numb.mainTexture = num9;

		Root_Level_Area2_0_spr_numb.mainTexture = num1;
		Root_Level_Area2_1_spr_numb.mainTexture = num2;
		Root_Level_Area2_2_spr_numb.mainTexture = num3;
		Root_Level_Area2_3_spr_numb.mainTexture = num4;
		Root_Level_Area2_4_spr_numb.mainTexture = num5;
		Root_Level_Area2_5_spr_numb.mainTexture = num6;
		Root_Level_Area2_6_spr_numb.mainTexture = num7;
		Root_Level_Area2_7_spr_numb.mainTexture = num8;
		Root_Level_Area2_8_spr_numb.mainTexture = num9;

		Root_Level_Area3_0_spr_numb.mainTexture = num1;
		Root_Level_Area3_1_spr_numb.mainTexture = num2;
		Root_Level_Area3_2_spr_numb.mainTexture = num3;
		Root_Level_Area3_3_spr_numb.mainTexture = num4;
		Root_Level_Area3_4_spr_numb.mainTexture = num5;
		Root_Level_Area3_5_spr_numb.mainTexture = num6;
		Root_Level_Area3_6_spr_numb.mainTexture = num7;
		Root_Level_Area3_7_spr_numb.mainTexture = num8;
		Root_Level_Area3_8_spr_numb.mainTexture = num9;


		///Texture Choose Level
		Root_ChooseLevel_BG.mainTexture = chooselevelbg;
		Root_ChooseLevel_GB_title.mainTexture = title;
		Root_ChooseLevel_Button_play.mainTexture = play;
		// The popup back button shares the btn texture with the map's back button.
		Root_ChooseLevel_Button_back.mainTexture = btn;

		// All three stars start as star_empty.
		Root_ChooseLevel_Star_0.mainTexture = star0; 
		Root_ChooseLevel_Star_1.mainTexture = star0; 
		Root_ChooseLevel_Star_2.mainTexture = star0; 

		Root_ChooseLevel_Loading_BG.mainTexture = loadBg;
		Root_ChooseLevel_Loading_FG.mainTexture = loadFg;
	
		Root_ChooseLevel_Bullet_3RayPack.mainTexture = bullet1;
		Root_ChooseLevel_Bullet_ArtilleryPack.mainTexture = bullet2;
		Root_ChooseLevel_Bullet_RocketPack.mainTexture = bullet3;
		Root_ChooseLevel_Pack_DMGBooter.mainTexture = dmg;
		Root_ChooseLevel_Pack_HealthBooter.mainTexture = helth;
		Root_ChooseLevel_Pack_SheildPack.mainTexture = shield;
		// The same glow texture object is assigned to all six glow widgets.
		Root_ChooseLevel_Bullet_Glow_1.mainTexture = glow;
		Root_ChooseLevel_Bullet_Glow_2.mainTexture = glow;
		Root_ChooseLevel_Bullet_Glow_3.mainTexture = glow;
		Root_ChooseLevel_Pack_Glow_1.mainTexture = glow;
		Root_ChooseLevel_Pack_Glow_2.mainTexture = glow;
		Root_ChooseLevel_Pack_Glow_3.mainTexture = glow;

		// title_bar and the filled star are fetched and assigned last, after everything else.
		Texture2D titlebg = AtlasMgr.Instance.Load("BG", "title_bar");
		Root_Area_BG_Title.mainTexture = titlebg;
		// Root_Area_BG_Tran reuses bgblack, the same black_transparent texture as Root_BG_black.
		Root_Area_BG_Tran.mainTexture  = bgblack;

		// Loads "star" rather than star_empty, so the total-star icon differs from the popup's
		// three empty slots.
		Texture2D star1 =AtlasMgr.Instance.Load ("UI","star");
		Root_TotalStar.mainTexture = star1;
	}


}
