using UnityEngine;
using UnityEngine.UI;
using System;

//ダイアログ (Prefab/Dialog) を出し、押されたボタンを返す
public class DialogManager : MonoBehaviour, IRecieverMessage {
	public static DialogManager instance = null;
	private GameObject dialog;
	private Action<bool> callback;
	/// <summary>
	/// labels and buttons are matched by index; index 2 is the CLOSE button.
	/// </summary>
	private string[] labels = { "YES", "NO", "CLOSE" };
	private string[] buttons = { "Bt_Yes", "Bt_No", "Bt_Close" };

	void Awake () {
		// Each Awake overwrites instance, so the latest one is used.
		instance = this;
	}

	public void SetLabel (string yes, string no, string close) {
		labels = new string[] { yes, no, close };
	}

	//YES/NO
	public void ShowSelectDialog (string message, Action<bool> callback) {
		Show(message, callback, true);
	}

	//CLOSEのみ
	public void ShowSubmitDialog (string message, Action<bool> callback) {
		Show(message, callback, false);
	}

	private void Show (string message, Action<bool> callback, bool isSelect) {
		// Any dialog still open is removed first, and its callback is replaced.
		Destroy(dialog);
		this.callback = callback;
		dialog = (GameObject)Instantiate(Resources.Load("Prefab/Dialog"));
		dialog.transform.SetParent(transform);
		dialog.FindDeep("Text_Message").GetComponent<Text>().text = message;
		for (int i = 0; i < buttons.Length; i++) {
			GameObject bt = dialog.FindDeep(buttons[i]);
			bt.FindDeep("Text").GetComponent<Text>().text = labels[i];
			// Select dialogs show Yes and No and hide Close; submit dialogs show only Close.
			bt.SetActive(isSelect != (i == 2));
		}
	}

	//ダイアログのボタンから
	public void OnRecieve (string callFuncName, GameObject sender, string param) {
		Destroy(dialog);
		// Only Bt_No reports false; Yes and Close both report true.
		callback(sender.name != "Bt_No");
	}
}
