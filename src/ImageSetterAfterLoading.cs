using UnityEngine;
using UnityEngine.UI;

//ダウンロードした画像をImageに設定する
public class ImageSetterAfterLoading : MonoBehaviour {
	public string path;

	public void Load () {
		// path is stored without extension; ".png" is appended here.
		GetComponent<Image>().sprite = SylaRiaFramework.Util.GetSprite(path + ".png");
	}
}
