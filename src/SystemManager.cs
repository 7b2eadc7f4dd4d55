using UnityEngine;
using System.Collections.Generic;

public class SystemManager : MonoBehaviour {
	public static SystemManager instance = null;

	//画面間で受け渡す値
	public Dictionary<string, object> bind = new Dictionary<string, object>();

	/// <summary>
	/// The most recent Awake wins; instance stays null until one runs.
	/// </summary>
	void Awake () {
		instance = this;
	}
}
