/*
 * Runs the in-game tutorial overlay and a share-result popup. A show call fades in a background,
 * clears the message and slides the avatar in with DOTween. When the slide ends, onShowTutorial
 * loads localized text for the chosen TUTORIAL value, starts the typewriter in Update and pauses
 * the game through Time.timeScale. The game stays paused until a hide call slides the avatar back
 * and onHideTutorial restores the time scale. The variants taking a background use a
 * caller-supplied object and are not closed by btn_CloseTutorial_Click.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialHandle : MonoBehaviour
{
	public static TutorialHandle Instance;

	public GameObject TutorialWindow;
	public GameObject BG;

	public GameObject Avata;
	public Transform AvataMoveFrom;
	public Transform AvataMoveTo;

	public GameObject MessageWindowDynamic;
	public UILabel MessageWindowDynamicTitle;
	public UILabel MessageWindowDynamicLabel;
	public Transform MessageMoveFrom;
	public Transform MessageMoveTo;
	private bool isShowMessageWindow = false;

	public GameObject QuestionWindow;
	public UILabel QuestionTitle;
	public UILabel QuestionLabel;
	public Transform QuestionMoveFrom;
	public Transform QuestionMoveTo;
	private bool isShowQuestion = false;

	public GameObject QuestionBG;
	public GameObject MessageWindow;
	public UILabel MessageLabel;
	private bool isShowMessage = false;
	/// <summary>
	/// Characters still to be typed; countChar indexes the next one, and MessageLabel grows by one
	/// character per step.
	/// </summary>
	private char[] DataMessage = new char[30];
	private int countChar;
	private float timeStart;
	private float timeNow;
	/// <summary>
	/// Real seconds between typed characters. Update adds at most one per frame, so at 60 fps a
	/// character appears every second frame, about 30 per second rather than 50.
	/// </summary>
	private float timeDelta = 0.02f;
	private bool isTest = false;
	private bool isShowWithBG = false;
	
	private float moveTime = 0.5f;
	
	public ItemController itemControl;
	public TankController tankControl;
	
	private const string tut_QuestKill = "Your mission: Kill all enemies";
	private const string tut_QuestDefend_Kill = "Khong duoc de con nao chay qua";
	private const string tut_QuestDefend_Protect = "Your Mission: Protect KuzZai from enemies";
	private const string tut_QuestKey = "Your Mission: Collect all the key";
	private const string tut_TrapPit = "Thorn trap will break your HP if you get hit by thorn. Avoid it to keep your life.";
	private const string tut_TrapFire = "Fire trap will burn your HP while you stay in. Run out as fast as you can!";
	
	public enum TUTORIAL{
		CHOOSE_LEVEL,
		CHOOSE_AREA,
		
		LEVEL_0_0,
		LEVEL_0_4,
		LEVEL_1_7,
		LEVEL_3_0,
		
		BOSS_1,
		BOSS_2,
		BOSS_3,
		BOSS_4,
		
		BULLET_RAY3,
		BULLET_ARTILLERY,
		BULLET_ROCKET,
		
		ITEM_SHIELD,
		ITEM_HEART,
		ITEM_NITROL,
		
		QUEST_KEY,
		QUEST_KILL,
		QUEST_DEFEND_KILL,
		QUEST_DEFEND_PROTECT,
		
		NONE,
	}
	
	void Awake()
	{
		// Only the first instance survives scene loads and loads the background texture; later
		// copies destroy themselves.
		if ( Instance == null )
		{
			Instance = this;
			DontDestroyOnLoad( this.gameObject );
			BG.GetComponent<UITexture>().mainTexture = AtlasMgr.Instance.Load( "UI", "black_transparent" );
		}
		else
			Destroy( this.gameObject );
	}

	// Use this for initialization
	void Start ()
	{
		DOTween.Init();
		timeStart = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		if (isShowMessage)
		{
			// Real time is used because onShowTutorial sets timeScale to 0, which would stall
			// scaled time.
			timeNow = Time.realtimeSinceStartup;
			if (timeNow > timeStart + timeDelta)
			{
				timeStart = timeNow;
				if (countChar < DataMessage.Length)
				{
					MessageLabel.text += DataMessage[countChar];
					++countChar;
				}
				else
				{
					isShowMessage = false;
				}
			}
		}
	}
	
	public void ShowTutorial(TUTORIAL tut)
	{
		isShowWithBG = false;
		isShowMessage = false;
		
		TutorialWindow.SetActive(true);
		// The BG's parent is enabled as well; HideTutorial disables both again.
		BG.transform.parent.gameObject.SetActive(true);
		BG.SetActive(true);
		BG.GetComponent<TweenAlpha>().from = 0f;
		BG.GetComponent<TweenAlpha>().to = 1f;
		BG.GetComponent<TweenAlpha>().Play();
		
		MessageWindow.SetActive(true);
		MessageLabel.text = string.Empty;
		
		// The tween ignores timeScale, so it still moves while the game is paused; the text only
		// starts once the avatar has arrived.
		Avata.transform.DOMove(AvataMoveTo.position, moveTime).OnComplete(()=>onShowTutorial(tut)).SetUpdate(UpdateType.Normal, true);
	}
	
	public void ShowTutorialWithBG(TUTORIAL tut, GameObject bg)
	{
		isShowWithBG = true;
		isShowMessage = false;
		
		TutorialWindow.SetActive(true);
		bg.SetActive(true);
		bg.GetComponent<TweenAlpha>().from = 0f;
		bg.GetComponent<TweenAlpha>().to = 1f;
		bg.GetComponent<TweenAlpha>().Play();
		
		MessageWindow.SetActive(true);
		MessageLabel.text = string.Empty;
		
		Avata.transform.DOMove(AvataMoveTo.position, moveTime).OnComplete(()=>onShowTutorial(tut)).SetUpdate(UpdateType.Normal, true);
	}
	
	void onShowTutorial(TUTORIAL tut)
	{
		// Stops any typing in progress and resets the buffer, label and index, so a new tutorial
		// starts from its first character.
		isShowMessage = false;
		// Tutorial values with no case below (QUEST_*, NONE) leave DataMessage empty, so no text is
		// typed.
		DataMessage = new char[0];
		MessageLabel.text = string.Empty;
		countChar = 0;
		
		switch(tut)
		{
		case TUTORIAL.CHOOSE_AREA:
			DataMessage = LanguageController.getText("_TUT_CHOOSEAREA_").ToCharArray();
			break;
			
		case TUTORIAL.CHOOSE_LEVEL:
			DataMessage = LanguageController.getText("_TUT_CHOOSELEVEL_").ToCharArray();
			break;
			
		case TUTORIAL.BULLET_RAY3:
			DataMessage = LanguageController.getText("_TUT_BULLET_RAY3_").ToCharArray();
			break;
			
		case TUTORIAL.BULLET_ARTILLERY:
			DataMessage = LanguageController.getText("_TUT_BULLET_ARTILLERY_").ToCharArray();
			break;
			
		case TUTORIAL.BULLET_ROCKET:
			DataMessage = LanguageController.getText("_TUT_BULLET_ROCKET_").ToCharArray();
			break;
			
		case TUTORIAL.ITEM_HEART:
			DataMessage = LanguageController.getText("_TUT_ITEM_HEART_").ToCharArray();
			break;
			
		case TUTORIAL.ITEM_NITROL:
			DataMessage = LanguageController.getText("_TUT_ITEM_NITROL_").ToCharArray();
			break;
			
		case TUTORIAL.ITEM_SHIELD:
			DataMessage = LanguageController.getText("_TUT_ITEM_SHIELD_").ToCharArray();
			break;
			
		case TUTORIAL.LEVEL_0_0:
			DataMessage = LanguageController.getText("_TUT_LEVEL_0_0_").ToCharArray();
			break;

		case TUTORIAL.LEVEL_0_4:
			DataMessage = LanguageController.getText("_TUT_LEVEL_0_4_").ToCharArray();
			break;

		case TUTORIAL.LEVEL_1_7:
			DataMessage = LanguageController.getText("_TUT_LEVEL_0_4_").ToCharArray();
			break;
		
		case TUTORIAL.LEVEL_3_0:
			DataMessage = LanguageController.getText("_TUT_LEVEL_3_0_").ToCharArray();
			break;

		case TUTORIAL.BOSS_1:
			DataMessage = LanguageController.getText("_TUT_BOSS1_").ToCharArray();
			break;

		case TUTORIAL.BOSS_2:
			DataMessage = LanguageController.getText("_TUT_BOSS2_").ToCharArray();
			break;

		case TUTORIAL.BOSS_3:
			DataMessage = LanguageController.getText("_TUT_BOSS3_").ToCharArray();
			break;

		case TUTORIAL.BOSS_4:
			DataMessage = LanguageController.getText("_TUT_BOSS4_").ToCharArray();
			break;	
		}
		isShowMessage = true;

		// Pauses gameplay until onHideTutorial sets the scale back to 1.
		Time.timeScale = 0f;
	}
	
	public void HideTutorial()
	{
		BG.transform.parent.gameObject.SetActive(false);
		BG.SetActive(false);
		MessageWindow.SetActive(false);
		
		// The window and the restored time scale wait for the avatar to slide back out.
		Avata.transform.DOMove(AvataMoveFrom.position, moveTime).OnComplete(()=>onHideTutorial()).SetUpdate(UpdateType.Normal, true);
	}
	
	public void HideTutorialWithBG(GameObject bg)
	{
		bg.SetActive(false);
		MessageWindow.SetActive(false);
		
		Avata.transform.DOMove(AvataMoveFrom.position, moveTime).OnComplete(()=>onHideTutorial()).SetUpdate(UpdateType.Normal, true);
	}
	
	void onHideTutorial()
	{
		TutorialWindow.SetActive(false);
		Time.timeScale = 1f;
	}
	
	public void btn_CloseTutorial_Click()
	{
		// A tutorial opened with its own background is not closed by this button.
		if (!isShowWithBG)
		{
			HideTutorial();
		}
	}
	
	public GameObject ShareFBLoading;
	public GameObject ShareFBLoading_Window;
	public UILabel lbl_Result;
	
	public void ShowShareFBLoading()
	{
		// Shows the loading overlay with the result window hidden until ShowShareFBResult is
		// called.
		ShareFBLoading.SetActive(true);
		ShareFBLoading_Window.SetActive(false);
	}

	public void ShowShareFBResult(string result)
	{
		ShareFBLoading_Window.SetActive(true);
		lbl_Result.text = result;
	}

	public void btn_CloseShareFBLoading()
	{
		// Only the overlay is switched off; the result window keeps its state until the next
		// ShowShareFBLoading hides it.
		ShareFBLoading.SetActive(false);
	}
}
