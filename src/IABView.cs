using UnityEngine;
using UnityEngine.UI;

public class IABView : MonoBehaviour, IRecieverMessage  {

	public GameObject Buy1;
	public GameObject Buy2;

	public GameObject Buy3;

	//UI取得
	private Text uiText_Title;
	private string[] wallOrders;
	private string wall_order;

	public void OnRecieve(string callFuncName, GameObject sender, string param) {

		if (callFuncName == "Wall") {
			string[] name = sender.name.Split('_');
			if (name.Length < 3) {
				return;
			}
			int number = 0;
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
		
		wall_order = SylaRiaFramework.Server.GetBind("iab_button_name");
		if (wall_order == string.Empty) {
			return;
		}

		wallOrders = wall_order.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
		int index = wallOrders.Length;

		if (index == 1) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [0];
			Buy2.SetActive(false);
			Buy3.SetActive(false);
		}

		if (index == 2) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [0];
			Buy2.SetActive(true);
			Buy2.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [1];
			Buy3.SetActive(false);
		}

		if (index == 3) {
			Buy1.SetActive(true);
			Buy1.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [0];
			Buy2.SetActive(true);
			Buy2.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [1];
			Buy3.SetActive(true);
			Buy3.FindDeep ("Text").GetComponent<Text> ().text = wallOrders [2];
		}

	}
}
