/*
 * Spawns a slide-in message banner. showSlider loads the SliderPush prefab and parents it under
 * Anchor at the start point. It then sets the message and draw depth on the banner and passes both
 * end points to its SliderController, which runs the slide-in, pause and slide-out by itself.
 */
using UnityEngine;
using DG.Tweening;

public class IOSPushHelper : MonoBehaviour {
	public Transform startPoint;
	public Transform endPoint;
	public GameObject Anchor;
	int depthTemp = 1;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnApplicationPause(bool pauseStatus) {	
	}
	
	void setLocalPush(string type, string time, string message) {
	}
	
	void CancelAllDurationPush() {
	}
	
	void CheckPushServer() {
	}
	
	void CheckPushLocal() {
	}
	
	void LoadLocalPushFixtime() {
	}
	
	void ResetAppBadgeIcon() {
	}
	
	void showSlider(int depth, string message){
		GameObject goSlider = Instantiate(Resources.Load("Prefabs/SliderPush")) as GameObject;
		goSlider.transform.parent = Anchor.transform;
		// The local position of startPoint is reused under Anchor, so the banner starts in the
		// right place only if both share the same parent space.
		goSlider.transform.localPosition = startPoint.localPosition;
		goSlider.transform.localScale = Vector3.one;
		goSlider.transform.localRotation = Quaternion.identity;
		// Index 1 needs at least two UITextures in child order, and only that second one gets the
		// new depth.
		goSlider.GetComponentsInChildren<UITexture>()[1].depth = depth;
		goSlider.GetComponentInChildren<UILabel>().text = message;
		goSlider.GetComponentInChildren<UILabel>().depth = depth;
		goSlider.GetComponent<SliderController>().StartPoint = startPoint;
		goSlider.GetComponent<SliderController>().EndPoint = endPoint;
	}
}
