using UnityEngine;
using UnityEngine.EventSystems;

//ExecuteEventsで送るメッセージの受け手
public interface IRecieverMessage : IEventSystemHandler {
	/// <summary>
	/// callFuncName picks the action; param defaults to empty when the sender passes none.
	/// </summary>
	void OnRecieve(string callFuncName, GameObject sender, string param = "");
}
