// Stand-ins for the ad networks and offer walls (AdManager, AD_IGAWorks, TapjoyLib, IDManager, CARewardManager,
// AD_NoahManager, AdstirVideoReward, AD_AdMob). No network is reached: no ad is ever ready; each call is logged.
using System;
using System.Collections;
using UnityEngine;

public class AdManager
{
	public static readonly AdManager ins = new AdManager();

	//広告表示中の操作ロック (広告は出ないので常にfalse)
	public static bool IsLockingNoAD() { return false; }

	public void ShowInterstitial(string name) { Debug.Log("[AdManager] ShowInterstitial " + name + ": no ad"); }
	public void DeactiveInterstitial(float seconds = 0f) { Debug.Log("[AdManager] DeactiveInterstitial " + seconds); }
	public void ShowInterChartboostVideo() { Debug.Log("[AdManager] ShowInterChartboostVideo: no ad"); }

	public void PopupBeforeRewardVideo(string network, string kind, Action<bool> callback)
	{
		Debug.Log("[AdManager] PopupBeforeRewardVideo " + network + " " + kind + ": no ad");
		callback(false);
	}
}

public class AD_IGAWorks
{
	public static readonly AD_IGAWorks instance = new AD_IGAWorks();
	public void FirstTimeExperience(string name) { Debug.Log("[AD_IGAWorks] FirstTimeExperience " + name); }
}

public class TapjoyLib
{
	public static readonly TapjoyLib instance = new TapjoyLib();
	public void GetShowOffers() { Debug.Log("[TapjoyLib] GetShowOffers: no offer wall"); }
	public void NotifyPid(string id) { Debug.Log("[TapjoyLib] NotifyPid " + id); }
}

public class IDManager
{
	public static readonly IDManager instance = new IDManager();

	//トラッキングのサーバーはないので完了しない
	public void EndTracking(int kind, int floor, Action callback) { Debug.Log("[IDManager] EndTracking " + kind + " floor " + floor + ": not sent"); }
}

public class CARewardManager
{
	public static readonly CARewardManager instance = new CARewardManager();
	public void OnOpen() { Debug.Log("[CARewardManager] OnOpen: no offer wall"); }
}

public class AD_NoahManager
{
	public static readonly AD_NoahManager instance = new AD_NoahManager();
	public void OpenWall() { Debug.Log("[AD_NoahManager] OpenWall: no offer wall"); }
	public void ShowRewardVideo() { Debug.Log("[AD_NoahManager] ShowRewardVideo: no ad"); }
	public bool IsOpenWallCheck() { return false; }
}

public class AdstirVideoReward
{
	public static readonly AdstirVideoReward instance = new AdstirVideoReward();
	public void Load(int point) { Debug.Log("[AdstirVideoReward] Load " + point + ": no ad"); }
}

public class AD_AdMob
{
	public static readonly AD_AdMob ins = new AD_AdMob();

	public IEnumerator ShowRewardVideo()
	{
		Debug.Log("[AD_AdMob] ShowRewardVideo: no ad");
		yield break;
	}
}
