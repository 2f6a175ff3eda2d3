/*
 * Checks the options window's slides, the saved sound, control and language settings, the
 * localized texts, and the asset bundle requests of the home tank loader. Buttons are pressed
 * through Press, which builds a UIButton bound to a handler, so each handler runs as from a click.
 * Results are read back from PlayerPrefs, transforms, textures and the requests recorded by
 * AssetBundleManager, with Frames advancing time while windows slide.
 */
using System.Linq;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>Presses a button whose onClick runs the handler, as the scene's buttons are set up.</summary>
        static void Press(EventDelegate.Callback handler, string name = "button")
        {
            // The name matters to the language handler, which reads the language from the pressed
            // button's name: "4" saves VIETNAMESE below.
            var button = Scenes.Add<UIButton>(name);
            EventDelegate.Set(button.onClick, handler);
            Click(button);
        }

        [Fact]
        public void OptionsOpenAboutUsAndCloseSlideOnUnscaledTimeAndMoveTheHomeMenu()
        {
            Scenes.Persistent();
            OptionsHandler options = OptionsHandler.Instance;
            // Distinct from and to positions make each slide visible in the position assertions.
            options.BgMoveFrom.position = new Vector3(0, 10, 0);
            options.ButtonMoveFrom.position = new Vector3(0, -10, 0);
            options.OptionsMoveFrom.position = new Vector3(20, 0, 0);
            options.OptionsMoveTo.position = new Vector3(1, 1, 0);
            HomeHandler home = null;
            // The home scene is loaded additively so the options window can move its menu. home is
            // set when that scene is built.
            EngineHost.AddScene("1.Home", () => home = Scenes.Wire(Scenes.Add<HomeHandler>("HomeHandler")));
            SceneManager.LoadScene("1.Home", LoadSceneMode.Additive);
            EngineHost.Step();
            home.MenuMoveTo.position = new Vector3(-20, 0, 0);
            Assert.Equal(options.BgMoveFrom.position, options.Background.transform.position);
            // With time frozen, the slides still finish within 0.6 s, so they run on unscaled
            // time.
            Time.timeScale = 0;

            Press(options.btn_Options_Click);
            Frames(0.6f);
            Assert.Equal(options.BgMoveTo.position, options.Background.transform.position);
            Assert.Equal(options.ButtonMoveTo.position, options.Button.transform.position);
            Assert.Equal(options.OptionsMoveTo.position, options.SoundWindow.transform.position);
            Assert.Equal(home.MenuMoveTo.position, home.HomeMenu.position);
            // A white default colour marks the tab of the open window: tab 0 for sound here, tab 3
            // for About us below.
            Assert.Equal(Color.white, options.ListButtonSwitchWindow[0].defaultColor);

            Transform content = AboutUsHandler.Instance.Content;
            Press(options.btn_AboutUs_Click);
            Frames(1f);
            Assert.Equal(options.OptionsMoveTo.position, options.AboutUsWindow.transform.position);
            Assert.Equal(options.OptionsMoveFrom.position, options.SoundWindow.transform.position);
            Assert.Equal(Color.white, options.ListButtonSwitchWindow[3].defaultColor);
            // After 1 s, opening About us has also moved its content to about 40 on y.
            Assert.Equal(40f, content.localPosition.y, 1);

            // The SFX slider is set before closing and read back from PlayerPrefs afterwards.
            // Closing also resets the About us content to 0.
            options.SFX_Volum.value = 0.2f;
            Press(options.btn_Close_Click);
            Frames(0.6f);
            Assert.Equal(0f, content.localPosition.y);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("volumeSFX"));
            Assert.Equal(options.BgMoveFrom.position, options.Background.transform.position);
            Assert.Equal(options.OptionsMoveFrom.position, options.AboutUsWindow.transform.position);
            Assert.Equal(home.MenuMoveFrom.position, home.HomeMenu.position);
            NoErrors();
        }

        [Fact]
        public void OptionsSoundSlidersControlAndLanguageAreSaved()
        {
            Scenes.Persistent();
            // Saved before the step, so the options read 0.5 when they start.
            PlayerPrefs.SetFloat("volumeBGM", 0.5f);
            EngineHost.Step();
            OptionsHandler options = OptionsHandler.Instance;
            AudioSource music = SoundController.Instance.GetComponent<AudioSource>();
            // The first slider call only seeds the sliders: the music keeps the volume it started with.
            Assert.Equal(0.5f, options.BGM_Volum.value);
            Assert.Equal(1f, music.volume);
            Assert.Equal("switch2", options.btn_SwitchSound.mainTexture.name);

            // Later slider changes go to the music source and to PlayerPrefs.
            options.BGM_Volum.value = 0.4f;
            options.ChangeBGMVolume();
            options.SFX_Volum.value = 0.6f;
            options.ChangeSFXVolume();
            Assert.Equal(0.4f, music.volume);
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("volumeBGM"));
            Assert.Equal(0.6f, PlayerPrefs.GetFloat("volumeSFX"));

            // The sound switch saves isSound 0 and swaps its texture from switch2 to switch1.
            Press(options.btn_ChangeSound_Click);
            Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
            Assert.Equal("switch1", options.btn_SwitchSound.mainTexture.name);

            // The D-pad choice saves controller 1 and lights the right glow. The control switch
            // then turns it back to 0 and the left glow.
            Press(options.btn_DPad_Click);
            Assert.Equal(1, PlayerPrefs.GetInt("controller"));
            Assert.Equal("switch1", options.btn_SwitchControl.mainTexture.name);
            Assert.True(options.GlowRight.activeSelf && !options.GlowLeft.activeSelf);
            Press(options.btn_ChangeControl_Click);
            Assert.Equal(0, PlayerPrefs.GetInt("controller"));
            Assert.True(options.GlowLeft.activeSelf && !options.GlowRight.activeSelf);

            Assert.False(options.Checkbox_StaticControl.activeSelf);
            // Static control flips its checkbox and its saved flag between 1 and 0 on each press.
            Press(options.btn_StaticControl_Click);
            Assert.True(options.Checkbox_StaticControl.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("staticControl"));
            Press(options.btn_StaticControl_Click);
            Assert.False(options.Checkbox_StaticControl.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("staticControl"));

            Press(options.btn_ChangeLanguage_Click, "4");
            Assert.Equal((int)LANGUAGE.VIETNAMESE, PlayerPrefs.GetInt("Language"));
            // Of the 6 language sprites, only the chosen one, index 4, stays active.
            Assert.Equal(new[] { 4 }, Enumerable.Range(0, 6).Where(i => options.ListSpriteButtonLanguage[i].activeSelf));
            NoErrors();
        }

        /// <summary>
        /// Keys the game looks up. The test below requires a text for each of them in all 6
        /// languages.
        /// </summary>
        static readonly string[] KeysTheCodeUses = ("_AREA_ _LEVEL_ _LOADING_ _LOADINGRESOURCE_ _Q_COLLECTITEM_ _Q_COLLECTKEY_ "
            + "_Q_DEFENSE_ _Q_KILL_ _Q_KILLBOSS_ _Q_PROTECT_ _Q_SURVIVE_ _TUT_BOSS1_ _TUT_BOSS2_ _TUT_BOSS3_ _TUT_BOSS4_ "
            + "_TUT_BULLET_ARTILLERY_ _TUT_BULLET_RAY3_ _TUT_BULLET_ROCKET_ _TUT_CHOOSEAREA_ _TUT_CHOOSELEVEL_ _TUT_ITEM_HEART_ "
            + "_TUT_ITEM_NITROL_ _TUT_ITEM_SHIELD_ _TUT_LEVEL_0_0_ _TUT_LEVEL_0_4_ _TUT_LEVEL_3_0_").Split(' ');

        [Fact]
        public void EveryKeyTheCodeUsesHasATextInEachLanguage()
        {
            Scenes.Add<GameState>("GameState");
            // Brazil and English return different texts for _LEVEL_, which shows that getText
            // follows the language setting.
            GameState.DataSetting.Language = LANGUAGE.BRAZIL;
            Assert.Equal("Fase", LanguageController.getText("_LEVEL_"));
            GameState.DataSetting.Language = LANGUAGE.ENGLISH;
            Assert.Equal("Level", LanguageController.getText("_LEVEL_"));
            for (int language = 0; language < 6; language++)
            {
                GameState.DataSetting.Language = (LANGUAGE)language;
                // A key counts as untranslated when the lookup is empty or returns the key itself.
                foreach (string key in KeysTheCodeUses)
                    Assert.False(string.IsNullOrEmpty(LanguageController.getText(key)) || LanguageController.getText(key) == key,
                        key + " has no text in " + (LANGUAGE)language);
            }
        }

        [Fact]
        public void ALanguageButtonReloadsTheMissionText()
        {
            Scenes.Persistent();
            EngineHost.Step();
            // A collect quest level shows its mission in the current language, English here.
            GamePlay play = Scenes.Level(quest: QUEST.COLLECT);
            Assert.Equal("Collect all the items", play.lbl_Mission.text);

            // Pressing language button "2" rewrites the mission label of the same GamePlay that is
            // already shown.
            Press(OptionsHandler.Instance.btn_ChangeLanguage_Click, "2");
            Assert.Equal("アイテムをすべて集めよう", play.lbl_Mission.text);
            NoErrors();
        }

        [Fact]
        public void HomeTankLoaderInitializesTheBundlesThenRequestsMaterials0To4()
        {
            // Requests is a static list, so entries left by earlier runs are cleared first.
            AssetBundleManager.Requests.Clear();
            // A leftover AssetBundleManager object must be removed by the loader. stale == null
            // relies on Unity's equality for destroyed objects.
            GameObject stale = Scenes.Go("AssetBundleManager");
            Scenes.Add<HomeTankLoader>("HomeTankLoader").ModelHome = new GameObject[0];
            Frames(0.5f);

            Assert.True(stale == null);
            Assert.Equal("file://" + Application.persistentDataPath + "/", AssetBundleManager.BaseDownloadingURL);
            // The manifest bundle is requested first, then one material bundle for each index 0 to
            // 4. Each asks for the asset player0 to player4 of type Material.
            Assert.Equal(new[] { "AssetBundles", "materials/tank_player0", "materials/tank_player1", "materials/tank_player2",
                "materials/tank_player3", "materials/tank_player4" }, AssetBundleManager.Requests.Select(r => r.assetBundleName));
            Assert.Equal(new[] { "player0", "player1", "player2", "player3", "player4" },
                AssetBundleManager.Requests.Skip(1).Select(r => r.assetName));
            Assert.All(AssetBundleManager.Requests.Skip(1), r => Assert.Equal(typeof(Material), r.type));
            NoErrors();
        }
    }
}
