/*
 * Routes string-named UI messages from buttons and other components to view switching, stage
 * changes, tutorial overlays and tap damage. OnRecieve is the single entry point; it delegates to
 * OnOpenView, OnBackView and TouchProdProcess, and sends messages back to this object or to
 * MainView through ExecuteEvents. Start must run first: it builds the View map of direct children
 * and caches the effect parents that the tap handler uses. OnOpenView records which views were
 * active in oldView, and OnBackView restores that record once every pending tutorial step has been
 * handled. Tutorial progress and interstitial timing live in PlayerPrefs keys and two static
 * counters.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SylaRiaFramework;

/// <summary>
/// The GameObject this sits on must have every switchable view as a direct child with a unique
/// name, because Start keys View by child name.
/// </summary>
public class MainController : MonoBehaviour, IRecieverMessage
{
    /// <summary>
    /// The next three fields are found once in Start by a deep search of this hierarchy;
    /// TouchProdProcess uses them, so taps must not reach it before Start has run.
    /// </summary>
    private GameObject Img_Enemy;
    private GameObject Effect_Tishibuki;
    private GameObject Effect_Tap;
    /// <summary>
    /// Maps each direct child's name to its object, for example "MainView", "ItemView" and
    /// "TutorialView"; any lookup of a name with no matching child throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameObject> View;
    /// <summary>
    /// Active state of every view just before the last OnOpenView; each open replaces it, so
    /// OnBackView can only go back one level.
    /// </summary>
    private Dictionary<string, bool> oldView;
    /// <summary>
    /// Shared by the PartyView, ItemView and StatusView openings. Being static, it is shared by
    /// every instance and is not reset when an instance is destroyed.
    /// </summary>
    private static int adCounterOnFooterButton = 0;
    /// <summary>
    /// Counts accepted taps between tap interstitials. Static, so the count carries over between
    /// instances.
    /// </summary>
    private static int tapInterstitialCnt = 0;
    /// <summary>
    /// Path relative to Application.persistentDataPath. The share flows only create the "Img"
    /// folder, so a value in a different folder would need that folder created as well.
    /// </summary>
    public string temporaryScreenshotFilename = "Img/src.png";

    public void OnRecieve(string callFuncName, GameObject sender, string param)
    {
        Debug.Log("OnRecieve :" + callFuncName);
        // The branches are separate ifs, not else-ifs; a callFuncName matches at most one of them.
        // Until the tutorial_progress key exists, which OnBackView creates, every view opening is
        // refused with the cancel sound.
        if (callFuncName == "OnOpenView")
        {
            if (!PlayerPrefs.HasKey("tutorial_progress"))
            {
                SoundManager.instance.Play("se/cancel.wav");
                return;
            }
            // Collecting garbage and unloading unreferenced assets before each view change keeps
            // memory from earlier views from piling up.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            OnOpenView(sender, param);
        }
        if (callFuncName == "OnBackView")
        {
            SoundManager.instance.Play("se/cancel.wav");
            OnBackView();
        }
        if (callFuncName == "OnTapDamage")
        {
            TouchProdProcess();
        }
        if (callFuncName == "OnBackStage")
        {
            SoundManager.instance.Play("se/ok.wav");
            // The boss_timer bind sets the friend's maximum HP; if it is missing or not a number,
            // the value falls back to 30. HP is then refilled and every animation flag is cleared
            // so the new floor starts idle.
            if (!double.TryParse(Server.GetBind("boss_timer", 0), out App.FriendMAXHP))
            {
                App.FriendMAXHP = 30;
            }
            App.friendHP = App.FriendMAXHP;
            App.isCoinGetAnim = false;
            App.isClearAnim = false;
            App.isEffectAnim = false;
            App.isGameOverAnim = false;
            App.isRetryStageAnim = false;
            // Moves back one block of stagedata.GetLength(0) - 1 floors. With integer values, 11
            // rows (blocks of 10) and floor 13: (12 / 10) * 10 - 10 + 1 = 1.
            App.floor = ((App.floor - 1) / (App.stagedata.GetLength(0) - 1)) * (App.stagedata.GetLength(0) - 1) - (App.stagedata.GetLength(0) - 1) + 1;
            App.stage = 1;
            App.loopcnt--;
            App.LoadFloorData();

            // Once the floor data is loaded, MainView is told to refresh the enemy.
            ExecuteEvents.Execute<IRecieverMessage>(
                transform.FindDeep("MainView"),
                null,
                (recieveTarget, y) => recieveTarget.OnRecieve("OnUpdateEnemy", gameObject));
        }
        if (callFuncName == "OnNextStage")
        {
            SoundManager.instance.Play("se/ok.wav");
            if (!double.TryParse(Server.GetBind("boss_timer", 0), out App.FriendMAXHP))
            {
                App.FriendMAXHP = 30;
            }
            App.friendHP = App.FriendMAXHP;
            App.isCoinGetAnim = false;
            App.isClearAnim = false;
            App.isEffectAnim = false;
            App.isGameOverAnim = false;
            App.isRetryStageAnim = false;
            App.stage = 1;
            App.loopcnt++;
            //(ステージ数-1)/(ステージの最大数)*(ステージの最大値)+(ステージの最大数)+1;
            App.floor = ((App.floor - 1) / (App.stagedata.GetLength(0) - 1)) * (App.stagedata.GetLength(0) - 1) + (App.stagedata.GetLength(0) - 1) + 1;
            App.LoadFloorData();

            ExecuteEvents.Execute<IRecieverMessage>(
                transform.FindDeep("MainView"),
                null,
                (recieveTarget, y) => recieveTarget.OnRecieve("OnUpdateEnemy", gameObject));
        }
        if (callFuncName == "OnTutorialView")
        {
            SoundManager.instance.Play("se/ok.wav");

            // The message overlay and the arrow overlay are mutually exclusive; MainView stays
            // visible behind both.
            View["MainView"].SetActive(true);
            View["TutorialView"].SetActive(true);
            View["TutorialArrowView"].SetActive(false);

            // The param selects the text key; for example "3" reads "tutorial_mes_3".
            Text tex_Title = View["TutorialView"].FindDeep("Text_Title").GetComponent<Text>();
            tex_Title.text = App.GetLang("tutorial_mes_" + param);
        }
        if (callFuncName == "OnTutorialArrowView")
        {
            SoundManager.instance.Play("se/ok.wav");

            View["MainView"].SetActive(true);
            View["TutorialView"].SetActive(false);
            View["TutorialArrowView"].SetActive(true);
            // Exactly one arrow is shown, the child named "Img_Arrow_" plus param; every other
            // child is hidden.
            foreach (Transform childT in View["TutorialArrowView"].transform)
            {
                if (childT.name == "Img_Arrow_" + param)
                {
                    childT.gameObject.SetActive(true);
                }
                else
                {
                    childT.gameObject.SetActive(false);
                }
            }
        }
        if (callFuncName == "OnTutorialArrowViewClose")
        {
            SoundManager.instance.Play("se/cancel.wav");

            // Here param is a name or path for GameObject.Find, and the object it finds is
            // destroyed rather than hidden.
            Destroy(GameObject.Find(param));
        }
    }

    private void TouchProdProcess()
    {
        // タッチが許可されていないか、フィーバータイムの時はポップアップエフェクトを出さない
        if (App.isClearAnim || !App.isTouchAble)
        {
            return;
        }
        // 広告解放モードの時はタップをさせない
        if (AdManager.IsLockingNoAD())
        {
            return;
        }
        // Taps are also ignored while the indicator is showing.
        if (IndicatorManager.instance.IsShowing())
        {
            return;
        }

        // tap_interstitial_cnt
        int tapIntervalCnt = 0;
        // The bind is the number of taps per interstitial, defaulting to 5. With 5, taps one to
        // four only count up, and the fifth shows the ad and resets the count to 0.
        if (!int.TryParse(Server.GetBind("tap_interstitial_cnt"), out tapIntervalCnt))
        {
            tapIntervalCnt = 5;
        }
        tapInterstitialCnt++;
        if (tapInterstitialCnt >= tapIntervalCnt)
        {
            if (AdManager.ins != null)
            {
                AdManager.ins.ShowInterstitial("tap_inter");
            }
            tapInterstitialCnt = 0;
        }

        // ポップアップエフェクト
        Vector3 prodVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The tap effect is spawned under Effect_Tap, given a random scale of 0.8 to 1.2 on each
        // axis, and destroyed after half a second.
        GameObject prod_tap = (GameObject)Instantiate(Resources.Load("Prefab/GameMain/MainView/Img_Tap_Random"));
        prod_tap.transform.SetParent(Effect_Tap.transform);
        // The x and y of the converted mouse point become the effect's local position under
        // Effect_Tap.
        prod_tap.transform.localPosition = new Vector3(prodVec.x, prodVec.y, 0.0f);
        prod_tap.transform.localScale = new Vector3(UnityEngine.Random.Range(0.8f, 1.2f), UnityEngine.Random.Range(0.8f, 1.2f), 1);
        Destroy(prod_tap, 0.5f);

        // These two updates happen for every accepted tap, including taps that cause no damage
        // below.
        App.isTouchClock = true;
        App.tapCnt++;

        // Two tap modes. With upHPflag set, a tap counts only while enemyHP is below EnemyMAXHP
        // and shows a "+" number; otherwise it counts only while enemyHP is above 0 and shows "-".
        if (App.upHPflag)
        {
            if (App.enemyHP < App.EnemyMAXHP)
            {
                // The result of AddDamage with the negated touch power is stored as the
                // clear-animation flag. highDamage keeps the largest touch power seen.
                App.isClearAnim = App.AddDamage(-App.touchPower);
                if (App.touchPower > App.highDamage)
                {
                    App.highDamage = App.touchPower;
                }
                App.isTouchAnim = true;

                // Sound, damage number and splash are shown only at 25 frames per second or more
                // (deltaTime of 0.04 s or less); the damage itself is applied at any frame rate.
                if ((1 / Time.deltaTime) >= 25)
                {
                    SoundManager.instance.Play("se/touch.wav");
                    Vector3 centerVec = Img_Enemy.GetComponent<Image>().sprite.bounds.center;
                    // Anchor point: the enemy position, moved by the sprite bounds centre with x
                    // negated, plus a fixed (60, 90) offset. The damage number lands at a random
                    // point within 100 units of it on each axis.
                    Vector3 enVec = Img_Enemy.transform.position + new Vector3(-centerVec.x,  centerVec.y) + new Vector3(60f,  90f,  0f);
                    DamageDisp.instance.Init("+" + App.FormatDoubleUnit(App.touchPower), new Vector3(UnityEngine.Random.Range(enVec.x - 100, enVec.x + 100), UnityEngine.Random.Range(enVec.y - 100, enVec.y + 100),  - 6   ));
                    float tishibukiPer = 10.0f; // 10%
                    // A random roll in 0 to 100 gives about a 10% chance. The Find check stops a
                    // second clone while one is still alive; each clone is destroyed after 0.5 s.
                    if (tishibukiPer > UnityEngine.Random.Range(0f, 100f) && null == GameObject.Find("Canvas/MainView/Effect_Tishibuki/Img_Tishibuki(Clone)"))
                    {
                        GameObject prod_tishibuki = (GameObject)Instantiate(Resources.Load("Prefab/GameMain/MainView/Img_Tishibuki"));
                        prod_tishibuki.transform.SetParent(Effect_Tishibuki.transform);
                        prod_tishibuki.transform.localPosition = new Vector3(enVec.x - 40f + UnityEngine.Random.Range(-50f, 50f), enVec.y - 100f + UnityEngine.Random.Range(-50f, 50f), 0.0f);
                        prod_tishibuki.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        Destroy(prod_tishibuki, 0.5f);
                    }
                }
            }
        }
        else
        {
            // Same steps as the branch above, with a "-" prefix and a 4% splash chance.
            if (App.enemyHP > 0)
            {
                App.isClearAnim = App.AddDamage(-App.touchPower);
                if (App.touchPower > App.highDamage)
                {
                    App.highDamage = App.touchPower;
                }
                App.isTouchAnim = true;
                if ((1 / Time.deltaTime) >= 25)
                {
                    SoundManager.instance.Play("se/touch.wav");
                    Vector3 centerVec = Img_Enemy.GetComponent<Image>().sprite.bounds.center;
                    Vector3 enVec = Img_Enemy.transform.position + new Vector3(-centerVec.x, centerVec.y) + new Vector3(60f, 90f, 0f);
                    DamageDisp.instance.Init("-" + App.FormatDoubleUnit(App.touchPower), new Vector3(UnityEngine.Random.Range(enVec.x - 100, enVec.x + 100), UnityEngine.Random.Range(enVec.y - 100, enVec.y + 100), -6));
                    float tishibukiPer = 4.0f; // 4%
                    if (tishibukiPer > UnityEngine.Random.Range(0f, 100f) && null == GameObject.Find("Canvas/MainView/Effect_Tishibuki/Img_Tishibuki(Clone)"))
                    {
                        GameObject prod_tishibuki = (GameObject)Instantiate(Resources.Load("Prefab/GameMain/MainView/Img_Tishibuki"));
                        prod_tishibuki.transform.SetParent(Effect_Tishibuki.transform);
                        prod_tishibuki.transform.localPosition = new Vector3(enVec.x - 40f + UnityEngine.Random.Range(-50f, 50f), enVec.y - 100f + UnityEngine.Random.Range(-50f, 50f), 0.0f);
                        prod_tishibuki.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        Destroy(prod_tishibuki, 0.5f);
                    }
                }
            }
        }
    }

    void Start()
    {
        // Every direct child is hidden and registered by name, then MainView alone is shown. A
        // duplicate child name would make Dictionary.Add throw.
        View = new Dictionary<string, GameObject>();
        foreach (Transform childT in this.transform)
        {
            View.Add(childT.gameObject.name, childT.gameObject);
            childT.gameObject.SetActive(false);
        }
        View["MainView"].SetActive(true);
        // FindDeep's results are used as GameObjects here and as ExecuteEvents targets in
        // OnRecieve.
        Img_Enemy = transform.FindDeep("Img_Enemy");
        Effect_Tishibuki = transform.FindDeep("Effect_Tishibuki");
        Effect_Tap = transform.FindDeep("Effect_Tap");
    }

    //ビューの表示
    void OnOpenView(GameObject sender, string param)
    {
        // The active state of every view is recorded before anything is hidden, so that OnBackView
        // can bring back the screen as it was.
        oldView = new Dictionary<string, bool>();
        foreach (string view_name in View.Keys)
        {
            oldView.Add(view_name, View[view_name].activeSelf);
            if (view_name == "MainView")
                continue;
            View[view_name].SetActive(false);
        }

        // Overwritten by the bind parse in the footer cases; an unmatched param leaves every view
        // except MainView hidden and plays no sound.
        int transIntervalCnt = 5;

        switch (param)
        {
            // Shop sub-pages open on top of ItemView and MainView. The ShopReviewView param opens
            // the view named "ReviewView".
            case "IABView":
                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                View["IABView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "ShopShareView":
                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                View["ShopShareView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "ShopReviewView":
                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                View["ReviewView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "BoostView":
                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                View["BoostView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "FreeView":
                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                View["FreeView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "MainView":
                View["MainView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "PartyView":
                // trans_interstitial_cnt
                if (!int.TryParse(Server.GetBind("trans_interstitial_cnt"), out transIntervalCnt))
                {
                    transIntervalCnt = 5;
                }
                // The check comes before the increment. With an interval of 5, the first five
                // openings raise the counter to 5, the sixth shows the ad, resets to 0 and raises
                // it to 1, and the eleventh shows the next ad.
                if (adCounterOnFooterButton >= transIntervalCnt)
                {
                    if (AdManager.ins != null)
                    {
                        AdManager.ins.ShowInterstitial("trans_inter");
                    }

                    adCounterOnFooterButton = 0;
                }

                View["MainView"].SetActive(true);
                View["PartyView"].SetActive(true);
                // TUTORIAL 
                if (!PlayerPrefs.HasKey("tutorial_first_partyview") || PlayerPrefs.GetInt("tutorial_first_partyview") < 1)
                {
                    // A value of 1 marks the first visit. ExecuteEvents runs OnRecieve on this
                    // object at once, so the tutorial text opens over the view; OnBackView later
                    // raises the flag to 2.
                    PlayerPrefs.SetInt("tutorial_first_partyview", 1);
                    ExecuteEvents.Execute<IRecieverMessage>(
                        this.gameObject,
                        null,
                        (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialView", gameObject, "3"));
                }
                // The counter is raised even when an interstitial was just shown.
                adCounterOnFooterButton++;
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "ItemView":
                // trans_interstitial_cnt
                if (!int.TryParse(Server.GetBind("trans_interstitial_cnt"), out transIntervalCnt))
                {
                    transIntervalCnt = 5;
                }
                if (adCounterOnFooterButton >= transIntervalCnt)
                {
                    if (AdManager.ins != null)
                    {
                        AdManager.ins.ShowInterstitial("trans_inter");
                    }

                    adCounterOnFooterButton = 0;
                }

                View["MainView"].SetActive(true);
                View["ItemView"].SetActive(true);
                // TUTORIAL 
                if (!PlayerPrefs.HasKey("tutorial_first_shopview") || PlayerPrefs.GetInt("tutorial_first_shopview") < 1)
                {
                    PlayerPrefs.SetInt("tutorial_first_shopview", 1);
                    ExecuteEvents.Execute<IRecieverMessage>(
                        this.gameObject,
                        null,
                        (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialView", gameObject, "4"));
                }
                adCounterOnFooterButton++;
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "StatusView":
                // trans_interstitial_cnt
                if (!int.TryParse(Server.GetBind("trans_interstitial_cnt"), out transIntervalCnt))
                {
                    transIntervalCnt = 5;
                }
                if (adCounterOnFooterButton >= transIntervalCnt)
                {
                    if (AdManager.ins != null)
                    {
                        AdManager.ins.ShowInterstitial("trans_inter");
                    }

                    adCounterOnFooterButton = 0;
                }

                View["MainView"].SetActive(true);
                View["StatusView"].SetActive(true);
                // TUTORIAL 
                if (!PlayerPrefs.HasKey("tutorial_first_statusview")  || PlayerPrefs.GetInt("tutorial_first_statusview") < 1)
                {
                    PlayerPrefs.SetInt("tutorial_first_statusview", 1);
                    ExecuteEvents.Execute<IRecieverMessage>(
                        this.gameObject,
                        null,
                        (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialView", gameObject, "5"));
                }
                adCounterOnFooterButton++;
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "CharaView":
                View["MainView"].SetActive(true);
                // The index comes from the sender's parent name after the first underscore. For
                // example, a parent named "Chara_3" gives selectNum 3, stored as 4 in the bind.
                // The parent name must contain an underscore; a non-numeric part leaves selectNum
                // at 0.
                string[] tmp = sender.transform.parent.name.Split('_');
                int selectNum = 0;
                int.TryParse(tmp[1], out selectNum);
                int charaEvo = App.JudgeCharaEvo(selectNum);
                SystemManager.instance.bind["selectNum"] = selectNum + 1;
                SystemManager.instance.bind["charaEvo"] = charaEvo;
                View["PartyView"].SetActive(true);
                View["CharaView"].SetActive(true);
                SoundManager.instance.Play("se/ok.wav");
                break;
            case "ShareView":
                // TUTORIAL 
                if (!PlayerPrefs.HasKey("tutorial_first_shareview")  || PlayerPrefs.GetInt("tutorial_first_shareview") < 1)
                {
                    // On the first share, only the tutorial text appears; the screenshot flow runs
                    // later from OnBackView.
                    PlayerPrefs.SetInt("tutorial_first_shareview", 1);
                    ExecuteEvents.Execute<IRecieverMessage>(
                        this.gameObject,
                        null,
                        (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialView", gameObject, "6"));
                }
                else
                {
                    // The folder is created first because File.Delete throws when the directory is
                    // missing, though not when only the file is absent.
                    if (!Directory.Exists(Application.persistentDataPath + "/Img"))
                    {
                        Directory.CreateDirectory(Application.persistentDataPath + "/Img");
                    }

                    // Removing the old file means the share view cannot pick up a stale
                    // screenshot.
                    File.Delete(Application.persistentDataPath + "/" + temporaryScreenshotFilename);
                    
                    View["MainView"].SetActive(true);
                    //->スクリーンショットが先に取得される
                    ScreenShotCamera.instance.ScreenShot((res) =>
                    {
                        // ShareView is activated only in the callback, so it is not part of the
                        // captured image.
                        View["ShareView"].SetActive(true);
                    });
                }
                SoundManager.instance.Play("se/ok.wav");
                break;
        }
    }
    //ビューを戻す
    void OnBackView()
    {
        // Each back press first runs the next pending tutorial step and returns without restoring
        // views. The first press creates tutorial_progress (value 2) and shows arrow 1; the second
        // raises it to 4 and shows arrow 2.
        if (!PlayerPrefs.HasKey("tutorial_progress")  || PlayerPrefs.GetInt("tutorial_progress") < 2)
        {
            PlayerPrefs.SetInt("tutorial_progress", 2);
            ExecuteEvents.Execute<IRecieverMessage>(
                this.gameObject,
                null,
                (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialArrowView", gameObject, "1"));
            View["TutorialView"].SetActive(false);
           return;
        }
        if (!PlayerPrefs.HasKey("tutorial_progress") || PlayerPrefs.GetInt("tutorial_progress") < 4)
        {
            PlayerPrefs.SetInt("tutorial_progress", 4);
            ExecuteEvents.Execute<IRecieverMessage>(
                this.gameObject,
                null,
                (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialArrowView", gameObject, "2"));
            View["TutorialView"].SetActive(false);
           return;
        }
        // A first-visit flag of 1, set in OnOpenView, is raised to 2 so this step runs once. Party
        // view also points arrow 3.
        if (PlayerPrefs.HasKey("tutorial_first_partyview") && PlayerPrefs.GetInt("tutorial_first_partyview") == 1)
        {
            PlayerPrefs.SetInt("tutorial_first_partyview", 2);
            ExecuteEvents.Execute<IRecieverMessage>(
                this.gameObject,
                null,
                (recieveTarget, y) => recieveTarget.OnRecieve("OnTutorialArrowView", gameObject, "3"));
            View["TutorialView"].SetActive(false);
           return;
        }
        // The shop and status first visits only close the tutorial text.
        if (PlayerPrefs.HasKey("tutorial_first_shopview") && PlayerPrefs.GetInt("tutorial_first_shopview") == 1)
        {
            PlayerPrefs.SetInt("tutorial_first_shopview", 2);
            View["TutorialView"].SetActive(false);
            return;
        }
        if (PlayerPrefs.HasKey("tutorial_first_statusview") && PlayerPrefs.GetInt("tutorial_first_statusview") == 1)
        {
            PlayerPrefs.SetInt("tutorial_first_statusview", 2);
            View["TutorialView"].SetActive(false);
           return;
        }
        // After the share tutorial closes, the screenshot flow that OnOpenView skipped runs here,
        // the same way as there.
        if (PlayerPrefs.HasKey("tutorial_first_shareview") && PlayerPrefs.GetInt("tutorial_first_shareview") == 1)
        {
            PlayerPrefs.SetInt("tutorial_first_shareview", 2);
            View["TutorialView"].SetActive(false);

            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Img"))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Img");
            }

            File.Delete(Application.persistentDataPath + "/" + temporaryScreenshotFilename);
            View["MainView"].SetActive(true);
            //スクリーンショットが先に取得される
            ScreenShotCamera.instance.ScreenShot((res) =>
            {
                View["ShareView"].SetActive(true);
            });

           return;
        }
        // No tutorial step pending: every view except MainView is hidden, then the views recorded
        // at the last opening are shown again.
        foreach (string view_name in View.Keys)
        {
            if (view_name == "MainView")
                continue;
            View[view_name].SetActive(false);
        }
        // oldView stays null until the first OnOpenView, so a back press before any opening leaves
        // only MainView visible.
        if (oldView != null)
        {
            foreach (string view_name in oldView.Keys)
            {
                if (oldView[view_name])
                {
                    View[view_name].SetActive(true);
                }
            }
        }      
    }
}
