/*
 * Drives a four-button boost purchase popup. Start binds buttons Bt_Free_1 to Bt_Free_4 and fills
 * their labels from the language table. Update enables each button only while User.chip covers its
 * cost. OnRecieve handles the OnBoostBuy message by charging through the server and then applying
 * the boost. The cost, duration and speed for boost n all come from language keys ending in n, so
 * the number in a button's object name must match those keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SylaRiaFramework;

public class BoostView : MonoBehaviour, IRecieverMessage
{
		Button[] uiBt_Boost;
		Text uiText_Title;
		Text uiText_Detail;

		void Start ()
		{
				uiBt_Boost = new Button[4];

				// The loop index runs from 1 to 4 to match the 1-based object names and language
				// keys, while the array slot is i-1.
				for (int i = 1; i < 5; i++) {
						GameObject bt = transform.FindDeep ("Bt_Free_" + i, false);
						uiBt_Boost [i-1] = bt.GetComponent <Button> ();
						Text buyText = bt.FindDeep ("Text_In", false).GetComponent<Text> ();
						Text coinText = bt.FindDeep ("Text_Out", false).GetComponent<Text> ();

						buyText.text = App.GetLang ("boost_popup_coin_get_mes_" + i);
						coinText.text = App.GetLang ("boost_popup_out_buy_mes_" + i);
				}


				uiText_Title = transform.FindDeep ("Text_Title", false).GetComponent<Text> ();
				uiText_Title.text = App.GetLang ("boost_popup_title");

				uiText_Detail = transform.FindDeep ("Text_Detail", false).GetComponent<Text> ();
				uiText_Detail.text = App.GetLang ("boost_popup_detail");
		}

		void Update ()
		{
				for (int i = 1; i < 5; i++) {
						int cost = 0;
						// A missing or non-numeric cost leaves cost at 0, which keeps that button
						// enabled.
						int.TryParse(App.GetLang ("boost_popup_cost_" + i), out cost);
						if (User.chip >= cost) {
								uiBt_Boost [i-1].interactable = true;
						} else {
								uiBt_Boost [i-1].interactable = false;
						}
				}
				
				uiText_Detail.text = App.GetLang ("boost_popup_detail");
		}

		public void OnRecieve (string callFuncName, GameObject sender, string param)
		{
				Debug.Log ("OnRecieve :" + callFuncName);
				if (callFuncName == "OnBoostBuy") {
						// The name is split on underscores and the third part is the boost number;
						// for example, "Bt_Free_3" gives {"Bt","Free","3"} and buyID 3.
						string[] sp = sender.name.Split ("_" [0]);
						int buyID = 0;
						int.TryParse (sp [2], out buyID);

						int cost = 0;
						int.TryParse (App.GetLang ("boost_popup_cost_" + (buyID)), out cost);
						// The boost fields and the OnBackView message are set only when the chip
						// check and the server charge both succeed; a false result changes
						// nothing.
						CostCheckOnBoostPopup (cost, buyID, (bool res) => {
								if (res) {
										//購入成功した際の効果音を追加
										SoundManager.instance.Play ("se/ok.wav", false, false);	

										App.isUpdatedCharaSpeed = false;
										float.TryParse (App.GetLang ("boost_popup_sec_" + buyID), out App.boostTimer);
										double.TryParse(App.GetLang("boost_popup_dps_" + buyID), out App.prodBoostSpeed);
										ExecuteEvents.Execute<IRecieverMessage> (GameObject.Find ("Canvas"), null, delegate(IRecieverMessage recieveTarget, BaseEventData y) {
												recieveTarget.OnRecieve ("OnBackView", gameObject, "");
										});
								}
						});
				}
		}

		void CostCheckOnBoostPopup (int cost, int bt_buyID, System.Action<bool> callback)
		{
				//購入できるか確認
				if (User.chip >= cost) {
						ServerManager.instance.ChipAPI ("buy", -cost, (bool res) => {
								if (res) {
										callback (true);
								} else {
										callback (false);
								}
						});
				} else {
						Debug.Log ("購入できませんでした."+User.chip+"/"+cost);
						callback (false);
				}
		}



}
