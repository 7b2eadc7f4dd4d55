/*
 * Review popup view. Start fills the text with the localized detail string, and an OnReview
 * message received through IRecieverMessage starts the review manager's delayed review coroutine.
 */
using SylaRiaFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReviewView : MonoBehaviour , IRecieverMessage {
	public Text uiText = null;
	public void OnRecieve(string callFuncName, GameObject sender, string param) {
		Debug.Log ("OnRecieve :" + callFuncName);
		if (callFuncName == "OnReview") {
			StartCoroutine(ReviewManager.instance.LateReview());

		}
	}

	public void Start(){

		//説明文の表記部分
		uiText.text = App.GetLang("review_popup_detail");
	}
}
