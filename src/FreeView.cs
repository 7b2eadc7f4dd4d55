/*
 * Builds a popup of up to five offer-wall buttons from the server bind "wall_order", a '|'
 * separated list of provider keys. Update reads the list again every frame, removes "noah" when
 * its wall cannot open, and switches on the first buttons to match the count. OnRecieve takes the
 * slot number from the end of the pressed button's name, picks the entry at that slot and opens
 * the matching provider. For "adstir" a reward video is requested through SNSManager.LimitCall,
 * and on success Update waits one second before loading the video reward with a point value from
 * the bind.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeView : MonoBehaviour, IRecieverMessage  {

	public GameObject Free1;
	public GameObject Free2;

	public GameObject Free3;

	public GameObject Free4;

	public GameObject Free5;

	//UI取得
	private Text uiText_Title;
	private string[] wallOrders;
	/// <summary>
	/// Holds the seconds left before the reward video load; 0 means nothing is pending.
	/// </summary>
	private float rewardVideoDelay;
	private string wall_order;

	public void OnRecieve(string callFuncName, GameObject sender, string param) {

		//動画広告再生した時
		if (callFuncName == "Wall") {
			// The third '_'-separated part of the sender's name is a 1-based slot, so a name like
			// A_B_3 selects wallOrders[2].
			string[] name = sender.name.Split('_');
			if (name.Length < 3) {
				return;
			}
			int number = 0;
			int.TryParse(name[2], out number);
			// Slot numbers larger than the current list length are ignored.
			if (wallOrders.Length < number) {
				return;
			}
			switch (wallOrders[number - 1]) {
				case "ca": {
					AdManager.ins.DeactiveInterstitial();
					CARewardManager.instance.OnOpen();
					break;
				}

				case "tapjoy": {
					AdManager.ins.DeactiveInterstitial();
					TapjoyLib.instance.GetShowOffers();
					break;
				}

				case "noah": {
					AdManager.ins.DeactiveInterstitial();
					AD_NoahManager.instance.OpenWall();
					break;
				}
				
				case "chartboost": {
					AdManager.ins.DeactiveInterstitial ();
					break;
				}

				case "adstir": {
						DialogManager.instance.SetLabel("YES", "NO", "CLOSE");
						// If the localized dialog text is empty, the video is shown straight away
						// without asking.
						if (SylaRiaFramework.App.GetLang("adstir_reward_dialog_text") == string.Empty) {
							ShowRewardVideo();
							break;
						}
					
						// Format puts the "adstir_video_point" bind value into the {0} placeholder
						// of the dialog text.
						DialogManager.instance.ShowSelectDialog(string.Format(SylaRiaFramework.App.GetLang("adstir_reward_dialog_text"), SylaRiaFramework.Server.GetBind("adstir_video_point")), delegate(bool res) {
							if (res) {
								ShowRewardVideo();	
							}
						});
						break;
					}
			}
		}
	}

	private void ShowRewardVideo() {
		StartCoroutine(SNSManager.instance.LimitCall("RewardVideo", delegate(bool res) {
			// A successful call arms a one second delay, and Update counts it down before loading
			// the reward.
			if (res) {
				//フリー広告がスキップじゃなくて読み込まれてるなら、終わった後にこのやり方
				//ここの処理だと終わった後では間に合わない
				rewardVideoDelay = 1f;
			}
		}));
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		uiText_Title = transform.FindDeep("Text_Title").GetComponent<Text>();
		uiText_Title.text = SylaRiaFramework.App.GetLang("free_popup_detail");

		Free1.SetActive(false);
		Free2.SetActive(false);
		Free3.SetActive(false);
		Free4.SetActive(false);
		Free5.SetActive(false);

		rewardVideoDelay = 0;
	}

	void Update() {
		// The countdown fires once, on the frame it drops below zero, and is reset to 0. If
		// "adstir_start_reward_video" does not parse as a number, the point value stays 0.
		if (rewardVideoDelay > 0) {
			rewardVideoDelay -= Time.deltaTime;
			if (rewardVideoDelay < 0) {
				rewardVideoDelay = 0;
				//動画リワード広告
				int point = 0;
				int.TryParse(SylaRiaFramework.Server.GetBind("adstir_start_reward_video"), out point);
				AdstirVideoReward.instance.Load(point);
			}
		}

		wall_order = SylaRiaFramework.Server.GetBind("wall_order");
		if (wall_order == string.Empty) {
			return;
		}

		//表示されているかチェックして表示されていなければ除外する
		if (!AD_NoahManager.instance.IsOpenWallCheck()) {
			wall_order = wall_order.Replace("noah", string.Empty);
		}

		wallOrders = wall_order.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);

		int count = wallOrders.Length;

		// Buttons are only switched on here, and Start is where all five are switched off.
		if (count >= 1) {
			Free1.SetActive(true);
		}
		if (count >= 2) {
			Free2.SetActive(true);
		}
		if (count >= 3) {
			Free3.SetActive(true);
		}
		if (count >= 4) {
			Free4.SetActive(true);
		}
		if (count >= 5) {
			Free5.SetActive(true);
		}
	}
}
