using UnityEngine;
using UnityEngine.EventSystems;

//タッチされたら (InputManager2のOnTouch) 名前で指定したオブジェクトにメッセージを送る
public class UtilTouchMessage : MonoBehaviour {
	public string target;
	public string callFuncName;
	public string param = "";

	void OnTouch () {
		// Find only returns active objects, so an inactive or missing target gives null.
		GameObject obj = GameObject.Find(target);
		// Execute returns false when no IRecieverMessage handler is on obj. The fallback then
		// sends the sender's name.
		if (!ExecuteEvents.Execute<IRecieverMessage>(obj, null, (recieveTarget, y) => recieveTarget.OnRecieve(callFuncName, gameObject, param))) {
			//受け手がなければメソッドを直接呼ぶ (FreePopup)
			obj.SendMessage(callFuncName, gameObject.name);
		}
	}
}
