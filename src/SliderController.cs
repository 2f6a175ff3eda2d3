/*
 * Slides a banner to EndPoint over one second, holds it there for two real-time seconds, then
 * slides it back to StartPoint and destroys it. The steps run as a chain from Start through
 * NextMove, Update, MoveUp and DestroyGO.
 */
using UnityEngine;
using DG.Tweening;

public class SliderController : MonoBehaviour {
	public Transform StartPoint;
	public Transform EndPoint;
	public UITexture BackGround;
	public UITexture Icon;
	bool isCheckPush;
	float holdTime;
	float lastTime;
	
	void Awake()
	{
		BackGround.mainTexture = AtlasMgr.Instance.Load("UI", "black_transparent");
	}
	
	// Use this for initialization
	void Start () {
		DOTween.Init();
		isCheckPush = false;
		holdTime = 0f;
		this.gameObject.transform.DOMove(EndPoint.position, 1f).SetEase(Ease.Linear).OnComplete(NextMove).SetUpdate(UpdateType.Normal, true);
	}
	
	// Update is called once per frame
	void Update () {
		if (isCheckPush) {
		if (holdTime >= 2f) {
			isCheckPush = false;
			holdTime = 0f;
			this.MoveUp();
		}
		else
		{
			// Real-time deltas keep the hold counting when timeScale is zero, matching the tweens,
			// which also ignore timeScale.
			float delta = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			holdTime += delta;
		}
		}
	}
	
	void NextMove()
	{
		holdTime = 0f;
		lastTime = Time.realtimeSinceStartup;
		isCheckPush = true;
	}
	
	void MoveUp()
	{
		this.gameObject.transform.DOMove(StartPoint.position, 1f).SetEase(Ease.Linear).OnComplete(DestroyGO).SetUpdate(UpdateType.Normal, true);
	}
	
	void DestroyGO()
	{
		Destroy(this.gameObject);
	}
}
