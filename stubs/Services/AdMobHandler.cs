// Stand-in for the AdMob ad service: the banner and interstitial are logged and counted, not shown. The ad-free purchase is never granted here.
using UnityEngine;

public class AdMobHandler
{
	public static readonly AdMobHandler Instance = new AdMobHandler();

	public BannerView bannerView = new BannerView();
	public InterstitialAd interstitial = new InterstitialAd();

	public class BannerView
	{
		public bool isShown;

		public void Show()
		{
			isShown = true;
			Debug.Log("AdMob: banner shown");
		}

		public void Hide()
		{
			isShown = false;
			Debug.Log("AdMob: banner hidden");
		}
	}

	public class InterstitialAd
	{
		public int shownCount;

		public void Show()
		{
			shownCount++;
			Debug.Log("AdMob: interstitial shown");
		}
	}
}
