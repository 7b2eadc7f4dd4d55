/*
 * Shows a popup of Free buttons, one for each entry in the server-bound wall_order list, and opens
 * the matching ad wall or reward video when a button is pressed. Update rereads wall_order every
 * frame, drops the noah entries when that wall cannot open, and activates as many pooled buttons
 * as there are entries. Action_PushFreeButton maps the pressed index back to that list. Reward
 * videos go through a confirmation step: the chosen case stores a launch action,
 * DidVerifyRewardVideo starts a one-second countdown, and Update runs the action when the
 * countdown ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SylaRiaFramework;

public class FreePopup : MonoBehaviour 
{
    /// <summary>
    /// Holds the entries parsed from wall_order in Update; the index of the pressed button is an
    /// index into this array.
    /// </summary>
    public string[] wallOrders;
    private string wall_order;

    /// <summary>
    /// Holds the seconds left before delayRewardVideoCallback runs; 0 means no countdown is
    /// pending.
    /// </summary>
    private float rewardVideoDelay;
    /// <summary>
    /// Holds the launch action of the most recently pressed video button; a later press replaces
    /// it.
    /// </summary>
    private Action delayRewardVideoCallback;

    private GameObject[] FreeButtons;
	
    public void Action_Close () 
	{
		Destroy(App.nowPopupObj);
    }

    public void Action_PushFreeButton(string param)
    {
        int buttonID = ButtonUtility.GetID(param);

        // A press whose index is past the current list is ignored, for example button 3 when only
        // two entries remain.
        if (wallOrders.Length <= buttonID) return;
        Debug.Log("[FreePopup] Action_PushFreeButton ID=" + buttonID);

        AdManager.ins.DeactiveInterstitial(1f);

        switch (wallOrders[buttonID])
        {
            case "ca":
                CARewardManager.instance.OnOpen();
                break;
            case "tapjoy":
                TapjoyLib.instance.GetShowOffers();
                break;
            case "noah":
                AD_NoahManager.instance.OpenWall();

                break;
            case "chartboost":
                AdManager.ins.ShowInterChartboostVideo();
                break;
            case "adstir":
                // The video does not start here; this action runs only if DidVerifyRewardVideo
                // reports the video as showable and the countdown in Update then ends.
                delayRewardVideoCallback = () =>
                {
                    int num = 0;
                    int.TryParse(Server.GetBind("adstir_start_reward_video", 0), out num);

                    AdstirVideoReward.instance.Load(num);
                    if (AppAnalyticsManager.instance != null)
                    {
                        AppAnalyticsManager.instance.Count("adstir_video", "ad", 0);
                    }
                };
                AdManager.ins.PopupBeforeRewardVideo(
                    "adstir", "rewardvideo", DidVerifyRewardVideo);
                break;
            case "noah_video":
                delayRewardVideoCallback = () =>
                {
                    AD_NoahManager.instance.ShowRewardVideo();
                    if (AppAnalyticsManager.instance != null)
                    {
                        AppAnalyticsManager.instance.Count("noah_video", "ad", 0);
                    }
                };
                AdManager.ins.PopupBeforeRewardVideo(
                    "noah", "rewardvideo", DidVerifyRewardVideo);
                break;
            case "admob_video":
                delayRewardVideoCallback = () =>
                {
                    StartCoroutine(AD_AdMob.ins.ShowRewardVideo());
                    if (AppAnalyticsManager.instance != null)
                    {
                        AppAnalyticsManager.instance.Count("admob_video", "ad", 0);
                    }
                };
                AdManager.ins.PopupBeforeRewardVideo(
                    "admob", "rewardvideo", DidVerifyRewardVideo);
                break;
        }
    }
    private void DidVerifyRewardVideo(bool showable)
    {
        if (showable)
        {
            // At 60 frames per second, with a frame time of about 0.0167 s, the stored action runs
            // roughly 60 frames later.
            rewardVideoDelay = 1f;
        }
        else
        {
            DialogManager.instance.SetLabel("YES", "NO", "CLOSE");
            DialogManager.instance.ShowSubmitDialog(Server.GetBind("limitRewardVideo_limit_mes_" + User.languageFile, 0).Replace("%newline%",System.Environment.NewLine), (res) =>{});
        }
    }


	void Start () 
	{
        Text detail = ComponentExtensions.FindDeep(this.transform, "Text", false).GetComponent<Text>();

        detail.text = App.GetLang("free_popup_detail");

        GameObject row = ComponentExtensions.FindDeep(this.transform, "Row", false);
        FreeButtons = row.GetComponent<UtilPrefabPool>().pools;
        for (int i=0; i<FreeButtons.Length; i++)
        {
            Text label = FreeButtons[i].FindDeep("Text", false).GetComponent<Text>();
            label.text = "Free\n" + (i + 1);
            // Every button starts hidden, and Update shows only as many as there are wall_order
            // entries.
            FreeButtons[i].SetActive(false);
        }

        rewardVideoDelay = 0f;

    }
	
	void Update () 
	{
        if (0 < rewardVideoDelay)
        {
            rewardVideoDelay -= Time.deltaTime;
            // The action runs once, when the remaining time first drops below zero, and the delay
            // is reset so the action does not repeat.
            if (rewardVideoDelay < 0f)
            {
                rewardVideoDelay = 0f;
                if (delayRewardVideoCallback != null)
                {
                    delayRewardVideoCallback.Invoke();
                }
            }
        }

        wall_order = Server.GetBind("wall_order", 0);
        if (wall_order == string.Empty)  Action_Close();

        if (!AD_NoahManager.instance.IsOpenWallCheck())
        {
            // "noah_video" is removed before "noah", because removing "noah" first would leave
            // "_video" behind; "ca|noah_video|noah" becomes "ca||", which splits to {"ca"}.
            wall_order = wall_order.Replace("noah_video", string.Empty).Replace("noah", string.Empty);
        }

        wallOrders = wall_order.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        if (wallOrders.Length == 0)  Action_Close();
        for (int i=0;i<wallOrders.Length;i++)
        {
            if (FreeButtons.Length <= i) break;
            FreeButtons[i].SetActive(true);
        }
    }
}
