/*
 * Shows a detail popup for the character picked by the "selectNum" and "charaEvo" values in
 * SystemManager.instance.bind. OnEnable fills in the image, title, description and one stat line
 * each time the object is enabled. OnRecieve posts a saved picture to Twitter or Facebook. Both
 * methods build the picture name as selectNum_charaEvo, so the shared file under
 * persistentDataPath/chara_popup matches what the popup loads, and both treat the two numbers as
 * 1-based.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// キャラ詳細
/// </summary>
public class CharaPopupView : MonoBehaviour, IRecieverMessage  {

	private GameObject Img_Chara;

	//UI取得
	private Image uiImg_Chara;
	private Text uiText_Title;
	private Text uiText_Detail;
	private Text uiText_Param;

	/// <summary>
	/// The selection is read again on every call rather than cached, so a share always uses the
	/// current pick; selectNum 3 and charaEvo 2 give a path ending in chara_popup/3_2.png.
	/// </summary>
	public void OnRecieve(string callFuncName, GameObject sender, string param) {

		Debug.Log("OnRecieve :" + callFuncName);

		int selectNum = (int)SystemManager.instance.bind["selectNum"];
		int charaEvo = (int)SystemManager.instance.bind["charaEvo"];

		//ツイートする
		if (callFuncName == "OnTwitter") {
			SNSManager.instance.PostToTwitter(SylaRiaFramework.Server.GetBind("share_text_" + SylaRiaFramework.User.languageFile), SylaRiaFramework.Server.GetBind("share_url"), Application.persistentDataPath + "/chara_popup/" + selectNum + "_" + charaEvo + ".png");
		}

		//フェイスブックに投稿する
		if (callFuncName == "OnFacebook") {
			SNSManager.instance.PostToFacebook(SylaRiaFramework.Server.GetBind("share_text_" + SylaRiaFramework.User.languageFile), SylaRiaFramework.Server.GetBind("share_url"), Application.persistentDataPath + "/chara_popup/" + selectNum + "_" + charaEvo + ".png");
		}
	}

	void OnEnable() {
		
		// Each lookup runs only while its reference is still null, so only the first enable
		// searches the hierarchy and later enables reuse the cached objects.
		if (Img_Chara == null) {
			Img_Chara = gameObject.FindDeep("Img_Chara");
		}
		
		//UI取得
		if (uiImg_Chara == null) {
			uiImg_Chara = gameObject.FindDeep("Img_Chara").GetComponent<Image>();
		}
		if (uiText_Title == null) {
			uiText_Title = gameObject.FindDeep("Text_Title").GetComponent<Text>();
		}
		if (uiText_Detail == null) {
			uiText_Detail = gameObject.FindDeep("Text_Detail").GetComponent<Text>();
		}
		if (uiText_Param == null) {
			uiText_Param = gameObject.FindDeep("Text_Param").GetComponent<Text>();
		}

		int selectNum = (int)SystemManager.instance.bind["selectNum"];
		int charaEvo = (int)SystemManager.instance.bind["charaEvo"];

		// The path is set before Load is called because Load works from it; this path carries no
		// file extension, unlike the share path.
		Img_Chara.GetComponent<ImageSetterAfterLoading>().path = "chara_popup/" + selectNum + "_" + charaEvo;
		Img_Chara.GetComponent<ImageSetterAfterLoading>().Load();

		// Column 7 of the character row holds one name per evolution, separated by '|'; charaEvo 2
		// picks the second entry, and a charaEvo larger than the entry count throws.
		string[] chara_name_evo = SylaRiaFramework.App.chara[selectNum - 1][7].Split('|');

		long lv = SylaRiaFramework.App.charaNum[selectNum - 1];
		uiText_Title.text = chara_name_evo[charaEvo - 1] + " lv." + lv;
		
		uiText_Detail.text = SylaRiaFramework.App.Rep(SylaRiaFramework.App.chara[selectNum - 1][8]);

		//キャラ性能を数値化する
		if (selectNum == 1) {
			uiText_Param.text = (SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.touchPower, false) + SylaRiaFramework.App.GetLang("touchpower"));
		} else {
			uiText_Param.text = (SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.charaSpeed[selectNum - 1], false) + SylaRiaFramework.App.GetLang("dps"));
		}
	}
	
}
