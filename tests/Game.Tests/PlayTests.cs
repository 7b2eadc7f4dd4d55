/*
 * Each test inherits a fresh start from GameTest, drives the game through script lines ("wait
 * <seconds>", "tap <object name>") and single frames, then reads the results from App's static
 * fields, UI components looked up by name, the files under dataPath and the captured error log.
 * ToGameMain gets from the title to the battle view, and Hire stands in for a levelled chara by
 * setting one DPS value. The expected values trace the battle numbers: floor 1's enemy has 100 HP,
 * a tap does 10 and a kill pays 10 coins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using SylaRiaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//The game played as the host drives it: its scenes, frames and taps.
public class PlayTests : GameTest
{
	/// <summary>
	/// The HUD and popup texts put a line break between label and value, so expected strings are
	/// built with Environment.NewLine; the wall button text further down uses a literal "\n"
	/// instead.
	/// </summary>
	static readonly string NL = Environment.NewLine;

	[Fact]
	public void StartUpBringsUpTheManagersAndBindsThenTheTitle()
	{
		// No frame has run yet, so the managers are still uninitialised; one second of frames
		// brings them up and makes server binds such as boss_timer readable.
		Assert.False(ManagerManager.instance.isInitedAllManager);
		Run("wait 1");
		Assert.True(ManagerManager.instance.isInitedAllManager);
		Assert.Equal("30", Server.GetBind("boss_timer"));
		Assert.False(Active("StartBehaviour"));
		Assert.True(Find<TitleView>("TitleView").uiImage_Tap.enabled);

		//the start scene again: its copy of the managers stays asleep, the kept ones and the unsaved data stay in use
		User.chip = 7;
		Application.LoadLevel("Start");
		Run("wait 1");
		Assert.True(ManagerManager.instance.isInitedAllManager);
		Assert.True(Active("TitleView"));
		Assert.Equal(7, User.chip);
	}

	[Fact]
	public void TitleTapShowsTheDownloadThenGameMainWithTheZipsUnpacked()
	{
		Run("wait 1", "tap Bt_Bg");
		List<string> progress = new List<string>();
		List<int> hearts = new List<int>();
		string message = null;
		// The loop stops at 300 frames or when Canvas appears, whichever comes first, so a stalled
		// download fails the Assert below instead of hanging. Each frame with LoadingView up
		// records the progress text, the message and how many Img_Heart_ images are enabled.
		for (int i = 0; i < 300 && !Active("Canvas"); i++) {
			Frames(1);
			if (!Active("LoadingView")) continue;
			progress.Add(TextOf("Text_Progress"));
			message = TextOf("Text_Mes");
			hearts.Add(UnityEngine.Object.FindObjectsOfType<Image>().Count(h => h.name.StartsWith("Img_Heart_") && h.enabled));
		}
		Assert.True(Active("Canvas"));
		// Distinct keeps the first-seen order, so these check order as well as values: progress
		// counts down from 4/4 to 1/4, and the enabled hearts go up two at a time from 1 to 9.
		Assert.Equal(new[] { "4/4", "3/4", "2/4", "1/4" }, progress.Where(p => p.EndsWith("/4")).Distinct());
		Assert.Equal(new[] { 1, 3, 5, 7, 9 }, hearts.Distinct());
		Assert.Equal("Downloading game data...", message);
		// One file from each unpacked zip has to be under dataPath.
		foreach (string file in new[] { "se/ok.wav", "bgm/main.wav", "stage/Stage02.png", "chara_popup/4_3.png" }) {
			Assert.True(File.Exists(Path.Combine(dataPath, file)), file);
		}
		Assert.Equal(4, App.chara.Length);
		Assert.Equal(6, App.stagedata.Length);
	}

	[Fact]
	public void IdleBattleClearsFloorsRunsTheBossTimerAndResumesTheSave()
	{
		ToGameMain();
		Hire(60);
		Run("wait 0.5");
		// At 60 DPS, half a second takes 30 off floor 1's 100 HP, leaving about 70.
		Assert.InRange(App.enemyHP, 69.9, 70.1);
		Run("wait 2.5");
		// After 3 seconds, 180 damage has been dealt: 100 kills floor 1 for 10 coins, and the
		// other 80 goes into floor 2's 150 HP, so the floor is still 2.
		Assert.Equal(2, App.floor);
		Assert.Equal(10, App.prod);

		// After a restart, the floor and the coins come back from the save, but the enemy is at
		// full HP, 150, so the damage already dealt was not kept.
		Start(ServerPath);
		ToGameMain();
		Assert.Equal(2, App.floor);
		Assert.Equal(10, App.prod);
		Assert.Equal(150, App.enemyHP);

		Hire(1e6);
		// At 1e6 DPS each enemy dies in a frame until enemyEvo reaches 1, the boss on floor 5.
		// Hire(0) then stops the damage, and friendHP, the 30 second boss timer, counts down:
		// about 29 after one second.
		for (int i = 0; i < 600 && App.enemyEvo < 1; i++) Frames(1);
		Hire(0);
		Assert.Equal(5, App.floor);
		Run("wait 1");
		Assert.InRange(App.friendHP, 28.9, 29.1);
		// After another 30 s the timer is out: the floor goes back to 1, the enemy is no longer a
		// boss, the timer is back at 30 and user.json already holds floor 1.
		Run("wait 30");
		Assert.Equal(1, App.floor);
		Assert.Equal(0, App.enemyEvo);
		Assert.Equal(30, App.friendHP);
		Assert.Contains("\"floor\":1,", File.ReadAllText(Path.Combine(dataPath, "user.json")));
	}

	[Fact]
	public void TapOnTheBattleDamagesTheEnemyAndShowsTheNumber()
	{
		ToGameMain();
		Run("tap Bt_Bg");
		// Tap power is 10, so one tap takes floor 1's 100 HP to 90 and spawns a single "-10"
		// number and a single tap effect, each under its own parent.
		Assert.Equal(90, App.enemyHP);
		DamageDispNum number = Assert.Single(UnityEngine.Object.FindObjectsOfType<DamageDispNum>());
		Assert.Equal("-10", number.GetComponent<Text>().text);
		Assert.Equal("DamageDisp", number.transform.parent.name);
		Assert.Equal("Effect_Tap", Assert.Single(UnityEngine.Object.FindObjectsOfType<TapEffectRandom>()).transform.parent.name);

		//a press over two colliders goes down once, on the front one
		GameObject front = new GameObject("Front");
		front.transform.localPosition = new Vector3(0, 0, -2);
		front.AddComponent<BoxCollider2D>().size = new Vector2(50f, 50f);
		List<GameObject> downs = new List<GameObject>();
		InputManager2.instance.OnButtonDown = obj => downs.Add(obj);
		Run("tap Bt_Bg");
		// The test's delegate replaces OnButtonDown, so downs records what the press hit: only
		// Front, which sits at z -2. The enemy HP stays at 90.
		Assert.Equal(new[] { front }, downs);
		Assert.Equal(90, App.enemyHP);
	}

	[Fact]
	public void HudFollowsTheState()
	{
		ToGameMain();
		// 1234567 coins shorten to "1.23M G", and 25 of 100 HP fills the gauge to 0.25. Floor 1 of
		// 5 shows "1/5F" while the boss marker Root_5 stays hidden.
		App.prod = 1234567;
		App.enemyHP = 25;
		Frames(1);
		Assert.Equal("Coins:" + NL + "1.23M G", TextOf("Text_Coin"));
		Assert.Equal("Tap power:" + NL + "10", TextOf("Text_TapDamage"));
		Assert.Equal("DPS:" + NL + "0", TextOf("Text_Dps"));
		Assert.Equal(0.25f, Find<Image>("Img_Gage").fillAmount);
		Assert.Equal("25/100", TextOf("Text_HP"));
		Assert.Equal("1/5F", TextOf("Text_Floor"));
		Assert.False(Active("Root_5"));
		Assert.Equal(1f, Find<Image>("Img_Enemy").color.a);

		App.enemyEvo = 1;
		App.friendHP = 12.34;
		App.loopcnt = 2;
		App.stageMax = 5;
		Frames(1);
		// As a boss, the timer shows friendHP to one decimal ("12.3 Sec") and the floor text is
		// blank. loopcnt 2 is shown as "Stage 3", one more than the loop count.
		Assert.Equal("12.3 Sec", TextOf("Text_Timer"));
		Assert.Equal("Stage 3", TextOf("Text_Stage"));
		Assert.Equal(string.Empty, TextOf("Text_Floor"));
	}

	[Fact]
	public void FooterOpensViewsBackRestoresThemAndTheTutorialComesInOrder()
	{
		ToGameMain();
		// The tutorial steps run in order: message 1 on entry, closing it shows arrow 1, tapping
		// the arrow hides it, and after ten taps and 1.1 s message 2 appears with arrow 2.
		Assert.Equal(App.GetLang("tutorial_mes_1"), TextOf("Text_Title"));
		Run("tap Bt_Close");
		Assert.True(Active("Img_Arrow_1"));
		Run("tap Img_Arrow_1");
		Assert.False(Active("Img_Arrow_1"));
		for (int i = 0; i < 10; i++) Run("tap Bt_Bg");
		Run("wait 1.1");
		Assert.Equal(App.GetLang("tutorial_mes_2"), TextOf("Text_Title"));
		Run("tap Bt_Close");
		Assert.True(Active("Img_Arrow_2"));

		//the party's tutorial ends on its arrow, the others on their view
		string[][] footer = { new[] { "Bt_Party", "PartyView", "3", "Img_Arrow_3" }, new[] { "Bt_Item", "ItemView", "4", "ItemView" }, new[] { "Bt_Status", "StatusView", "5", "StatusView" } };
		foreach (string[] f in footer) {
			Run("tap " + f[0]);
			Assert.True(Active(f[1]), f[1]);
			Assert.Equal(App.GetLang("tutorial_mes_" + f[2]), TextOf("Text_Title"));
			Run("tap Bt_Close");
			Assert.False(Active("TutorialView"));
			Assert.True(Active(f[3]), f[3]);
		}
		Run("tap Bt_Share");
		Assert.Equal(App.GetLang("tutorial_mes_6"), TextOf("Text_Title"));
		Run("tap Bt_Close");
		Assert.True(Active("ShareView"));
		// Closing the share tutorial leaves ShareView open and writes Img/src.png under dataPath.
		Assert.True(File.Exists(Path.Combine(dataPath, "Img/src.png")));

		Run("tap Bt_Item", "tap Bt_Boost");
		Assert.True(Active("BoostView"));
		AudioSource sound = Find<AudioSource>("SoundManager");
		// Opening BoostView plays ok.wav and Back plays cancel.wav. Back returns to ItemView but
		// does not bring back ShareView, which was open before ItemView.
		Assert.Equal("ok.wav", sound.clip.name);
		Run("tap Bt_Back");
		Assert.Equal("cancel.wav", sound.clip.name);
		Assert.True(sound.isPlaying);
		Assert.False(Active("BoostView"));
		Assert.True(Active("ItemView"));
		Assert.False(Active("ShareView"));
	}

	[Fact]
	public void NextAndBackStageChangeTheLoop()
	{
		ToGameMain();
		Run("tap Bt_NextStage");
		// The next stage starts loop 1 at floor 6 with 1000 max HP, shows "Stage 2" and changes
		// the background to Stage02. Going back returns to loop 0, floor 1, at floor 1's 100 HP.
		Assert.Equal(new long[] { 1, 6, 1 }, new long[] { App.loopcnt, App.floor, App.stage });
		Assert.Equal(1000, App.EnemyMAXHP);
		Assert.Equal("Stage 2", TextOf("Text_Stage"));
		Assert.Equal("stage/Stage02.png", Find<Image>("Bt_Bg").sprite.name);
		Run("tap Bt_BackStage");
		Assert.Equal(new long[] { 0, 1, 1 }, new long[] { App.loopcnt, App.floor, App.stage });
		Assert.Equal(100, App.enemyHP);
	}

	[Fact]
	public void BoostThatTheChipsPayMultipliesDpsForItsSecondsAndOneTheyDoNotIsRefused()
	{
		ToGameMain();
		Hire(100);
		Run("tap Bt_Item", "tap Bt_Boost");
		// With no chips, the x3 boost button is not interactable and tapping it leaves prodSpeed
		// at the hired 100. The x2 button Bt_Free_1 can be used and doubles it to 200.
		Assert.Equal("x3 DPS for 60 sec", TextOf("Bt_Free_2/Text_In"));
		Assert.False(Find<Button>("Bt_Free_2").interactable);
		Run("tap Bt_Free_2");
		Assert.Equal(100, App.prodSpeed);
		Assert.True(Find<Button>("Bt_Free_1").interactable);
		Run("tap Bt_Free_1");
		Assert.Equal(200, App.prodSpeed);
		Assert.StartsWith("DPS:2倍", TextOf("Text_Dps"));
		// By 30 s later the x2 boost has ended and prodSpeed is back at 100. The DPS text goes
		// back to its plain form only on the next frame's HUD update.
		Run("wait 30");
		Assert.Equal(100, App.prodSpeed);
		Frames(1);
		Assert.Equal("DPS:" + NL + "100", TextOf("Text_Dps"));
	}

	[Fact]
	public void FreeOffersShowOneButtonPerOpenWallAndReachTheirNetwork()
	{
		ToGameMain();
		Run("tap Bt_Item", "tap Bt_Free");
		// FindObjectsOfType's order is taken as the button order: four free-offer buttons and four
		// wall buttons. Tapping one of each kind must reach its own network, and each network
		// leaves its mark in the log.
		string[] buttons = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Select(c => c.name).ToArray();
		Assert.Equal(new[] { "Bt_Free_1", "Bt_Free_2", "Bt_Free_3", "Bt_Free_4" }, buttons.Where(b => b.StartsWith("Bt_Free_")));
		Assert.Equal(new[] { "Bt_Wall_0", "Bt_Wall_1", "Bt_Wall_2", "Bt_Wall_3" }, buttons.Where(b => b.StartsWith("Bt_Wall_")));
		Assert.Equal("Free" + "\n" + "2", TextOf("Bt_Wall_1/Text"));
		Run("tap Bt_Free_2", "tap Bt_Wall_0", "tap Bt_Wall_3");
		Assert.Contains("[TapjoyLib] GetShowOffers", log.ToString());
		Assert.Contains("[CARewardManager] OnOpen", log.ToString());
		Assert.Contains("[AdManager] ShowInterChartboostVideo", log.ToString());
	}

	[Fact]
	public void PurchasePageNamesItsButtonsAndABuyIsNotPaid()
	{
		ToGameMain();
		Run("tap Bt_Item", "tap Bt_IAB");
		Assert.Equal(new[] { "100 chips", "550 chips", "1200 chips" }, new[] { 1, 2, 3 }.Select(i => TextOf("Bt_Buy_" + i + "/Text")));
		Run("tap Bt_Buy_2");
		// The second buy button logs index 1, so the buy index starts at 0. The chip count stays 0
		// because the buy is not paid.
		Assert.Contains("[InAppBillingManager] OnBuy 1: not paid", log.ToString());
		Assert.Equal(0, User.chip);
	}

	[Fact]
	public void ReviewAndCharaPagesShowTheirTextsAndShare()
	{
		ToGameMain();
		Run("tap Bt_Item", "tap Bt_Review");
		Assert.Equal(App.GetLang("review_popup_detail"), TextOf("Text_Detail"));
		Run("tap Bt_WriteReview");
		Assert.Contains("[ReviewManager] LateReview", log.ToString());

		Run("tap Bt_Party", "tap Bt_Close", "tap Bt_Chara_0");
		// The chara popup's sprite file is chara_popup/<chara number + 1>_<evolution>.png: Hero,
		// chara 0, shows 1_1, and Archer, chara 1, posts 2_1.png. The share text and the image
		// path under dataPath are appended to both posts.
		Assert.Equal("Hero lv.1", TextOf("Text_Title"));
		Assert.Equal("Taps the enemy for Coins." + NL + "Grows stronger with each level.", TextOf("Text_Detail"));
		Assert.Equal("10Tap power", TextOf("Text_Param"));
		Assert.Equal("chara_popup/1_1.png", Find<Image>("Img_Chara").sprite.name);
		Run("tap Bt_Back", "tap Bt_Chara_1");
		Assert.Equal("Archer lv.1", TextOf("Text_Title"));
		Run("tap Bt_Twitter", "tap Bt_Facebook");
		string post = " I am fighting in Tap Battle! https://example.com/tapbattle " + dataPath + "/chara_popup/2_1.png";
		Assert.Contains("[SNSManager] PostToTwitter" + post, log.ToString());
		Assert.Contains("[SNSManager] PostToFacebook" + post, log.ToString());
	}

	[Fact]
	public void BusyIndicatorPausesTheBattleAndHideResumesIt()
	{
		ToGameMain();
		Hire(60);
		// Text_TapHere's animation is turned off first so that its later state can show that Hide
		// does not turn it back on.
		Find<UtilTextAnimation>("Text_TapHere").enabled = false;
		IndicatorManager.instance.Show("test");
		double hp = App.enemyHP;
		Run("wait 0.5", "tap Bt_Bg");
		// While the indicator is shown, neither half a second at 60 DPS nor a tap changes the
		// enemy HP.
		Assert.Equal(hp, App.enemyHP);
		Assert.True(Active("Text_Indicator"));
		IndicatorManager.instance.Hide("test");
		Run("wait 0.5");
		// Once it is hidden, 0.5 s at 60 DPS deals 30, so the HP has to fall by more than 25.
		Assert.True(App.enemyHP < hp - 25);
		Assert.False(Active("Text_Indicator"));
		Assert.False(Find<UtilTextAnimation>("Text_TapHere").enabled);
	}

	[Fact]
	public void CommandAnimationsRunTheirCommands()
	{
		ToGameMain();
		GameObject root = new GameObject("Root_Test");
		root.transform.SetParent(GameObject.Find("MainView").transform);
		GameObject img = new GameObject("Img_Test");
		img.transform.SetParent(root.transform);
		Image image = img.AddComponent<Image>();
		UtilAnimation first = img.AddComponent<UtilAnimation>();
		first.animName = "First";
		// Only the first animation is started; it sets a sprite and a colour, moves for 0.5 s,
		// waits 0.6 s, sends OnOpenView("ItemView") to Canvas, then switches to Second. The move
		// is checked on Root_Test, the image's parent, not on the image.
		first.command = new[] { "sprite,Image/test/a", "color,1,0,0,1", "move,0,0,100,50,0.5", "none,0.6", "send,Canvas,OnOpenView,ItemView", "change,Second" };
		first.isAnimating = true;
		UtilAnimation second = img.AddComponent<UtilAnimation>();
		second.animName = "Second";
		second.command = new[] { "fadeout,0.2", "destroy" };
		Frames(3);
		Assert.Equal("a", image.sprite.name);
		Assert.Equal(new Color(1, 0, 0, 1), image.color);
		// The loop waits up to 120 frames for Second to start; by then First has stopped, the
		// parent is at (100,50) and ItemView is open.
		for (int i = 0; i < 120 && !second.isAnimating; i++) Frames(1);
		Assert.False(first.isAnimating);
		Assert.Equal(new Vector3(100, 50, 0), root.transform.localPosition);
		Assert.True(Active("ItemView"));
		Frames(6);
		// Six frames into Second's 0.2 s fadeout the alpha is partway. The destroy after it makes
		// the Unity object compare equal to null.
		Assert.InRange(image.color.a, 0.01f, 0.99f);
		Run("wait 0.5");
		Assert.True(img == null);

		string tapText = TextOf("Text_TapHere");
		Run("wait 0.5");
		// Within 0.5 s Text_TapHere switches between "TAP!" and "TAP TAP!", whichever it showed
		// before.
		Assert.Equal(tapText == "TAP!" ? "TAP TAP!" : "TAP!", TextOf("Text_TapHere"));
		GameObject label = new GameObject("Text_Test");
		label.AddComponent<Text>();
		UtilTextAnimation text = label.AddComponent<UtilTextAnimation>();
		text.command = new[] { "color,0,1,0,1", "move,p,p,r100,r-20,0.2", "none,0.3", "fadein,0.1", "destroy" };
		text.isAnimating = true;
		Frames(3);
		Assert.Equal(new Color(0, 1, 0, 1), label.GetComponent<Text>().color);
		Run("wait 0.3");
		// The label starts at the origin, so r100 and r-20 give an end position of (100,-20,0)
		// once the 0.2 s move has finished.
		Assert.Equal(new Vector3(100, -20, 0), label.transform.localPosition);
		Run("wait 0.5");
		Assert.True(label == null);

		//a fade runs every frame for its own time, whatever the interval
		Image fadeImage = new GameObject("Img_Fade").AddComponent<Image>();
		UtilAnimation imageFade = fadeImage.gameObject.AddComponent<UtilAnimation>();
		imageFade.command = new[] { "interval,0.25", "fadeout,0.5" };
		imageFade.isAnimating = true;
		Text fadeText = new GameObject("Text_Fade").AddComponent<Text>();
		UtilTextAnimation textFade = fadeText.gameObject.AddComponent<UtilTextAnimation>();
		textFade.command = new[] { "interval,0.25", "fadeout,0.5" };
		textFade.isAnimating = true;
		Run("wait 0.5");
		// Half a second covers the 0.25 s interval plus half of the 0.5 s fade, so an alpha near
		// 0.5 is expected. Both types of animation must land in the same range.
		Assert.InRange(fadeImage.color.a, 0.3f, 0.7f);
		Assert.InRange(fadeText.color.a, 0.3f, 0.7f);
	}

	[Fact]
	public void EffectsFollowTheirState()
	{
		ToGameMain();
		Run("tap Bt_Bg");
		// A tap puts the enemy's animator into tapAction and draws a tap effect from the tap_1_
		// sprites. The damage number rises and fades over 0.5 s and is destroyed within 2 s more.
		Assert.True(Find<Animator>("Img_Enemy").GetCurrentAnimatorStateInfo(0).IsName("Base.tapAction"));
		Assert.StartsWith("tap_1_", UnityEngine.Object.FindObjectsOfType<TapEffectRandom>().Single().GetComponent<Image>().sprite.name);
		DamageDispNum number = UnityEngine.Object.FindObjectsOfType<DamageDispNum>().Single();
		float y = number.transform.localPosition.y;
		Run("wait 0.5");
		Assert.True(number.transform.localPosition.y > y);
		Assert.InRange(number.GetComponent<Text>().color.a, 0.5f, 0.9f);
		Run("wait 2");
		Assert.True(number == null);

		App.enemyHP = 50;
		Frames(1);
		// At half HP, the gauge marker is at x 0 to three decimals.
		Assert.Equal(0, GameObject.Find("Img_Gage_Marker").transform.localPosition.x, 3);
		Transform enemy = GameObject.Find("Img_Enemy").transform;
		enemy.localPosition = new Vector3(30, 40, 0);
		Frames(1);
		// After the enemy is moved, the crown matches its world position and the shadow matches
		// only its x.
		Assert.Equal(enemy.position, GameObject.Find("Img_Crown").transform.position);
		Assert.Equal(30, GameObject.Find("Img_Shadow").transform.position.x);
		Assert.NotEqual(40, GameObject.Find("Img_Shadow").transform.position.y);

		Assert.True(Active("Item_Archer"));
		Assert.False(Active("Item_Mage"));
		// Hero level 10 is evolution 2, as JudgeCharaEvo is tested in RuleTests. Together with
		// loop 1, the next tap is expected to show Item_Mage with item_2 and the newest tap effect
		// from tap_2_.
		App.charaNum[2] = 1;
		App.charaNum[0] = 10;
		App.loopcnt = 1;
		Run("tap Bt_Bg");
		Assert.True(Active("Item_Mage"));
		Assert.Equal("item_2", Find<Image>("Img_Item").sprite.name);
		Assert.StartsWith("tap_2_", UnityEngine.Object.FindObjectsOfType<TapEffectRandom>().Last().GetComponent<Image>().sprite.name);

		App.enemyHP = 1;
		// At 1 HP the tap kills: one gold effect spawns and the enemy's animator goes to its end
		// state. Six seconds later the gold is inactive within 200 units of its GoalPos.
		Run("tap Bt_Bg");
		EffectGold gold = UnityEngine.Object.FindObjectsOfType<EffectGold>().Single();
		Assert.True(Find<Animator>("Img_Enemy").GetCurrentAnimatorStateInfo(0).IsName("Base.end"));
		Run("wait 6");
		Assert.False(gold.gameObject.activeSelf);
		Assert.InRange(Vector2.Distance(gold.transform.localPosition, gold.GoalPos), 0, 200);

		//a throw lands on its target, to the left and higher too
		Transform target = GameObject.Find("Throw_Target").transform;
		target.localPosition = new Vector3(-120, 60, 0);
		Find<ThrowSimulation>("Effect_Throw").isSim = true;
		Run("wait 6");
		Assert.InRange(Vector2.Distance(GameObject.Find("Img_Throw").transform.localPosition, target.localPosition), 0, 2);

		//a tap does not cut the next enemy's start animation short
		Run("tap Bt_NextStage", "tap Bt_Bg");
		// Moving to the next stage puts the new enemy in its start state, and the tap right after
		// must leave it there.
		Assert.True(Find<Animator>("Img_Enemy").GetCurrentAnimatorStateInfo(0).IsName("Base.start"));
	}
}
