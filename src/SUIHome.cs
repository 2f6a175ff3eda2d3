/*
 * Gives the NGUI texture widgets of the home screen, the store panel and the option, language and
 * about panels their images when the component wakes. Awake fetches each image from the shared
 * AtlasMgr singleton by an atlas name and an entry name. It then writes the image into that
 * widget's mainTexture. Many widgets share one entry, such as black_transparent, control_table,
 * title, button and glow. Every field used must be wired in the scene before the object becomes
 * active.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds only scene references and sets no state of its own. Each public field that Awake touches
/// must point at a UITexture. A missing one throws a NullReferenceException at its line and stops
/// the rest of Awake.
/// </summary>
public class SUIHome : MonoBehaviour
{
	///Home
	public UITexture Root_BG;
	/// <summary>
	/// Root_Title1 takes the logo entry from the BG atlas.
	/// </summary>
	public UITexture Root_Title1;
	/// <summary>
	/// Root_Title2 gets no texture in Awake, so it keeps whatever the scene gives it.
	/// </summary>
	public UITexture Root_Title2;

	///Store
	public UITexture Root_Store_BG_Gray;
	public UITexture Root_Store_Title;
	public UITexture Root_Store_BG_Table;
	public UITexture Root_Store_Btn_Right;
	public UITexture Root_Store_Btn_Left;
	/// <summary>
	/// All three tab widgets get the same "title" entry in Awake.
	/// </summary>
	public UITexture Root_Store_Btn_Tab1;
	public UITexture Root_Store_Btn_Tab2;
	public UITexture Root_Store_Btn_Tab3;
	public UITexture Root_Store_Btn_CloseStore;
	public UITexture Root_Store_Btn_Restore;
	public UITexture Root_Store_Wait_BG;
	public UITexture Root_Store_Char;
	/// <summary>
	/// Root_Store_Btn_WatchAds and Root_Store_Btn_TestAds receive no texture in Awake.
	/// </summary>
	public UITexture Root_Store_Btn_WatchAds;
	public UITexture Root_Store_Btn_TestAds;
	public UITexture Root_Store_BG_TableInfo;
	public UITexture Root_Store_ButtonBuy;
	public UITexture Root_Btn_Play;
	public UITexture Root_Btn_Option;
	public UITexture Root_Btn_Shop;
	public UITexture Root_Btn_Facebook;
	/// <summary>
	/// Root_Btn_Test receives no texture in Awake.
	/// </summary>
	public UITexture Root_Btn_Test;
	public UITexture Root_Btn_Character;
	public UITexture Root_Btn_Rank;
	public UITexture Root_Btn_Achievement;
	public UITexture Root_Store_Tap1_Model1;
	public UITexture Root_Store_Tap1_Model2;
	public UITexture Root_Store_Tap1_Model3;
	public UITexture Root_Store_Tap1_Model4;
	public UITexture Root_Store_Tap2_Pack1;
	public UITexture Root_Store_Tap2_Pack2;
	public UITexture Root_Store_Tap2_Pack3;
	public UITexture Root_Store_Tap2_Pack4;
	public UITexture Root_Store_Tap3_Item1;
	public UITexture Root_Store_Tap3_Item2;
	public UITexture Root_Store_Tap3_Item3;
	public UITexture Root_Store_Tap3_NoAds;
	public UITexture Root_Store_Button_InforBG;
	public UITexture Root_Store_Pack_Glow1;
	public UITexture Root_Store_Pack_Glow2;
	public UITexture Root_Store_Pack_Glow3;
	public UITexture Root_Store_Pack_Glow4;
	public UITexture Root_Store_Item_Glow1;
	public UITexture Root_Store_Item_Glow2;
	public UITexture Root_Store_Item_Glow3;
	public UITexture Root_Store_Item_Glow4;

	//Option
	public UITexture Option_BG_Gray;
	public UITexture Option_BG_Title;
	public UITexture Option_Sound;
	public UITexture Option_Sound_Title;
	/// <summary>
	/// The sound and control panels use different switch entries, switch1 and switch2.
	/// </summary>
	public UITexture Option_Sound_Btn_Switch;
	public UITexture Option_Sound_BGM_BG;
	/// <summary>
	/// Each volume bar is built from three widgets: a bar_empty background, a bar_full foreground
	/// and a thumb. The BGM and SFX bars get identical entries.
	/// </summary>
	public UITexture Option_Sound_BGM_FG;
	public UITexture Option_Sound_BGM_Thumb;
	public UITexture Option_Sound_SFX_BG;
	public UITexture Option_Sound_SFX_FG;
	public UITexture Option_Sound_SFX_Thumb;
	public UITexture Option_Control;
	public UITexture Option_Control_Title;
	public UITexture Option_Control_Btn_Switch;
	public UITexture Option_Control_Btn_PadTab;
	/// <summary>
	/// Each pad choice has its own glow widget, and both load the shared glow entry.
	/// </summary>
	public UITexture Option_Control_Btn_PadTab_Glow;
	public UITexture Option_Control_Btn_DPad;
	public UITexture Option_Control_Btn_DPad_Glow;
	public UITexture Option_Control_Btn_SoundOptions;
	public UITexture Option_Control_Btn_ControlOptions;
	public UITexture Option_Control_Btn_Back;
	public UITexture Option_Control_Btn_About;
	public UITexture Option_Control_CheckBox;
	/// <summary>
	/// The unchecked and checked images sit in two separate widgets rather than one widget whose
	/// texture is swapped here.
	/// </summary>
	public UITexture Option_Control_CheckBox_Check;
	public UITexture Option_Language_Btn_Language;
	public UITexture Option_Language_Flag_English;
	public UITexture Option_Language_Flag_Chinese;
	public UITexture Option_Language_Flag_Japanese;
	public UITexture Option_Language_Flag_Korea;
	public UITexture Option_Language_Flag_Vietnamese;
	public UITexture Option_Language_Flag_Brazil;
	public UITexture Option_Language;
	public UITexture Option_Language_Title;
	/// <summary>
	/// Six glow sprites pair up in count with the six flag widgets, and all of them load the same
	/// glow entry.
	/// </summary>
	public UITexture Option_Language_Sprite_1;
	public UITexture Option_Language_Sprite_2;
	public UITexture Option_Language_Sprite_3;
	public UITexture Option_Language_Sprite_4;
	public UITexture Option_Language_Sprite_5;
	public UITexture Option_Language_Sprite_6;

	///About
	public UITexture Option_About_BG;
	public UITexture Option_About_Title;

	/// <summary>
	/// Runs once, when the GameObject is first activated, and before any Start call on it. Widgets
	/// therefore already hold their images by the time other scripts' Start methods run. The steps
	/// have no ordering between them, but a null field stops every line after it.
	/// </summary>
	void Awake()
	{
		///Texture Background
		Root_BG.mainTexture = AtlasMgr.Instance.Load("BG", "mainmenu_bg");
		Root_Title1.mainTexture = AtlasMgr.Instance.Load("BG", "logo");

		///Texture Store
		Root_Store_BG_Gray.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");
		Root_Store_Title.mainTexture = AtlasMgr.Instance.Load("BG", "title_bar");
		Root_Store_BG_Table.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		Root_Store_Btn_Right.mainTexture = AtlasMgr.Instance.Load("UI", "button_right");
		Root_Store_Btn_Left.mainTexture = AtlasMgr.Instance.Load("UI", "button_left");
		Root_Store_Btn_Tab1.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		Root_Store_Btn_Tab2.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		Root_Store_Btn_Tab3.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		// The close button uses button_back, the same entry as Option_Control_Btn_Back.
		Root_Store_Btn_CloseStore.mainTexture = AtlasMgr.Instance.Load("UI", "button_back");
		// Restore, Play and Buy all share the plain "button" entry.
		Root_Store_Btn_Restore.mainTexture = AtlasMgr.Instance.Load("UI", "button");
		Root_Store_Wait_BG.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");
		Root_Store_Char.mainTexture = AtlasMgr.Instance.Load("UI", "Avata");
		Root_Btn_Play.mainTexture = AtlasMgr.Instance.Load("UI", "button");
		Root_Store_ButtonBuy.mainTexture = AtlasMgr.Instance.Load("UI", "button");
		Root_Store_BG_TableInfo.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		// Eight glow widgets, four for packs and four for items, all load the same glow entry.
		Root_Store_Pack_Glow1.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Pack_Glow2.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Pack_Glow3.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Pack_Glow4.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Item_Glow1.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Item_Glow2.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Item_Glow3.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Root_Store_Item_Glow4.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		
		///Home
		Root_Btn_Rank.mainTexture = AtlasMgr.Instance.Load("UI", "button_rank");
		Root_Btn_Achievement.mainTexture = AtlasMgr.Instance.Load("UI", "button_achievement");
		Root_Btn_Option.mainTexture = AtlasMgr.Instance.Load("UI", "button_option");
		Root_Btn_Shop.mainTexture = AtlasMgr.Instance.Load("UI", "button_shop");
		Root_Btn_Facebook.mainTexture = AtlasMgr.Instance.Load("UI", "button_facebook");
		Root_Btn_Character.mainTexture = AtlasMgr.Instance.Load("UI", "button_left");

		// Tab 1 icons come from the ShopIcon atlas in order: Model1 gets tank_shop_1, and so on up
		// to Model4, which gets tank_shop_4.
		Root_Store_Tap1_Model1.mainTexture = AtlasMgr.Instance.Load("ShopIcon", "tank_shop_1");
		Root_Store_Tap1_Model2.mainTexture = AtlasMgr.Instance.Load("ShopIcon", "tank_shop_2");
		Root_Store_Tap1_Model3.mainTexture = AtlasMgr.Instance.Load("ShopIcon", "tank_shop_3");
		Root_Store_Tap1_Model4.mainTexture = AtlasMgr.Instance.Load("ShopIcon", "tank_shop_4");
		// The pack entries dmg_pack, hp_pack and shield_pack are also loaded by SUILevel for its
		// popup pack slots.
		Root_Store_Tap2_Pack1.mainTexture = AtlasMgr.Instance.Load("UI", "dmg_pack");
		Root_Store_Tap2_Pack2.mainTexture = AtlasMgr.Instance.Load("UI", "hp_pack");
		Root_Store_Tap2_Pack3.mainTexture = AtlasMgr.Instance.Load("UI", "shield_pack");
		Root_Store_Tap2_Pack4.mainTexture = AtlasMgr.Instance.Load("UI", "box_pack");
		// These bullet entries match the ones SUILevel loads for its bullet slots.
		Root_Store_Tap3_Item1.mainTexture = AtlasMgr.Instance.Load("UI", "3RayBullet");
		Root_Store_Tap3_Item2.mainTexture = AtlasMgr.Instance.Load("UI", "ArtilleryBullet");
		Root_Store_Tap3_Item3.mainTexture = AtlasMgr.Instance.Load("UI", "RocketBullet");
		Root_Store_Tap3_NoAds.mainTexture = AtlasMgr.Instance.Load("UI", "noad_item");
		Root_Store_Button_InforBG.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");


		///Texture Option
		Option_BG_Gray.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");
		Option_BG_Title.mainTexture = AtlasMgr.Instance.Load("BG", "title_bar");
		// control_table backs six widgets: the store table, the store info table, and the sound,
		// control, about and language panels.
		Option_Sound.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		Option_Sound_Title.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		Option_Sound_Btn_Switch.mainTexture = AtlasMgr.Instance.Load("UI", "switch1");
		Option_Sound_BGM_BG.mainTexture = AtlasMgr.Instance.Load("UI", "bar_empty");
		Option_Sound_BGM_FG.mainTexture = AtlasMgr.Instance.Load("UI", "bar_full");
		// The thumb entry is named "a" in the UI atlas. It must match that entry exactly.
		Option_Sound_BGM_Thumb.mainTexture = AtlasMgr.Instance.Load("UI", "a");
		Option_Sound_SFX_BG.mainTexture = AtlasMgr.Instance.Load("UI", "bar_empty");
		Option_Sound_SFX_FG.mainTexture = AtlasMgr.Instance.Load("UI", "bar_full");
		Option_Sound_SFX_Thumb.mainTexture = AtlasMgr.Instance.Load("UI", "a");
		Option_Control.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		Option_Control_Title.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		Option_Control_Btn_Switch.mainTexture = AtlasMgr.Instance.Load("UI", "switch2");
		Option_Control_Btn_PadTab.mainTexture = AtlasMgr.Instance.Load("UI", "pad_opt1");
		Option_Control_Btn_PadTab_Glow.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Control_Btn_DPad.mainTexture = AtlasMgr.Instance.Load("UI", "pad_opt2");
		Option_Control_Btn_DPad_Glow.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Control_Btn_SoundOptions.mainTexture = AtlasMgr.Instance.Load("UI", "option_sound");
		Option_Control_Btn_ControlOptions.mainTexture = AtlasMgr.Instance.Load("UI", "option_control");
		Option_Control_Btn_Back.mainTexture = AtlasMgr.Instance.Load("UI", "button_back");
		Option_Control_CheckBox.mainTexture = AtlasMgr.Instance.Load("UI", "checkbox_uncheck");
		Option_Control_CheckBox_Check.mainTexture = AtlasMgr.Instance.Load("UI", "checkbox_checked");
		Option_Control_Btn_About.mainTexture = AtlasMgr.Instance.Load("UI", "button_about");
		Option_About_BG.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		Option_About_Title.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		Option_Language_Btn_Language.mainTexture = AtlasMgr.Instance.Load("UI", "button_language");
		// Flag entries are looked up by country name in the Flag atlas. "South Korea" contains a
		// space, so the atlas entry must contain it too.
		Option_Language_Flag_English.mainTexture = AtlasMgr.Instance.Load("Flag", "USA");
		Option_Language_Flag_Chinese.mainTexture = AtlasMgr.Instance.Load("Flag", "China");
		Option_Language_Flag_Japanese.mainTexture = AtlasMgr.Instance.Load("Flag", "Japan");
		Option_Language_Flag_Korea.mainTexture = AtlasMgr.Instance.Load("Flag", "South Korea");
		Option_Language_Flag_Vietnamese.mainTexture = AtlasMgr.Instance.Load("Flag", "Vietnam");
		Option_Language_Flag_Brazil.mainTexture = AtlasMgr.Instance.Load("Flag", "Brazil");
		Option_Language.mainTexture = AtlasMgr.Instance.Load("BG", "control_table");
		Option_Language_Title.mainTexture = AtlasMgr.Instance.Load("UI", "title");
		// Each of the six language glow widgets gets the same glow entry.
		Option_Language_Sprite_1.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Language_Sprite_2.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Language_Sprite_3.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Language_Sprite_4.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Language_Sprite_5.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
		Option_Language_Sprite_6.mainTexture = AtlasMgr.Instance.Load("UI", "glow");
	}
}
