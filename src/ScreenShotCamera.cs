using UnityEngine;
using System;
using System.Collections;
using System.IO;

//画面をpersistentDataPath/Img/src.pngに撮る
public class ScreenShotCamera : MonoBehaviour {
	public static ScreenShotCamera instance = null;

	void Awake () {
		instance = this;
	}

	public void ScreenShot (Action<bool> callback) {
		StartCoroutine(Capture(callback));
	}

	private IEnumerator Capture (Action<bool> callback) {
		string path = Application.persistentDataPath + "/Img/src.png";
		Application.CaptureScreenshot(path);
		// Waits one frame at a time until the file exists. The callback only ever receives true.
		while (!File.Exists(path)) {
			yield return null;
		}
		callback(true);
	}
}
