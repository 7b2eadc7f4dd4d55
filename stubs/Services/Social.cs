// Stand-ins for social posting (SNSManager) and analytics (AppAnalyticsManager): a post or a count is only logged.
using System;
using System.Collections;
using UnityEngine;

public class SNSManager
{
	public static readonly SNSManager instance = new SNSManager();

	public void PostToTwitter(string text, string url, string imagePath) { Debug.Log("[SNSManager] PostToTwitter " + text + " " + url + " " + imagePath); }
	public void PostToFacebook(string text, string url, string imagePath) { Debug.Log("[SNSManager] PostToFacebook " + text + " " + url + " " + imagePath); }

	//回数制限の確認 (サーバーがないので使えない)
	public IEnumerator LimitCall(string name, Action<bool> callback)
	{
		Debug.Log("[SNSManager] LimitCall " + name + ": not available");
		callback(false);
		yield break;
	}
}

public class AppAnalyticsManager
{
	public static readonly AppAnalyticsManager instance = new AppAnalyticsManager();
	public void Count(string name, string kind, int value) { Debug.Log("[AppAnalyticsManager] Count " + name + " " + kind + " " + value); }
}
