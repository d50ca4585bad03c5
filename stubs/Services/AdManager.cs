// Stand-in for the ads plug-in: no ads here. CanShowAds is false unless a test sets canShowAds;
// ShowAds only counts the call.
using UnityEngine;

public class AdManager
{
	static AdManager _instance;
	public static AdManager Instance { get { return _instance ?? (_instance = new AdManager()); } set { _instance = value; } }

	public bool canShowAds;
	public int showAdsCount;

	public bool CanShowAds()
	{
		return canShowAds;
	}

	public void ShowAds()
	{
		showAdsCount++;
		Debug.Log("ad not shown (no ads here)");
	}
}
