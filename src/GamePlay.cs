/*
 * Runs one level session as a singleton. Awake takes the pack flags from GameState and finds the
 * HUD and window objects by name. Start freezes time, wires the buttons and plays the Ready/Go
 * animation, and Update counts three real seconds before unfreezing the game. During play, other
 * code reports progress through ChangeQuest, DoneQuest, AddScore and lbl_BulletUpdate, and builds
 * bullets, tanks and traps with GetBullet, GetTank and GetTrap. GameWin and GameLose share the
 * _isPause guard with the pause button, and both end in LoadWindows, which freezes time, shows the
 * result window and saves progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GamePlay : MonoBehaviour {
  /// <summary>
  /// Set by the first instance in Awake; any later GamePlay destroys its own GameObject, so this
  /// always points at the surviving one.
  /// </summary>
  public static GamePlay Instance;

  public GameObject ShieldPrejab;
  /// <summary>
  /// When true, Touch2Screen fires at the touched point. LoadGameControl sets it from the
  /// controller setting: 0 gives true, any other value gives false.
  /// </summary>
  public bool isTouch2Shot = true;

  GameObject _HpBar;
  [HideInInspector]
  public bool bMapReview;

  /// <summary>
  /// Selects which overlay SwitchWindow brings in.
  /// </summary>
  public enum WINDOW{ 
    NONE,
    PAUSE,
    WIN,
    LOSE
  };

  public GameObject GOrootUI;
  /// <summary>
  /// Seconds for every window slide tween, and also the blink interval of TimeSec in TwinklingTime.
  /// </summary>
  float time2Fly = 0.5f;
  /// <summary>
  /// HP percentage thresholds for the win medal in LoadWindows: at least index 0 gives rank 3
  /// (gold), at least index 1 gives rank 2 (silver), anything lower gives bronze. The third entry
  /// is not read here.
  /// </summary>
  public int[] RANK_DEFINE = new int[]{80, 60, 30};

  GameObject _Camera;
  public GameObject[] Tank_Model;
  public List<GameObject> ListEnemy;

  //Score
  public int score;
  public GameObject ScoreNumber;
  public UITexture Score0;
  public UITexture Score1;
  public UITexture Score2;
  public UITexture Score3;
  public UITexture Score4;

  //Question
  public QUEST quest;
  /// <summary>
  /// Quest progress and its target, each drawn as two digits by UpdateQuestion. CheckQuestDone
  /// reacts only when they are equal.
  /// </summary>
  public int currQ;
  public int maxQ;
  public GameObject Quest;
  public UITexture QuestIcon;
  public UITexture Quest0;
  public UITexture Quest1;
  public UITexture Quest2;
  public UITexture Quest3;
  public UITexture QuestDot;
  /// <summary>
  /// Shared guard for GameWin, GameLose and btn_Pause_Click: once set, each of them returns at
  /// once. Resume, Replay and SaveMe clear it.
  /// </summary>
  bool _isPause;

  //Bullet
  public PlayerController playerController;
  public UIButton btn_Pause;
  public UIButton btn_NormalBullet;
  public UIButton btn_3RayBullet;
  public UIButton btn_ArtilleryBullet;
  public UIButton btn_RocketBullet;
  public UIButton btn_BombBullet;
  public UIButton btn_PlayerTurret;
  public UIButton btn_TestAddHP;
  public UIButton btn_SaveMe;
  UIButton _btn_Shield;

  public GameObject btn_Glow_NormalBullet;
  public GameObject btn_Glow_3RayBullet;
  public GameObject btn_Glow_ArtilleryBullet;
  public GameObject btn_Glow_RocketBullet;
  public GameObject btn_Glow_BombBullet;
  public UILabel lbl_NormalBullet;
  public UILabel lbl_3RayBullet;
  public UILabel lbl_ArtilleryBullet;
  public UILabel lbl_RocketBullet;
  public UILabel lbl_BombBullet;
  public UITexture btn_Texture_3RayBullet;
  public UITexture btn_Texture_ArtilleryBullet;
  public UITexture btn_Texture_RocketBullet;

  //Time
  int time;
  public GameObject TimeNumber;
  public UITexture Time0;
  public UITexture Time1;
  public UITexture Time2;
  public UITexture Time3;

  //Game
  public GameObject TimeSec;
  public GameObject NavigationJoystick;
  public GameObject MoveJoystick;

  //Pause Window
  public GameObject PauseWindow;
  public GameObject BG_Black;
  public Transform WindowMoveFrom;
  public Transform WindowMoveTo;
  public UIButton btn_ResumeP;
  public UIButton btn_HomeP;
  public UIButton btn_ReplayP;
  public UIButton btn_OptionP;
  public UILabel lbl_Mission;

  //Win Window
  public GameObject WinWindow;
  public UIButton btn_ReplayW;
  public UIButton btn_HomeW;
  public UIButton btn_NextW;
  public UIButton btn_ShareFB;
  /// <summary>
  /// Set by the first btn_NextW_Click so that later clicks return early.
  /// </summary>
  bool isClickNextW;
  // info
  public GameObject WinInfo;

  //Lose Window
  public GameObject LoseWindow;
  public UIButton btn_ReplayL;
  public UIButton btn_HomeL;

  //ReSpawn
  float timeStart;
  /// <summary>
  /// Real-time stamp of the previous countdown tick, read by Update to measure elapsed time while
  /// timeScale is 0.
  /// </summary>
  double lastTime;
  /// <summary>
  /// While true, Update adds real time into timeStart. PlayReadyGo and btn_SaveMe_Click turn it on,
  /// and Update turns it off after three seconds.
  /// </summary>
  public bool isCheckStart;
  bool isPlayerTurretUsed;

  GameObject _GO_ReSpawn;
  UILabel _lbl_Coin;
  /// <summary>
  /// Coin price of a respawn, checked and charged in btn_SaveMe_Click and shown on the lose screen.
  /// </summary>
  int _coinNeed2Save = 50;
  /// <summary>
  /// Coins collected during this run. They are added to the saved total on both win and lose, and
  /// reset to 0 on a respawn.
  /// </summary>
  public int currCoin;

  //Load
  string newLevelName;
  string oldLevelName;
  public List<EnemyController> EnemyList;
  public int numKey;
  public int numTankDefend;

  //Package
  int _maxShot = 10;
  /// <summary>
  /// Damage block amount GetTank gives the player when the shield pack is active.
  /// </summary>
  int _maxBlockDMG = 5;
  /// <summary>
  /// Pack and booster flags, copied from GameState in GetPack and read by ShowPackageUse, GetBullet
  /// and GetTank.
  /// </summary>
  bool _isDMGBooter;
  bool _isHealthBooter;
  bool _isShieldPack;
  bool _is3RayPack;
  bool _isArtilleryPack;
  bool _isRocketPack;

  GameObject PackageUse;

  //Ready Go
  GameObject BlackTransparent;
  GameObject LoadReady;
  GameObject LoadGo;
  GameObject LoadObject;

  public bool isStartDefend;

  void Awake(){
    // Only the first instance initializes itself.
    if(Instance ==null){
      Instance = this;
      // Caps rendering at 30 frames per second.
      Application.targetFrameRate = 30;

      // LoadAwake looks the player up again by the name "Player" and overwrites this tag-based
      // result.
      playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
      // GetPack moves the pack flags into this instance and clears them in GameState, so each
      // purchased pack applies to one level load only.
      GetPack ();
      LoadAwake();
    }else{
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// Caches scene references by object and child names. GameObject.Find returns only active
  /// objects, so each named object must be active at Awake; Start then hides several of them. A
  /// missing name leaves null and the next member access throws.
  /// </summary>
  void LoadAwake(){
      BlackTransparent = GameObject.Find ("BlackTransparent");
      LoadReady = BlackTransparent.transform.FindChild ("Ready").gameObject;
      LoadGo = BlackTransparent.transform.FindChild ("Go").gameObject;

      playerController = GameObject.Find("Player").GetComponent<PlayerController>();

      btn_Pause = GameObject.Find("btn_Pause").GetComponent<UIButton>();

      btn_NormalBullet = GameObject.Find ("btn_NormalBullet").GetComponent<UIButton> ();
      btn_3RayBullet = GameObject.Find ("btn_3RayBullet").GetComponent<UIButton> ();
      btn_ArtilleryBullet = GameObject.Find ("btn_ArtilleryBullet").GetComponent<UIButton> ();
      btn_RocketBullet = GameObject.Find ("btn_RocketBullet").GetComponent<UIButton> ();

      // Each bullet button has a child named "Glow" that marks the selected weapon.
      btn_Glow_NormalBullet = btn_NormalBullet.transform.FindChild ("Glow").gameObject;
      btn_Glow_3RayBullet = btn_3RayBullet.transform.FindChild ("Glow").gameObject;
      btn_Glow_ArtilleryBullet = btn_ArtilleryBullet.transform.FindChild ("Glow").gameObject;
      btn_Glow_RocketBullet = btn_RocketBullet.transform.FindChild ("Glow").gameObject;

      btn_Texture_3RayBullet = btn_3RayBullet.gameObject.GetComponent<UITexture>();
      btn_Texture_ArtilleryBullet = btn_ArtilleryBullet.gameObject.GetComponent<UITexture>();
      btn_Texture_RocketBullet = btn_RocketBullet.gameObject.GetComponent<UITexture>();

      lbl_NormalBullet = GameObject.Find ("lbl_NormalBullet").GetComponent<UILabel> ();
      lbl_3RayBullet = GameObject.Find ("lbl_3RayBullet").GetComponent<UILabel> ();
      lbl_ArtilleryBullet = GameObject.Find ("lbl_ArtilleryBullet").GetComponent<UILabel> ();
      lbl_RocketBullet = GameObject.Find ("lbl_RocketBullet").GetComponent<UILabel> ();

      _lbl_Coin = GameObject.Find ("1.lbl_Coin").GetComponent<UILabel> ();
      WinInfo = GameObject.Find ("3.WinInfo");

      //Game
      NavigationJoystick = GameObject.Find("NavigationJoystick");
      MoveJoystick = GameObject.Find("MoveJoystick");

      // Clock digits: children "0" to "3" hold MM:SS, and TimeSec is the blinking separator.
      TimeNumber = GameObject.Find("3.Time");
      Time0 = TimeNumber.transform.FindChild("0").gameObject.GetComponent<UITexture>();
      Time1 = TimeNumber.transform.FindChild("1").gameObject.GetComponent<UITexture>();
      Time2 = TimeNumber.transform.FindChild("2").gameObject.GetComponent<UITexture>();
      Time3 = TimeNumber.transform.FindChild("3").gameObject.GetComponent<UITexture>();
      TimeSec = TimeNumber.transform.FindChild("TimeSec").gameObject;

      // Five score digit textures, most significant first.
      ScoreNumber = GameObject.Find("1.Score");
      Score0 = ScoreNumber.transform.FindChild("0").gameObject.GetComponent<UITexture>();
      Score1 = ScoreNumber.transform.FindChild("1").gameObject.GetComponent<UITexture>();
      Score2 = ScoreNumber.transform.FindChild("2").gameObject.GetComponent<UITexture>();
      Score3 = ScoreNumber.transform.FindChild("3").gameObject.GetComponent<UITexture>();
      Score4 = ScoreNumber.transform.FindChild("4").gameObject.GetComponent<UITexture>();

      // Quest display: an icon, two digits for progress, a dot object and two digits for the
      // target.
      Quest = GameObject.Find("2.Quest");
      QuestIcon = Quest.transform.FindChild("1.Icon").gameObject.GetComponent<UITexture>();
      Quest0 = Quest.transform.FindChild("0").gameObject.GetComponent<UITexture>();
      Quest1 = Quest.transform.FindChild("1").gameObject.GetComponent<UITexture>();
      Quest2 = Quest.transform.FindChild("2").gameObject.GetComponent<UITexture>();
      Quest3 = Quest.transform.FindChild("3").gameObject.GetComponent<UITexture>();
      QuestDot = Quest.transform.FindChild(".").gameObject.GetComponent<UITexture>();

      WindowMoveTo = GameObject.Find("WindowMoveTo").transform;
      WindowMoveFrom = GameObject.Find("WindowMoveFrom").transform;

      //Pause Window
      PauseWindow = GameObject.Find("PauseWindow");
      btn_ResumeP = PauseWindow.transform.FindChild("2.Button").FindChild("1.btn_Resume").GetComponent<UIButton>();
      btn_ReplayP = PauseWindow.transform.FindChild("2.Button").FindChild("2.btn_Replay").GetComponent<UIButton>();
      btn_OptionP = PauseWindow.transform.FindChild("2.Button").FindChild("3.btn_Options").GetComponent<UIButton>();
      btn_HomeP = PauseWindow.transform.FindChild("2.Button").FindChild("4.btn_Home").GetComponent<UIButton>();
      lbl_Mission = PauseWindow.transform.FindChild("3.Mission").FindChild("2.lbl_Info").GetComponent<UILabel>();

      //Lose Window
      LoseWindow = GameObject.Find("LoseWindow");
      btn_ReplayL = LoseWindow.transform.FindChild("2.Button").FindChild("1.btn_Replay").GetComponent<UIButton>();
      btn_HomeL = LoseWindow.transform.FindChild("2.Button").FindChild("2.btn_Home").GetComponent<UIButton>();

      //ReSpawn
      _GO_ReSpawn = GameObject.Find("ReSpawn");
      btn_SaveMe = GameObject.Find("3.btn_SaveMe").GetComponent<UIButton>();

      //Win Window
      WinWindow = GameObject.Find("WinWindow");
      btn_ReplayW = WinWindow.transform.FindChild("2.Button").FindChild("1.btn_Replay").GetComponent<UIButton>();
      btn_HomeW = WinWindow.transform.FindChild("2.Button").FindChild("2.btn_Home").GetComponent<UIButton>();
      btn_NextW = WinWindow.transform.FindChild("2.Button").FindChild("3.btn_Next").GetComponent<UIButton>();
      btn_ShareFB = WinWindow.transform.FindChild("2.Button").FindChild("4.btn_ShareFB").GetComponent<UIButton>();

      BG_Black = GameObject.Find("1.BG_Black");

      _Camera = GameObject.Find("Camera 3D");

      _HpBar = GameObject.Find("HpBar");

      PackageUse = GameObject.Find ("5.PackageUse");

      // The in-game HUD root. It stays hidden during the countdown and is shown by Update when the
      // countdown ends.
      GOrootUI = GameObject.Find("UI Root").transform.FindChild("Anchor").gameObject;
  }

  /// <summary>
  /// Prepares the level while time is frozen. Because timeScale is 0, WaitForSeconds in
  /// AutoIncreaseTime does not advance the clock until Update unfreezes it.
  /// </summary>
  public void Start () {
    DOTween.Init();
    currCoin =0;
    SoundController.Instance. LoadTheme();

    // Keeps gameplay frozen until Update counts three real seconds.
    Time.timeScale = 0;

    isCheckStart =false;
    isStartDefend = false;

    isClickNextW = false;
    isPlayerTurretUsed = false;

    LoadReady.SetActive (false);
    LoadGo.SetActive (false);
    
    MoveJoystick.SetActive(false);
    NavigationJoystick.SetActive(false);

    btn_Glow_NormalBullet.SetActive (true);

    BG_Black.SetActive(false);

    GOrootUI.SetActive(false);
    // The player's health bar stays hidden until the countdown finishes.
    playerController.HPPheath.gameObject.SetActive(false);

    StartCoroutine (AutoIncreaseTime ());
    StartCoroutine (TwinklingTime ());
    // For a TIME quest the counter starts at its target instead of at its field value.
    if (quest == QUEST.TIME) currQ = maxQ;
    UpdateQuestion ();

    lbl_BulletUpdate ();

    LoadSoundSetting ();
    LoadTankModel();
    LoadQuestion();

    // Shows icons for the packs that GetPack took in Awake.
    ShowPackageUse ();


  //ReSpawn
    EventDelegate.Set(btn_SaveMe.onClick, btn_SaveMe_Click);

  //End Lose
    EventDelegate.Set(btn_ReplayL.onClick, btn_Replay_Click);
    EventDelegate.Set(btn_HomeL.onClick, btn_Home_Click);

  //End Win
    EventDelegate.Set(btn_ReplayW.onClick, btn_Replay_Click);
    EventDelegate.Set(btn_NextW.onClick, btn_NextW_Click);
    EventDelegate.Set(btn_HomeW.onClick, btn_Home_Click);
    EventDelegate.Set(btn_ShareFB.onClick, btn_ShareFB_Click);


    EventDelegate.Set(btn_Pause.onClick, btn_Pause_Click);

    //Pause Window
    EventDelegate.Set(btn_ResumeP.onClick, btn_Resume_Click);
    EventDelegate.Set(btn_HomeP.onClick, btn_Home_Click);
    EventDelegate.Set(btn_ReplayP.onClick, btn_Replay_Click);
    // The Options button is handled by the OptionsHandler singleton, not by this class.
    EventDelegate.Set(btn_OptionP.onClick, OptionsHandler.Instance.btn_Options_Click);

    // Bullet
    EventDelegate.Set(btn_NormalBullet.onClick, btn_NormalBullet_Click);
    EventDelegate.Set(btn_3RayBullet.onClick, btn_3RayBullet_Click);
    EventDelegate.Set(btn_ArtilleryBullet.onClick, btn_ArtilleryBullet_Click);
    EventDelegate.Set(btn_RocketBullet.onClick, btn_RocketBullet_Click);

    // When isAds is 0, ads are active: the banner is hidden during play, shown on pause, and an
    // interstitial may follow a result.
    if(GameState.DataPlayer.isAds==0){
      AdMobHandler.Instance.bannerView.Hide();
    }
    LoadObject = GameObject.Find("LoadObject");
    // Asks SceneDataLoader on the LoadObject object to build the game world.
    LoadObject.GetComponent<SceneDataLoader>().LoadGameWorld();

    // Starts the Ready/Go overlay and arms the countdown in Update.
    StartCoroutine(PlayReadyGo());

    #region Register Listener
    if(Application.isPlaying){
          // Refreshes the mission text whenever the language changes.
          this.RegisterListener(EVENT_ID.ON_UPDATE_LANGUAGE, (sender, param) => {
              this.OnUpdateLanguage();
          });
      }
  #endregion
  }
   
  /// <summary>
  /// Counts the start countdown in real time, because Time.deltaTime is 0 while timeScale is 0. At
  /// 30 fps each frame adds about 0.033 s, so the game starts after about 90 frames.
  /// </summary>
  void Update () 
  {
    if(isCheckStart)
    {
      if(timeStart >=3)
      {
          // Countdown done: unfreezes time, shows the HUD and health bar, and makes the player
          // immortal. Tutorials are shown only when the level is not a replay.
          Time.timeScale = 1;
          playerController.HPPheath.gameObject.SetActive(true);
          GOrootUI.SetActive(true);
          isCheckStart =false;
          isStartDefend = true;
          timeStart =0;
          playerController.Immortal();
          if(!GameState.isReplay){
            ShowTutorialMission();
          }
          // The joysticks come back here, and LoadGameControl decides whether the navigation stick
          // is shown.
          Instance.MoveJoystick.SetActive(true);
          Instance.LoadGameControl();
      }
      else
      {
        // On the first tick this measures from the stamp set just before isCheckStart became true.
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        lastTime = Time.realtimeSinceStartup;
        timeStart += deltaTime;
      }
    }
   }

  private void OnUpdateLanguage() {
      LoadQuestion();
  }
    /// <summary>
    /// Shows a HUD icon for each active pack. The shield icon goes through SetActiveShieldPack,
    /// which can also hide it.
    /// </summary>
    private void ShowPackageUse(){
      if(_isDMGBooter){
        GameObject _DMGBooter = PackageUse.transform.FindChild("0.DMGBooter").gameObject;
        _DMGBooter.SetActive(true);
      }

         if(_isHealthBooter){
        GameObject _HealthBooter = PackageUse.transform.FindChild("1.HealthBooter").gameObject;
        _HealthBooter.SetActive(true);
      }

      SetActiveShieldPack(_isShieldPack);
    }

    /// <summary>
    /// Shows or hides the shield pack icon, found by its child name under PackageUse.
    /// </summary>
    public void SetActiveShieldPack(bool isActive)
    {
        GameObject _ShieldPack = PackageUse.transform.FindChild("2.SheildPack").gameObject;
        _ShieldPack.SetActive(isActive);
    }

    /// <summary>
    /// Waits for the end of the frame, then stamps lastTime and sets isCheckStart so Update starts
    /// counting. It resets the BlackTransparent overlay to opaque white, enables its tween and
    /// animator, and replays StartAnimation from the beginning.
    /// </summary>
    public IEnumerator PlayReadyGo(){
      yield return new WaitForEndOfFrame ();
      lastTime = Time.realtimeSinceStartup;
      isCheckStart = true;
      LoadReady.SetActive (true);
      LoadGo.SetActive (true);

      // Hides the loader's own UI root while the level overlay plays.
      SceneDataLoader.Instance.UI_Root.SetActive (false);
      BlackTransparent.GetComponent<UITexture>().color = new Color(1,1,1,1);
      BlackTransparent.GetComponent<TweenAlpha>().enabled =true;
      BlackTransparent.GetComponent<Animator>().enabled =true;

      BlackTransparent.GetComponent<Animator> ().Play ("StartAnimation", -1, 0);
  }

  /// <summary>
  /// Only the Level_0_0 tutorial is one-time: it sets a flag in GameState and PlayerPrefs. The
  /// other listed levels show their tutorial on every start that is not a replay, and Level_1_7
  /// reuses the LEVEL_0_4 tutorial.
  /// </summary>
  public void ShowTutorialMission(){
    switch (GameState.currSceen) {
      case "Level_0_0":
        if(GameState.DataTutorial.is_Tut_Level_0_0 == 0){
          TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.LEVEL_0_0);
          GameState.DataTutorial.is_Tut_Level_0_0 =1;
          PlayerPrefs.SetInt("is_Tut_Level_0_0", 1);
          PlayerPrefs.Save();
        }
        break;
      case "Level_0_4":       
           TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.LEVEL_0_4);
        break;
      case "Level_1_7":       
           TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.LEVEL_0_4);
        break;
      case "Level_3_0":
           TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.LEVEL_3_0);
        break;
    }
  }
//====================================================================
//  RESUME  RESUME  RESUME  RESUME  RESUME  RESUME  RESUME  RESUME
//====================================================================
  void ResumeGame(){
    // Runs when the pause window's slide-out tween finishes; it restores time and the controls.
    Time.timeScale=1;
    BG_Black.SetActive(false);
    MoveJoystick.SetActive(true);
    LoadGameControl();
  }

//====================================================================
//  SWITCH WINDOW   SWITCH WINDOW   SWITCH WINDOW   SWITCH WINDOW
//====================================================================
  public void SwitchWindow(WINDOW win){
    // Every tween here uses SetUpdate with independent update set to true, so it still runs while
    // timeScale is 0. WIN simply activates its window, and NONE only slides the pause window back
    // out.
    switch (win) {
      case WINDOW.NONE:
        PauseWindow.transform.DOMove(WindowMoveFrom.position, time2Fly).SetUpdate(UpdateType.Normal, true);
        break;
      case WINDOW.PAUSE:
        MoveJoystick.SetActive(false);
        NavigationJoystick.SetActive(false);
        BG_Black.SetActive(true);
        PauseWindow.transform.DOMove(WindowMoveTo.position, time2Fly).SetUpdate(UpdateType.Normal, true);  
        break;
      case WINDOW.WIN:
        WinWindow.SetActive(true);
        BG_Black.SetActive(true);
        break;
      case WINDOW.LOSE:
       LoseWindow.transform.DOMove(WindowMoveTo.position, time2Fly).SetUpdate(UpdateType.Normal, true);
        break;
    }
  }

//====================================================================
//                CONTROLLER CONTROLLER CONTROLLER CONTROLLER
//====================================================================
  void ChangeBulletSprite()
  {
    
      // Turns off the glow of the currently selected weapon, so the click handler that called it
      // can light the new one. NORMAL and REBOUND share the normal button's glow.
      switch (playerController.currBullet.type) {
          case BULLETTYPE.NORMAL:
            btn_Glow_NormalBullet.SetActive (false);            
            break;
          case BULLETTYPE.REBOUND:
            btn_Glow_NormalBullet.SetActive (false);            
            break;
          case BULLETTYPE.RAY3:
            btn_Glow_3RayBullet.SetActive (false);
            break;
          case BULLETTYPE.ARTILLERY:
            btn_Glow_ArtilleryBullet.SetActive (false);
            break;
          case BULLETTYPE.ROCKET:
            btn_Glow_RocketBullet.SetActive (false);
            break;
          case BULLETTYPE.BOMB:
            btn_Glow_BombBullet.SetActive (false);
            break;
          default:
            break;
      }
  }

//====================================================================
//                SETTING   SETTING   SETTING   SETTING
//====================================================================
  void LoadGameSetting(){
    // Applies both the controller and sound settings, which may have changed in the options screen
    // during a pause.
    LoadGameControl ();
    LoadSoundSetting ();
    
  }

  void LoadSoundSetting(){     
    // A sound setting of 0 mutes all audio through the global listener volume; any other value
    // sets full volume.
    if (GameState.DataSetting.isSound == 0) {
       AudioListener.volume =0;       
    } else {
      AudioListener.volume =1 ;                   
    }
  }

  /// <summary>
  /// Sets the quest icon and localized mission text for the current quest. A quest value not listed
  /// here leaves both unchanged.
  /// </summary>
  void LoadQuestion () {
    
    switch (quest) {
      case QUEST.COLLECT:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "collect_icon");
        lbl_Mission.text = LanguageController.getText("_Q_COLLECTITEM_");
      break;
     case QUEST.COLLECT_KEYS:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "collect_icon");
        lbl_Mission.text = LanguageController.getText("_Q_COLLECTKEY_");
      break;
      case QUEST.KILL:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "kill_them_all");
      lbl_Mission.text = LanguageController.getText("_Q_KILL_");
      break;
      case QUEST.TIME:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "clock_icon");
        lbl_Mission.text = LanguageController.getText("_Q_SURVIVE_");
      break;
      case QUEST.DEFEND:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "mission_icon");
        lbl_Mission.text = LanguageController.getText("_Q_DEFENSE_");
      break;
      case QUEST.PROTECT:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "mission_icon");
        lbl_Mission.text = LanguageController.getText("_Q_PROTECT_");
      break;            
      case QUEST.BOSS:          
        QuestIcon.mainTexture =  AtlasMgr.Instance.Load("UI", "kill_them_all");
        lbl_Mission.text = LanguageController.getText("_Q_KILLBOSS_");
      break;      
      
    }
  }

//====================================================================
//                PLAYER   PLAYER   PLAYER   PLAYER   PLAYER 
//====================================================================
    public void LoadGameControl(){
      // Controller setting 0 means tap-to-shoot with the navigation stick hidden; any other value
      // shows the stick and turns tap shooting off.
      if (GameState.DataSetting.controller == 0) {
        NavigationJoystick.SetActive(false);
        isTouch2Shot = true;
      } else {
        NavigationJoystick.SetActive(true);
        isTouch2Shot =false;
      }
    }

    /// <summary>
    /// Swaps the player's model for the prefab at index currTank, then re-links Model, Gun, Body
    /// and the shoot point to the new instance.
    /// </summary>
    void LoadTankModel(){  
      GameObject Model = Instantiate(Tank_Model[GameState.DataPlayer.currTank], playerController.transform.position, playerController.transform.rotation);
      Model.name = "Model";
      // Moves ShootPoint under the player root before the old model is destroyed, because
      // destroying a GameObject also destroys its children.
      playerController.ShootPoint.parent = playerController.gameObject.transform;
      Destroy(playerController.Model.gameObject);
      playerController.Model = Model.transform;
      playerController.Gun = Model.transform.FindChild("Gun");
      playerController.Body = Model.transform.FindChild("Body");
      // After parenting, zero the local position and reset the scale so the model lines up with
      // the player.
      Model.transform.parent = playerController.gameObject.transform;
      Model.transform.localPosition = Vector3.zero;
      Model.transform.localScale = Vector3.one;
      // ShootPoint becomes a child of the new Gun and takes the local position of the Gun's
      // "Point" child.
      playerController.ShootPoint.parent = playerController.Gun;
      playerController.ShootPoint.localPosition = playerController.Gun.FindChild("Point").localPosition;      
      playerController.ShootPoint.localRotation = Quaternion.Euler(Vector3.zero);
      playerController.gameObject.GetComponent<AnimationController>().Init();
      playerController.gameObject.GetComponent<AnimationController>().Stop();
      // Only tank index 4 changes a stat here: its imaxBullet becomes 7.
      switch (GameState.DataPlayer.currTank) {
        case 0:
          break;
        case 1:
          break;
        case 2:
          break;
        case 3:
          break;
        case 4:
          playerController.imaxBullet = 7;
          break;
      }
      playerController.HPPheath.Reload();
      
    }

  /// <summary>
  /// Shows each weapon's remaining ammo. A special weapon's button is disabled and grayed at 0 or
  /// less, and re-enabled in white above 0. Each state is changed only when it actually flips. If
  /// the selected special weapon has run out, it falls back to the normal weapon.
  /// </summary>
  public void lbl_BulletUpdate(){
    
    // The shared normal button shows the rebound ammo when REBOUND is the active type.
    if (playerController.currBulletType == BULLETTYPE.REBOUND) {
       lbl_NormalBullet.text = playerController.reboundBullet.maxShoot.ToString();   
    }else{
      lbl_NormalBullet.text = playerController.normalBullet.maxShoot.ToString();
    }
      
    lbl_3RayBullet.text = playerController.ray3Bullet.maxShoot.ToString();
    lbl_ArtilleryBullet.text = playerController.artilleryBullet.maxShoot.ToString();
    lbl_RocketBullet.text = playerController.rocketBullet.maxShoot.ToString();

    if (playerController.ray3Bullet.maxShoot <= 0) {
      if (btn_3RayBullet.enabled == true) {
        btn_3RayBullet.enabled = false;
        btn_Texture_3RayBullet.color = Color.gray;
      }
    } else {
      if (btn_3RayBullet.enabled == false) {
        btn_3RayBullet.enabled = true;
        btn_Texture_3RayBullet.color = Color.white;
      }
    }

    if (playerController.artilleryBullet.maxShoot <= 0) {
      if (btn_ArtilleryBullet.enabled == true) {
        btn_ArtilleryBullet.enabled = false;
        btn_Texture_ArtilleryBullet.color = Color.gray;
      }
    } else {
      if (btn_ArtilleryBullet.enabled == false) {
        btn_ArtilleryBullet.enabled = true;
        btn_Texture_ArtilleryBullet.color = Color.white;
      }
    }

    if (playerController.rocketBullet.maxShoot <= 0) {
      if (btn_RocketBullet.enabled == true) {
        btn_RocketBullet.enabled = false;
        btn_Texture_RocketBullet.color = Color.gray;
      }
    } else {
      if (btn_RocketBullet.enabled == false) {
        btn_RocketBullet.enabled = true;
        btn_Texture_RocketBullet.color = Color.white;
      }
    }



    // Normal and rebound shots are exempt from the fallback; only an empty special weapon switches
    // back.
    if (playerController.currBullet.type != BULLETTYPE.NORMAL && playerController.currBullet.type != BULLETTYPE.REBOUND) {
        if (playerController.currBullet.maxShoot <= 0) {
        btn_NormalBullet_Click ();
      }      
    }
  }

  /// <summary>
  /// Freezes time and hides the darkened background's controls; it is not called within this class.
  /// </summary>
  void PauseGame(){
    BG_Black.SetActive(true);
    NavigationJoystick.SetActive(false);
    MoveJoystick.SetActive(false);
    Time.timeScale = 0;
  }

//====================================================================
//                     TIMER   TIMER   TIMER   TIMER
//====================================================================   
  void TimeCalculate(){
    int temp;
    temp = time / 60;
    ChangeNumberSprite (Time0, temp / 10, 1);
    ChangeNumberSprite (Time1, temp % 10, 1);
    temp = time % 60;
    ChangeNumberSprite  (Time2, temp / 10, 1);
    ChangeNumberSprite (Time3, temp % 10, 1);
  }

  /// <summary>
  /// Adds one second, redraws the clock and then starts a fresh copy of itself. WaitForSeconds uses
  /// scaled time, so the clock stops while paused. StopAllCoroutines in btn_Home_Click ends the
  /// chain.
  /// </summary>
  IEnumerator AutoIncreaseTime(){
    yield return new WaitForSeconds(1);
    time++;
    TimeCalculate ();
    StartCoroutine (AutoIncreaseTime ());
  }

  /// <summary>
  /// Toggles the separator every time2Fly seconds (0.5), so it completes one on/off cycle each
  /// second. It runs on scaled time.
  /// </summary>
  IEnumerator TwinklingTime(){
    yield return new WaitForSeconds(time2Fly);
    TimeSec.SetActive (!TimeSec.activeSelf);
    StartCoroutine (TwinklingTime ());
  }

  /// <summary>
  /// Loads texture "&lt;digit&gt;_&lt;type&gt;" from the "UI" atlas. Type 1 is the clock style, 2
  /// the score and 3 the quest. Any value outside 0–9, including negatives, shows the 0 texture.
  /// </summary>
  void ChangeNumberSprite(UITexture sprite, int number, int type) {
    switch (number) {
          case 0:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "0_" + type);
            break;
          case 1:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "1_" + type);
            break;
          case 2:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "2_" + type);
            break;
          case 3:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "3_" + type);
            break;
          case 4:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "4_" + type);
            break;
          case 5:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "5_" + type);
            break;
          case 6:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "6_" + type);
            break;
          case 7:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "7_" + type);
            break;
          case 8:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "8_" + type);
            break;
          case 9:
            sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "9_" + type);
            break;
          default:
          sprite.mainTexture = AtlasMgr.Instance.Load ("UI", "0_" + type);
            break;

      }
  }

//====================================================================
//                SCORE   SCORE   SCORE   SCORE   SCORE   
//====================================================================
  public void AddScore(int bonus){
      // The bonus may be any int; the display is refreshed right away.
      score += bonus;
      UpdateScore();
  }

  /// <summary>
  /// Draws the score as five digits. For example, 12345 gives 1, 2, 3, 4, 5. The first digit is not
  /// taken mod 10, so a score of 100000 or more makes it 10 or higher, which is drawn as 0.
  /// </summary>
  void UpdateScore () {
    int temp;
    temp = score / 10000;
    ChangeNumberSprite (Score0, temp, 2);
    temp = score / 1000 % 10;
    ChangeNumberSprite (Score1, temp, 2);
    temp = score / 100 % 10;
    ChangeNumberSprite (Score2, temp, 2);
    temp = score / 10 % 10;
    ChangeNumberSprite (Score3, temp, 2);
    temp = score % 10;
    ChangeNumberSprite (Score4, temp, 2);

  }


//====================================================================
//                QUESTION   QUESTION   QUESTION   QUESTION  QUESTION  
//====================================================================
  void UpdateQuestion () {
    // In Level_1_3, Level_3_0 and boss quests the progress digits are hidden. They are still
    // updated below, but not shown.
    if(GameState.currSceen == "Level_1_3" || GameState.currSceen == "Level_3_0" || quest == QUEST.BOSS){
      Quest0.enabled = false;
      Quest1.enabled = false;
      Quest2.enabled = false;
      Quest3.enabled = false;
      QuestDot.enabled = false;
    }

    // For example, currQ 7 and maxQ 15 draw 0 7 and 1 5.
    int temp;
    temp = currQ / 10;
    ChangeNumberSprite (Quest0, temp, 3);
    temp = currQ % 10;
    ChangeNumberSprite (Quest1, temp, 3);
    temp = maxQ / 10;
    ChangeNumberSprite (Quest2, temp, 3);
    temp = maxQ % 10;
    ChangeNumberSprite (Quest3, temp, 3);
  }

  /// <summary>
  /// Ignores progress for any quest type other than the level's own. The quantity is added as
  /// given, so negative values count down.
  /// </summary>
  public void ChangeQuest(int quantity, QUEST quest){
    if (this.quest == quest) {
      currQ += quantity;
      UpdateQuestion ();
      CheckQuestDone();
    }
  }

  /// <summary>
  /// Fires only on exact equality. Reaching the target in a DEFEND quest ends in GameLose; any
  /// other quest wins.
  /// </summary>
  void CheckQuestDone(){
    if (currQ == maxQ) {
        if(quest == QUEST.DEFEND){
          GameLose();
        }else{
          GameWin ();  
        }        
    }
  }

  /// <summary>
  /// Completion path for quests finished by events rather than by counting. Only PROTECT, DEFEND
  /// and BOSS react, and each wins.
  /// </summary>
  public void DoneQuest(){
    if(quest == QUEST.PROTECT || quest == QUEST.DEFEND){
      GameWin();
    }
    if (quest == QUEST.BOSS) {
      GameWin ();
    }
  }
//====================================================================
//                GAME   GAME   GAME   GAME   GAME   
//====================================================================
  public void GameWin(){ 
    // Returns if a result or pause is already up, so the win is processed once; then it credits
    // this run's coins.
    if(_isPause){
      return;
    }
    _isPause =true;     
    GameState.DataPlayer.coin +=currCoin;
    GameState.DataPlayer.UpdateCoin();
    LoadWindows(true);


  }

  public void GameLose(){
    // The same single-shot guard as GameWin, so a win and a loss cannot both run.
    if(_isPause){
      return;
    }
    _isPause =true;

    if(quest==QUEST.DEFEND || quest == QUEST.PROTECT){
      // In DEFEND and PROTECT quests, a loss while the player still has HP hides the respawn
      // offer.
      if (playerController.tank.currHP>0) {
        _GO_ReSpawn.SetActive(false);  
      }      
    }

    GameState.DataPlayer.coin +=currCoin;
    GameState.DataPlayer.UpdateCoin();
    // With the respawn offer, the coins are shown against its cost.
    if (_GO_ReSpawn.activeSelf) {
      // For example, with 120 coins the label reads "120 / 50".
      _lbl_Coin.text = GameState.DataPlayer.coin +" / " + _coinNeed2Save;
    } else {
      _lbl_Coin.text = GameState.DataPlayer.coin.ToString();
    }
    LoadWindows(false);
    
  }

  /// <summary>
  /// Reports leaderboard totals and achievement progress (total divided by 10, so 500 coins report
  /// 50), freezes time and hides the controls. On a win it shows the medal, time, coins and score
  /// and saves progress; on a loss it slides in the lose window.
  /// </summary>
  void LoadWindows(bool isWin){
    GameCenter.Instance.ReportScore(GameState.DataGameCenter.totalCoin, "LEADERBOARD_ID_TOTAL_COIN");
    GameCenter.Instance.ReportScore(GameState.DataGameCenter.totalKill, "LEADERBOARD_ID_TOTAL_KILL");
    GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_TOTAL_COIN", GameState.DataGameCenter.totalCoin/10f);
    GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_TOTAL_KILL", GameState.DataGameCenter.totalKill/10f);

    if (!isWin) {
        playerController.HPPheath.SetDeath();
    }
    Time.timeScale = 0;
    MoveJoystick.SetActive(false);
    NavigationJoystick.SetActive(false);
    if (isWin) {
      BG_Black.SetActive(true);      
      // The boolean SetUpdate overload makes the tween ignore timeScale, which LoadWindows has
      // just set to 0.
      WinWindow.transform.DOMove(WindowMoveTo.position, time2Fly).SetUpdate(true);

      // Key "area-level", the same format GetLevel builds.
      string level = GameState.currArea+"-"+GameState.currLevel;
      string timeString = string.Empty;
      // Pads minutes and seconds to two digits: for example, 65 s becomes "01:05".
      int tempTime = time /60;
      if(tempTime <10){
        timeString += "0";
      }
      timeString += tempTime;
      timeString += ":";
      tempTime = time %60;
      if(tempTime <10){
        timeString += "0";
      }
      timeString += tempTime;
      

      int rank =0;
      // Integer percentage of HP left. For example, currHP 45 of maxHP 60 gives 4500/60 = 75,
      // which with the default thresholds 80 and 60 is rank 2, silver.
      int percent = ((playerController.tank.currHP)*100/playerController.tank.maxHP);

      GameObject medal = WinWindow.transform.FindChild("1.Title/1.Medal").gameObject;
      UITexture _medalTexture = medal.GetComponent<UITexture>();

      // Level_1_6 ranks by currQ instead of HP, with the textures set as written. A currQ of 1 or
      // less leaves rank 0 and the medal texture unchanged.
      if (GameState.currSceen=="Level_1_6") {
        if (currQ > 3) {
          rank =3;
          _medalTexture.mainTexture =  AtlasMgr.Instance.Load ("UI", "bronze");
        }else if (currQ > 2) {
          rank =2;
          _medalTexture.mainTexture = AtlasMgr.Instance.Load ("UI", "silver");
        }else if (currQ > 1) {
          rank =1;
          _medalTexture.mainTexture = AtlasMgr.Instance.Load ("UI", "gold");
        }
      } else {
        if (percent >= RANK_DEFINE[0]) {
          rank =3;
          _medalTexture.mainTexture = AtlasMgr.Instance.Load ("UI", "gold");
        } else if (percent >= RANK_DEFINE[1]) {
          rank =2;
          _medalTexture.mainTexture = AtlasMgr.Instance.Load ("UI", "silver");
        } else {
          rank = 1;
          _medalTexture.mainTexture = AtlasMgr.Instance.Load ("UI", "bronze");
        }
      }

      // Records this level's time string, rank and score.
      DatabaseLevel _dataLevel = new DatabaseLevel ();
      _dataLevel.SetDataLevel (level, timeString, rank, score);

      // Labels are taken in hierarchy order; the ones at indices 1, 3 and 5 receive coins, time
      // and score.
      UILabel[] _info_Label = WinInfo.GetComponentsInChildren<UILabel>();
      _info_Label[1].text = currCoin.ToString();
      _info_Label[3].text = timeString;
      _info_Label[5].text = score.ToString();
      WinSaveLevel();           
    }else{
      BG_Black.SetActive(true);
      LoseWindow.transform.DOMove(WindowMoveTo.position, time2Fly).SetUpdate(true);
    }

    // After a result, the interstitial is skipped for level numbers 0 and 1 in every area.
    if(GameState.DataPlayer.isAds==0){
      if(GameState.currLevel!=0 && GameState.currLevel!=1){
        AdMobHandler.Instance.interstitial.Show();
      }
    }
  }

  /// <summary>
  /// Works out the next level: nine levels (0–8) per area and areas up to 3. For example, area 1
  /// level 8 becomes area 2 level 0, while area 3 level 8 returns without saving. It saves only if
  /// this is beyond the stored progress.
  /// </summary>
  void WinSaveLevel () {
    int _currLevel = GameState.currLevel;
    int _currArea = GameState.currArea;

    if (_currLevel < 8) {
      _currLevel ++;
    } else if (_currArea < 3) {
      _currArea ++;
      _currLevel = 0;
    } else {
      return;
    }

    if (_currArea > GameState.DataPlayer.currArea || 
      (_currLevel > GameState.DataPlayer.currLevel && _currArea == GameState.DataPlayer.currArea)) {
      GameState.DataPlayer.UpdateDataLevel(_currArea, _currLevel);
    }
  }

  /// <summary>
  /// Builds the "area-level" key used to look up this level's data.
  /// </summary>
  string GetLevel () {
    return GameState.currArea + "-" + GameState.currLevel;
  }

  /// <summary>
  /// Resolves the bullet model through this level's tank list: tank type and name give a model ID,
  /// and the model's bullet for that type is copied into a new Bullet. Packs and boosters then
  /// adjust it.
  /// </summary>
  public Bullet GetBullet (string tankType, string name, BULLETTYPE bulletType) {
    int ID = GameState.ListDataLevel.ListLevel[GetLevel()].dataTank.ListTank[tankType].idList[name];
    ModelBullet modelBullet = GameState.ListModel.ListModelTank[ID].Listbullet[bulletType];

    Bullet bullet = new Bullet (modelBullet);

    // While any weapon pack is active, each call sets playerController.imaxBullet to _maxShot
    // (10). A bullet of a packed type gets maxShoot 10; this branch does not check tankType.
    if (_is3RayPack || _isArtilleryPack || _isRocketPack) {
        playerController.imaxBullet = _maxShot;
      if ((_is3RayPack && bullet.type == BULLETTYPE.RAY3)
       || (_isArtilleryPack && bullet.type == BULLETTYPE.ARTILLERY)
       || (_isRocketPack && bullet.type == BULLETTYPE.ROCKET)) {
        
        bullet.maxShoot = _maxShot; 
      }
    }

    // Level 1-6 adds 100 shots to every artillery bullet built for it.
    if(GetLevel().Equals("1-6")) {
      if(bullet.type == BULLETTYPE.ARTILLERY){
        bullet.maxShoot += 100;
      }
    }

    // The damage booster scales only the player's bullets by 1.5 and truncates: a minDMG of 7
    // becomes 10.
    if (_isDMGBooter && tankType.Equals ("Player")) {
      bullet.minDMG = (int)(bullet.minDMG * 1.5f);
      bullet.maxDMG = (int)(bullet.maxDMG * 1.5f);
    }

    return bullet;
  }

  /// <summary>
  /// Builds a Tank from the model ID this level maps to the given type and name. Only "Player"
  /// tanks get the pack and booster bonuses.
  /// </summary>
  public Tank GetTank (string type, string name) {
    int ID = GameState.ListDataLevel.ListLevel[GetLevel()].dataTank.ListTank[type].idList[name];
    ModelTank modelTank = GameState.ListModel.ListModelTank[ID];

    Tank tank = new Tank(modelTank);

    if (type.Equals("Player"))
      {
      if (_isShieldPack) {
        // The shield pack sets the player's damage block to _maxBlockDMG (5).
        playerController.blockDameShield = _maxBlockDMG;
      }
      
      if (_isHealthBooter) {
        // +30% in integer math, then a full heal. For example, maxHP 100 becomes 130, and 55
        // becomes 55 + 16 = 71.
        tank.maxHP += (tank.maxHP*30/100);
        tank.currHP = tank.maxHP;
      }
    }

    return tank;
  }

  public Trap GetTrap (string name) {
    // Traps are all listed under the "Trap" key in this level's data.
    int ID = GameState.ListDataLevel.ListLevel [GetLevel ()].ListTrap ["Trap"].idList [name];
    ModelTrap modelTrap = GameState.ListModel.ListModelTrap [ID];

    return new Trap (modelTrap);
  }
  

  /// <summary>
  /// Each flag set in GameState is copied here and cleared there, so every pack is used by one
  /// level instance.
  /// </summary>
  void GetPack () {
    if (GameState.isDMGBooter) {
      _isDMGBooter = true;
      GameState.isDMGBooter = false;
    }

    if (GameState.isHealthBooter) {
      _isHealthBooter = true;
      GameState.isHealthBooter = false;
    }

    if (GameState.isShieldPack) {
      _isShieldPack =true;
      GameState.isShieldPack = false;
    }

    if (GameState.is3RayPack) {
      _is3RayPack = true;
      GameState.is3RayPack = false;
    }

    if (GameState.isArtilleryPack) {
      _isArtilleryPack = true;
      GameState.isArtilleryPack = false;
    }

    if (GameState.isRocketPack) {
      _isRocketPack = true;
      GameState.isRocketPack = false;
    }
  }

//====================================================================
//               BUTTON   BUTTON   BUTTON   BUTTON
//===================================================================
  public void btn_Shield_Click () {
    // Spawns a shield pickup at the origin and calls its trigger handler directly with the
    // player's collider, so the effect applies without a collision.
    GameObject shield = Instantiate(ShieldPrejab, Vector3.zero, Quaternion.identity);
    shield.GetComponent<ItemController>().OnTriggerEnter(playerController.GetComponent<Collider>());
  }

  public void btn_PlayerTurret_Click () {
    // The turret needs ListItemTank[6] to equal 1, except when running in the macOS editor. It can
    // be placed once per level.
    if (GameState.DataPlayer.ListItemTank [6] != 1 && Application.platform != RuntimePlatform.OSXEditor) {
      return;
    }
    
    if (isPlayerTurretUsed) {
      return;
    }
    GameObject Turret = Instantiate(Resources.Load("Prefabs/Tank/Player/PlayerTurret", typeof(GameObject))) as GameObject;
    Turret.transform.position = playerController.transform.position;

    isPlayerTurretUsed = true;

    btn_PlayerTurret.enabled = false;
    // Sets the default color to the disabled color so the button keeps its gray look.
    btn_PlayerTurret.defaultColor = btn_PlayerTurret.disabledColor;
  }

  public void btn_NormalBullet_Click () {
    ChangeBulletSprite ();
    // currBulletType, not currBullet.type, decides whether the shared button selects the normal or
    // the rebound bullet.
    if (playerController.currBulletType == BULLETTYPE.NORMAL) {
      playerController.currBullet = playerController.normalBullet;
    } else {
      playerController.currBullet = playerController.reboundBullet;
    }

    btn_Glow_NormalBullet.SetActive (true);
  }

  public void btn_3RayBullet_Click () {
    ChangeBulletSprite ();
    playerController.currBullet = playerController.ray3Bullet;

    btn_Glow_3RayBullet.SetActive (true);
  }

  public void btn_ArtilleryBullet_Click () {
    ChangeBulletSprite ();
    playerController.currBullet = playerController.artilleryBullet;

    btn_Glow_ArtilleryBullet.SetActive (true);
  }

  public void btn_RocketBullet_Click () {    
    ChangeBulletSprite ();
    playerController.currBullet = playerController.rocketBullet;

    btn_Glow_RocketBullet.SetActive (true);
  }

  public void btn_BombBullet_Click () {
    ChangeBulletSprite ();
    playerController.currBullet = playerController.bombBullet;

    btn_Glow_BombBullet.SetActive (true);
  }

  public void btn_Pause_Click () {
    // Ignored while a pause or result is already up. Because it sets _isPause, GameWin and
    // GameLose also return while the pause window is open.
    if(_isPause){
      return;
    }
    _isPause =true;

    Time.timeScale = 0;

    if(GameState.DataPlayer.isAds==0){
      AdMobHandler.Instance.bannerView.Show();
    }
    SwitchWindow(WINDOW.PAUSE);
  }

  public void btn_Resume_Click () {
    // Reloads settings that may have changed in options. Time stays at 0 until the slide-out tween
    // completes and ResumeGame runs.
    _isPause = false;
    if(GameState.DataPlayer.isAds==0){
      AdMobHandler.Instance.bannerView.Hide();
    }
    LoadGameSetting();
    PauseWindow.transform.DOMove(WindowMoveFrom.position, time2Fly).SetUpdate(UpdateType.Normal, true).OnComplete(() =>{
        ResumeGame();
        });
  }

  public void btn_Home_Click() {
    // Restores timeScale before leaving, because the value is global and carries over into the
    // next scene; StopAllCoroutines ends the clock loops.
    Time.timeScale = 1;
    StopAllCoroutines();
    // Moves the "tempObject" child of LoadObject under this GameObject before the Home scene
    // replaces the current scenes.
    LoadObject.transform.FindChild("tempObject").parent = gameObject.transform;
    SceneManager.LoadSceneAsync("1.Home", LoadSceneMode.Single);
  }

  public void btn_ShareFB_Click(){
    FacebookHandler.Instance.FacebookShare();
  }
  public void btn_Replay_Click() {
    _isPause = false;
    // Marks the run as a replay so the next countdown skips the tutorials, then reloads the
    // current level scene through SceneDataLoader.
    GameState.isReplay =true;
    string levelName = "Level_" + GameState.currArea + "_" + GameState.currLevel;
    SceneDataLoader.Instance.ReloadLevel (levelName);
    
    API_WebGame.Instance.PUT_LOG("Replay "+ levelName, LOG_TYPE.TRACKING);
  }

  public void Touch2Screen(Vector3 point){
    // Tap-to-shoot is active only when LoadGameControl has picked controller setting 0.
    if (isTouch2Shot) {
          playerController.Shoot2Position(point);
    }    
  }

  public void btn_NextW_Click(){
    // Only the first click unloads and advances the level, so a double tap cannot skip two levels
    // or unload the one being loaded.
    if (!isClickNextW) {
      isClickNextW = true;
    }else{
      return;
    }
    // Unloads the finished level scene, then advances GameState with the same rule as
    // WinSaveLevel. After area 3 level 8 it returns to the Home scene instead.
    oldLevelName = "Level_" + GameState.currArea + "_" + GameState.currLevel;
    SceneManager.UnloadScene (oldLevelName);

    if (GameState.currLevel < 8) {
      GameState.currLevel ++;
    } else if (GameState.currArea < 3) {
      GameState.currArea ++;
      GameState.currLevel = 0;
    } else {
      Application.LoadLevel ("1.Home");
      return;
    }

    newLevelName = "Level_" + GameState.currArea + "_" + GameState.currLevel;
    SceneDataLoader.Instance.StartSceneDataLoader (newLevelName);
  }

  public void btn_TestAddHP_Click () {
    // Restores the player to full HP and refreshes the health bar; it is not wired to a button in
    // this class.
    playerController.tank.currHP = playerController.tank.maxHP;
    playerController.HPPheath.Reload();
  }

  public void btn_SaveMe_Click () {
    // Respawning costs _coinNeed2Save coins (50); with fewer coins the click does nothing and the
    // lose screen stays up.
    if (GameState.DataPlayer.coin >= _coinNeed2Save) {
      _isPause =false;
      GameState.DataPlayer.coin -= _coinNeed2Save;
      GameState.DataPlayer.UpdateCoin ();
      // This run's coins were already credited in GameLose, so resetting them keeps a later result
      // from adding them again.
      currCoin = 0;
      playerController.ReSpawn ();

      LoseWindow.transform.DOMove(WindowMoveFrom.position, time2Fly).SetUpdate(true).OnComplete(() =>{
        BG_Black.SetActive(false);
        });

      if(!isTouch2Shot){
        NavigationJoystick.SetActive(true);  
      }
      MoveJoystick.SetActive(true);
      // Hides the HUD and rearms the countdown: time stays at 0 from LoadWindows until Update,
      // three real seconds later, shows the HUD, sets timeScale to 1 and makes the player
      // immortal.
      GOrootUI.SetActive(false);
      lastTime = Time.realtimeSinceStartup;
      isCheckStart = true;
      StartCoroutine(PlayReadyGo());
    }
  }
}
