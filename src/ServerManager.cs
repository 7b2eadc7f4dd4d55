using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SylaRiaFramework;

public class ServerManager : MonoBehaviour {
	public static ServerManager instance = null;
	public bool isServerInited = false;

	void Awake () {
		instance = this;
	}

	//サーバーからバインド値 (key,value...) を受け取る
	IEnumerator Start () {
		using (WWW www = new WWW(Server.APP_ROOT + "/bind.txt")) {
			yield return www;
			// On failure isServerInited stays false, so isInitedAllManager and StartController's
			// wait never finish.
			if (www.error != null) {
				Debug.LogError("bind読み込み失敗:" + www.error);
				yield break;
			}
			Dictionary<string, string[]> bind = new Dictionary<string, string[]>();
			foreach (string line in www.text.Replace("\r", string.Empty).Split('\n')) {
				string[] sp = line.Split(',');
				// Blank lines are skipped and a later duplicate key overwrites the earlier one.
				// "boss_timer,30" becomes bind["boss_timer"] = {"30"}.
				if (sp[0] != string.Empty) {
					bind[sp[0]] = sp.Skip(1).ToArray();
				}
			}
			Server.bind = bind;
		}
		isServerInited = true;
	}

	//チップを増減する。足りなければfalse
	public void ChipAPI (string api, int chip, Action<bool> callback) {
		Debug.Log("ChipAPI " + api + ":" + chip + " (" + User.chip + ")");
		// A negative chip spends. With 5 held, -8 returns false and leaves the balance unchanged.
		// api is only logged.
		if (User.chip + chip < 0) {
			callback(false);
			return;
		}
		User.chip += chip;
		User.Save(false);
		callback(true);
	}
}
