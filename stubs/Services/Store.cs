// Stand-ins for the store: in-app billing (InAppBillingManager, never paid) and the review page (ReviewManager).
// No store is reached; each call is logged.
using System.Collections;
using UnityEngine;

public class InAppBillingManager
{
	public static readonly InAppBillingManager instance = new InAppBillingManager();

	//購入は常に未払い
	public void OnBuy(int index) { Debug.Log("[InAppBillingManager] OnBuy " + index + ": not paid"); }
}

public class ReviewManager
{
	public static readonly ReviewManager instance = new ReviewManager();

	public void CheckPoint_Start() { Debug.Log("[ReviewManager] CheckPoint_Start"); }
	public void CheckPoint_Stage(long floor) { Debug.Log("[ReviewManager] CheckPoint_Stage " + floor); }

	//ストアのレビューページを開く代わり
	public IEnumerator LateReview()
	{
		Debug.Log("[ReviewManager] LateReview: no store page");
		yield break;
	}
}
