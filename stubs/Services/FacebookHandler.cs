// Stand-in for the Facebook service: there is no Facebook here, so a share is never made and the game's share window says so.
using UnityEngine;

public class FacebookHandler
{
	public static readonly FacebookHandler Instance = new FacebookHandler();

	/// <summary>Shows the share loading window, then the result: the share could not be made.</summary>
	public void FacebookShare()
	{
		Debug.Log("Facebook: share not available");
		TutorialHandle.Instance.ShowShareFBLoading();
		TutorialHandle.Instance.ShowShareFBResult("Share failed: Facebook is not available.");
	}
}
