/*
 * Shows up to three purchase buttons, labelled from the '|' separated server bind
 * "iab_button_name" once in Start. When a button is pressed, OnRecieve takes the number at the end
 * of its name and buys product index number-1 through InAppBillingManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class IABView : MonoBehaviour, IRecieverMessage  {

	public GameObject Buy1;
	public GameObject Buy2;

	public GameObject Buy3;

	//UI取得
	private Text uiText_Title;
	private string[] buttonNames;
	private string iab_button_name;

	public void OnRecieve(string callFuncName, GameObject sender, string param) {

		if (callFuncName == "Wall") {
			string[] name = sender.name.Split('_');
			if (name.Length < 3) {
				return;
			}
			int number = 0;
			// A name like A_B_2 buys index 1. If the third part does not parse, number stays 0 and
			// -1 is passed to OnBuy.
			int.TryParse(name[2], out number);

			InAppBillingManager.instance.OnBuy(number - 1);
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		uiText_Title = transform.FindDeep("Text_Title").GetComponent<Text>();
		uiText_Title.text = SylaRiaFramework.App.GetLang("iab_popup_detail");

		Buy1.SetActive(false);
		Buy2.SetActive(false);
		Buy3.SetActive(false);
		
		iab_button_name = SylaRiaFramework.Server.GetBind("iab_button_name");
		// An empty bind leaves all three buttons hidden.
		if (iab_button_name == string.Empty) {
			return;
		}

		// Empty segments are dropped, so "a||b" counts as two. A count above three matches no
		// branch and leaves every button hidden.
		buttonNames = iab_button_name.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
		int count = buttonNames.Length;

		if (count == 1) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [0];
			Buy2.SetActive(false);
			Buy3.SetActive(false);
		}

		if (count == 2) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [0];
			Buy2.SetActive(true);
			Buy2.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [1];
			Buy3.SetActive(false);
		}

		if (count == 3) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [0];
			Buy2.SetActive(true);
			Buy2.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [1];
			Buy3.SetActive(true);
			Buy3.FindDeep ("Text").GetComponent<Text> ().text = buttonNames [2];
		}

	}
}
