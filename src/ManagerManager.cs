using UnityEngine;

//マネージャをまとめる (子にマネージャを持つ)
public class ManagerManager : MonoBehaviour {
	public static ManagerManager instance = null;

	//全マネージャが起動し、サーバーのバインド値を受け取ったか
	public bool isInitedAllManager {
		// Stays false until bind.txt has loaded and every listed manager has set its instance.
		get {
			return ServerManager.instance != null && ServerManager.instance.isServerInited
				&& UserDataManager.instance != null && ZipDownloader.instance != null && SystemManager.instance != null
				&& SoundManager.instance != null && DialogManager.instance != null && ScreenShotCamera.instance != null
				&& IndicatorManager.instance != null && InputManager2.instance != null;
		}
	}

	void Awake () {
		if (instance != null) {
			//子のマネージャが起きて instance を書き換えないように止めてから破棄する
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		// Keeps the child managers alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}
}
