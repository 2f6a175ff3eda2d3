/*
 * Runs the options menu as one instance kept across scenes, sliding its panels with DOTween and
 * saving sound, controller, static-control and language settings. Start places the panels off
 * screen and applies the stored settings. Button handlers then call SwitchWindow to move panels
 * and SwitchWindowButton to mark the active tab. Settings live in GameState.DataSetting and are
 * written to PlayerPrefs or through UpdateDataSetting.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Panel states handled by SwitchWindow. NONE goes to its default case and does nothing.
/// </summary>
public enum OPTION_WINDOW {
    NONE,
    HOME,
    OPTIONS,
    LANGUAGE,
    SOUND,
    CONTROL,
    ABOUT_US
};
public class OptionsHandler : MonoBehaviour {
    public GameObject Background, Button, OptionsWindow, SoundWindow, ControlWindow;
    /// <summary>
    /// Four tab buttons, indexed 0 sound, 1 control, 2 language, 3 about us, as SwitchWindowButton
    /// and the click handlers use them.
    /// </summary>
    public UIButton[] ListButtonSwitchWindow;
    public Transform BgMoveFrom, BgMoveTo, OptionsMoveFrom, OptionsMoveTo, ButtonMoveFrom, ButtonMoveTo;
    //Sound
    public UITexture btn_SwitchSound;
    public UISlider BGM_Volum, SFX_Volum;
    /// <summary>
    /// These flags make the first volume call at start only sync the sliders, so it does not apply
    /// or save anything.
    /// </summary>
    private bool IsDoneFirstLoadBGM, IsDoneFirstLoadSFX;

    public UITexture btn_SwitchControl;
    public GameObject GlowLeft, GlowRight;

    public GameObject Checkbox_StaticControl;

    public GameObject LanguageWindow;
    public GameObject[] ListSpriteButtonLanguage;

    public GameObject AboutUsWindow;

    /// <summary>
    /// Seconds each panel tween takes.
    /// </summary>
    float moveTime = 0.5f;

    public static OptionsHandler Instance = null;
    void Awake()
    {
        // The first instance is kept and persists across scene loads. Any later copy, for example
        // when a scene loads again, destroys its own GameObject.
        if (Instance == null)
        {
            IsDoneFirstLoadBGM = false;
            IsDoneFirstLoadSFX = false;
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void Start()
    {
        // Panels start at their "from" positions, which is the hidden menu layout.
        SetStartPosition();
        LoadSoundStart();        
        SwitchControl();
        Debug.Log("staticControl " + GameState.DataSetting.staticControl);
        ShowCheckboxStaticControl(GameState.DataSetting.staticControl);
        ChangeSpriteButtonLanguage((int)GameState.DataSetting.Language);
    }
    void SetStartPosition()
    {
        Background.transform.position = BgMoveFrom.transform.position;
        Button.transform.position = ButtonMoveFrom.transform.position;
    }
    /// <summary>
    /// Each case moves only the chosen panel to its "to" point and all others to their "from"
    /// points. SetUpdate with true makes the tweens ignore Time.timeScale, so they still run while
    /// gameplay is paused.
    /// </summary>
    void SwitchWindow(OPTION_WINDOW win) {
        switch (win)
        {
            case OPTION_WINDOW.HOME:
                Background.transform.DOMove(BgMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                Button.transform.DOMove(ButtonMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                SoundWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                
                // Closing the menu gives control back to the home screen in the home scene, or to
                // the pause window in any other scene.
                if (GameState.currSceen == "1.Home")
                    HomeHandler.Instance.MoveWindow(0);
                else                    
                    GamePlay.Instance.SwitchWindow(GamePlay.WINDOW.PAUSE);
                
                AboutUsHandler.Instance.StopMove();
                break;
            case OPTION_WINDOW.OPTIONS:
                Background.transform.DOMove(BgMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                Button.transform.DOMove(ButtonMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                // Opening the menu always shows the sound panel first, matching tab 0.
                SoundWindow.transform.DOMove(OptionsMoveTo.position , moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveFrom.position , moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);

                if (GameState.currSceen == "1.Home")
                    HomeHandler.Instance.MoveWindow(1);
                else
                    GamePlay.Instance.SwitchWindow(GamePlay.WINDOW.NONE);

                SwitchWindowButton(0);
                AboutUsHandler.Instance.StopMove();
                break;
            case OPTION_WINDOW.SOUND:
                SoundWindow.transform.DOMove(OptionsMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsHandler.Instance.StopMove();
                break;
            case OPTION_WINDOW.CONTROL:
                SoundWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsHandler.Instance.StopMove();
                break;
            case OPTION_WINDOW.LANGUAGE:
                SoundWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsHandler.Instance.StopMove();
                break;
            case OPTION_WINDOW.ABOUT_US:
                SoundWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                ControlWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                LanguageWindow.transform.DOMove(OptionsMoveFrom.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsWindow.transform.DOMove(OptionsMoveTo.position, moveTime).SetUpdate(UpdateType.Normal, true);
                AboutUsHandler.Instance.StartMove();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Colours the chosen tab white and the rest gray. Any number outside 0 to 3 leaves the colours
    /// as they are. The array needs at least four entries.
    /// </summary>
    void SwitchWindowButton(int num) {
        if (num == 0)
        {
            ListButtonSwitchWindow[0].defaultColor = Color.white;
            ListButtonSwitchWindow[1].defaultColor = Color.gray;
            ListButtonSwitchWindow[2].defaultColor = Color.gray;
            ListButtonSwitchWindow[3].defaultColor = Color.gray;
        }
        else if (num == 1)
        {
            ListButtonSwitchWindow[0].defaultColor = Color.gray;
            ListButtonSwitchWindow[1].defaultColor = Color.white;
            ListButtonSwitchWindow[2].defaultColor = Color.gray;
            ListButtonSwitchWindow[3].defaultColor = Color.gray;
        }
        else if (num == 2)
        {
            ListButtonSwitchWindow[0].defaultColor = Color.gray;
            ListButtonSwitchWindow[1].defaultColor = Color.gray;
            ListButtonSwitchWindow[2].defaultColor = Color.white;
            ListButtonSwitchWindow[3].defaultColor = Color.gray;
        }
        else if(num == 3)
        {
            ListButtonSwitchWindow[0].defaultColor = Color.gray;
            ListButtonSwitchWindow[1].defaultColor = Color.gray;
            ListButtonSwitchWindow[2].defaultColor = Color.gray;
            ListButtonSwitchWindow[3].defaultColor = Color.white;
        }        
    }
    #region Sound
    public void LoadSoundStart() {
        // PlayerPrefs gives 0 for keys that were never saved, so on first run sound is 0 and both
        // volumes are 0.
        GameState.DataSetting.isSound = PlayerPrefs.GetInt("isSound");
        SwitchSound();

        GameState.DataSetting.volumeBGM = BGM_Volum.value = PlayerPrefs.GetFloat("volumeBGM");
        // On its first call this only copies the stored values into the sliders and sets the flag.
        // Later calls, from slider changes, apply and save the volume.
        ChangeBGMVolume();        
        GameState.DataSetting.volumeSFX = SFX_Volum.value = PlayerPrefs.GetFloat("volumeSFX");
        ChangeSFXVolume();
    }
    /// <summary>
    /// On the home scene ("1.Home", as SwitchWindow checks) the home coroutines stop first.
    /// </summary>
    public void btn_Options_Click() {        
        if (GameState.currSceen == "1.Home")        
            HomeHandler.Instance.StopAllCoroutines();    
        
        SwitchWindow(OPTION_WINDOW.OPTIONS);
    }
        
    public void btn_Close_Click() {
        SaveVolumChange();
        SwitchWindow(OPTION_WINDOW.HOME);
    }
    public void btn_Sound_Click() {
        SwitchWindow(OPTION_WINDOW.SOUND);
        SwitchWindowButton(0);
    }
    public void btn_ChangeSound_Click() {
        // Toggles isSound between 0 and 1. The volume calls then reapply the current slider values
        // through SoundController, and SwitchSound updates the switch image.
        if (GameState.DataSetting.isSound == 0)
            GameState.DataSetting.isSound = 1;
        else
            GameState.DataSetting.isSound = 0;
        ChangeBGMVolume();
        ChangeSFXVolume();
        SwitchSound();
    }
    void SwitchSound() {
        if (GameState.DataSetting.isSound == 0)
            btn_SwitchSound.mainTexture = AtlasMgr.Instance.Load("UI", "switch1");
        else
            btn_SwitchSound.mainTexture = AtlasMgr.Instance.Load("UI", "switch2");
    }
    public void ChangeBGMVolume(){
        if (IsDoneFirstLoadBGM) {
            SoundController.Instance.SetBGMVolume(BGM_Volum.value);
            GameState.DataSetting.volumeBGM = BGM_Volum.value;
            GameState.DataSetting.UpdateDataSetting();
        }
        else
        {
            BGM_Volum.value = GameState.DataSetting.volumeBGM;
            SFX_Volum.value = GameState.DataSetting.volumeSFX;
            IsDoneFirstLoadBGM = true;
        }
    }
    public void ChangeSFXVolume(){
        if (IsDoneFirstLoadSFX)
        {
            SoundController.Instance.SetSFXVolume(SFX_Volum.value);            
            GameState.DataSetting.volumeSFX = SFX_Volum.value;
            GameState.DataSetting.UpdateDataSetting();
        }
        else
        {
            BGM_Volum.value = GameState.DataSetting.volumeBGM;
            SFX_Volum.value = GameState.DataSetting.volumeSFX;
            IsDoneFirstLoadSFX = true;
        }
    }
    /// <summary>
    /// Volumes and the sound flag reach PlayerPrefs only here, when the menu closes or the control
    /// tab opens. Slider changes go through UpdateDataSetting instead.
    /// </summary>
    public void SaveVolumChange()
    {
        GameState.DataSetting.volumeBGM = BGM_Volum.value;
        GameState.DataSetting.volumeSFX = SFX_Volum.value;

        PlayerPrefs.SetInt("isSound", GameState.DataSetting.isSound);
        PlayerPrefs.SetFloat("volumeBGM", BGM_Volum.value);
        PlayerPrefs.SetFloat("volumeSFX", SFX_Volum.value);
        PlayerPrefs.Save();
    }
    #endregion
    #region Controller
    public void btn_Control_Click() {
        SaveVolumChange();
        SwitchWindow(OPTION_WINDOW.CONTROL);
        SwitchWindowButton(1);
    }
    public void btn_ChangeControl_Click() {
        // Flips the scheme: 0 becomes 1 through the DPad handler, and any other value becomes 0
        // through the PadTap handler.
        if (GameState.DataSetting.controller == 0)
            btn_DPad_Click();
        else
            btn_PadTap_Click();
    }
    public void btn_PadTap_Click() {  
        GameState.DataSetting.controller = 0;      
        PlayerPrefs.SetInt("controller", 0);
        PlayerPrefs.Save();
        SwitchControl();
    }
    public void btn_DPad_Click() {
        GameState.DataSetting.controller = 1;
        PlayerPrefs.SetInt("controller", 1);
        PlayerPrefs.Save();
        SwitchControl();
    }
    public void btn_StaticControl_Click()
    {
        // Cycles 0 to 1 and then back to 0. The checkbox shows only for 1.
        GameState.DataSetting.staticControl += 1;
        if (GameState.DataSetting.staticControl == 2)
            GameState.DataSetting.staticControl = 0;
        ShowCheckboxStaticControl(GameState.DataSetting.staticControl);
        GameState.DataSetting.UpdateDataSetting();
    }
    void ShowCheckboxStaticControl(int check)
    {
        if (check == 1)        
            Checkbox_StaticControl.SetActive(true);
        else
            Checkbox_StaticControl.SetActive(false);                          
    }
    void SwitchControl() {
        if (GameState.DataSetting.controller == 0) {
            // The image mapping is the reverse of the sound switch: scheme 0 shows "switch2" with
            // the left glow.
            btn_SwitchControl.mainTexture = AtlasMgr.Instance.Load("UI", "switch2");
            GlowLeft.SetActive(true);
            GlowRight.SetActive(false);
        }
        else
        {
            btn_SwitchControl.mainTexture = AtlasMgr.Instance.Load("UI", "switch1");
            GlowLeft.SetActive(false);
            GlowRight.SetActive(true);
        }
    }
    
    #endregion
    #region Language
    public void btn_Language_Click() {
        SwitchWindow(OPTION_WINDOW.LANGUAGE);
        SwitchWindowButton(2);            
    }   
    public void btn_ChangeLanguage_Click()
    {
        
        // The pressed button's GameObject name must be a number that is the language index.
        // int.Parse throws on any other name.
        int language = int.Parse(UIButton.current.name);
        ChangeSpriteButtonLanguage(language);
        GameState.DataSetting.Language = (LANGUAGE)language;
        GameState.DataSetting.UpdateDataSetting();
        // Lets listeners of ON_CHANGE_LANGUAGE refresh after the new language is stored.
        this.PostEvent(EVENT_ID.ON_CHANGE_LANGUAGE);
    }
    void ChangeSpriteButtonLanguage(int num)
    {
        // Turns on only the marker at the chosen index. The list needs six entries. An index
        // outside 0 to 5 leaves all of them off.
        for (int i = 0; i < 6; i++)
        {
            if (i == num)
                ListSpriteButtonLanguage[i].SetActive(true);
            else
                ListSpriteButtonLanguage[i].SetActive(false);
        }
    }
    #endregion
    #region About Us
    public void btn_AboutUs_Click() {
        SwitchWindow(OPTION_WINDOW.ABOUT_US);
        SwitchWindowButton(3);
    }
    #endregion
}
