/*
 * Updates the download screen every frame from ZipDownloader: nine heart images fill in step with
 * the progress value, and a counter shows remaining items over the total.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : MonoBehaviour {

	//UI取得
	private Text Text_Mes;
	private Text Text_Progress;
	private Image[] Img_Heart;

	void Start() {
		//UI取得
		Text_Mes = transform.FindDeep("Text_Mes").GetComponent<Text>();
		Text_Progress = transform.FindDeep("Text_Progress").GetComponent<Text>();

		Text_Progress.text = string.Empty;

		Img_Heart = new Image[9];
		for (int i = 0; i < Img_Heart.Length; i++) {
			Img_Heart[i] = transform.FindDeep("Img_Heart_" + (i + 1)).GetComponent<Image>();
		}
	}

	void Update() {
		//ダウンロード表示更新
		Text_Mes.text = SylaRiaFramework.App.GetLang("download_annotation");
		for (int i = 0; i < Img_Heart.Length; i++) {
			// Heart i is shown while i <= floor(progress * 9). At progress 0 the first heart is
			// already on, and at 0.5 floor(4.5) is 4, so hearts 0 to 4 are shown.
			if (i <= (int)(ZipDownloader.instance.progress * Img_Heart.Length)) {
				Img_Heart[i].enabled = true;
			} else {
				Img_Heart[i].enabled = false;
			}
		}

		// When nothing remains, or the difference goes negative, the counter shows "1/1" instead
		// of 0 over the total.
		if ((ZipDownloader.instance.downloadProgressMax - ZipDownloader.instance.downloadProgress) <= 0) {
			Text_Progress.text = "1/1";
		} else {
			Text_Progress.text = (ZipDownloader.instance.downloadProgressMax - ZipDownloader.instance.downloadProgress) + "/" + ZipDownloader.instance.downloadProgressMax;
		}
	}
}
