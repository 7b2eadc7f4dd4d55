/*
 * Checks game rules by calling App, Server and ServerManager members directly, and checks error
 * paths by starting the game on a ServerCopy of the server folder with lines or files taken out or
 * added. Results are read from static state, UI texts and counts of log lines. A test may call
 * Start more than once; each restart clears static state but keeps the save and the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SylaRiaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//The rules, branches and error paths that play rests on.
public class RuleTests : GameTest
{
	static readonly string NL = Environment.NewLine;

	/// <summary>
	/// Regex.Escape makes the text match literally, so brackets and spaces in ad names count as
	/// plain characters; the count covers everything logged since the test began.
	/// </summary>
	int Logged(string text) { return Regex.Matches(log.ToString(), Regex.Escape(text)).Count; }

	[Fact]
	public void DamageAndBossTimerStopAtZeroAndTellWhenDone()
	{
		// No battle scene is needed, only Setup's state. From 15 HP, a hit of 10 leaves 5 and
		// returns false; the next is held at 0, returns true and counts one win. The boss timer
		// works the same way: 1 - 0.5 = 0.5 gives false, and 0.5 - 0.6 stops at 0 and gives true.
		App.enemyHP = 15;
		Assert.False(App.AddDamage(-10));
		Assert.Equal(5, App.enemyHP);
		Assert.True(App.AddDamage(-10));
		Assert.Equal(0, App.enemyHP);
		Assert.Equal(1, App.winCnt);
		App.friendHP = 1;
		Assert.False(App.AddHurt(-0.5));
		Assert.True(App.AddHurt(-0.6));
		Assert.Equal(0, App.friendHP);
	}

	[Fact]
	public void FloorDataTakesTheStageRowAndGrowsHpWithTheLoop()
	{
		ToGameMain();
		int encounters = App.enemyEncountCnt;
		App.stage = 5;
		App.loopcnt = 2;
		App.LoadFloorData();
		// The row for stage 5 in loop 2 gives 100000 HP, which is both the max and the current HP,
		// plus 100 gold, a boss and enemy 3. Each call counts one more encounter.
		Assert.Equal(100000, App.EnemyMAXHP);
		Assert.Equal(100000, App.enemyHP);
		Assert.Equal(100, App.enemyGold);
		Assert.Equal(1, App.enemyEvo);
		Assert.Equal(3, App.enemyID);
		Assert.Equal(encounters + 1, App.enemyEncountCnt);
	}

	[Theory]
	[InlineData(12.345, true, "12.35")]
	[InlineData(12.345, false, "12")]
	[InlineData(1500, false, "1.5K")]
	[InlineData(5e15, true, "5000T")]
	public void FormatDoubleUnitShortensLargeNumbers(double value, bool isDecimal, string text)
	{
		Assert.Equal(text, App.FormatDoubleUnit(value, isDecimal));
	}

	[Fact]
	public void CharaEvolutionFollowsTheLevelAndRepExpandsTextKeys()
	{
		ToGameMain();
		// Evolution steps up at levels 10 and 50: 9 is 1, 10 and 49 are 2, 50 is 3.
		Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { 9, 10, 49, 50 }.Select(level => { App.charaNum[0] = level; return App.JudgeCharaEvo(0); }));
		// Rep replaces a %key% with its language text and an unknown key with nothing, which
		// leaves the two spaces next to each other.
		Assert.Equal("Coins and  here", App.Rep("%prod_name% and %no_such_key% here"));
	}

	[Fact]
	public void MissingBindsAndTextsAreEmptyAndTheirButtonsStayHidden()
	{
		Start(ServerCopy(dir => {
			string bind = Path.Combine(dir, "bind.txt");
			File.WriteAllLines(bind, File.ReadAllLines(bind).Where(l => !l.StartsWith("wall_order") && !l.StartsWith("iab_button_name")));
		}));
		ToGameMain();
		Assert.Equal(string.Empty, Server.GetBind("wall_order"));
		// A missing bind reads as an empty string, and so does index 1 of boss_timer, whose index
		// 0 reads "30". The buttons that depend on the removed binds are never shown.
		Assert.Equal(string.Empty, Server.GetBind("boss_timer", 1));
		Assert.Equal(string.Empty, App.GetLang("no_such_key"));
		Run("tap Bt_Item", "tap Bt_IAB");
		Assert.False(Active("Bt_Buy_1"));
		Run("tap Bt_Free");
		Assert.False(Active("Bt_Free_1"));
		Assert.False(Active("Bt_Wall_0"));
	}

	[Fact]
	public void CsvLoadersSkipShortRowsAndBadLinesAndTakeAnEmptyLanguageFile()
	{
		Start(ServerCopy(dir => {
			File.AppendAllText(Path.Combine(dir, "en/tableProd.txt"), "4,7,short\n");
			File.AppendAllText(Path.Combine(dir, "in_game_const.txt"), "junk\ntap_damage_base,99\n");
			File.WriteAllText(Path.Combine(dir, "en/en.txt"), string.Empty);
		}));
		ToGameMain();
		// The appended tableProd row makes five charas, the first two at level 1. The junk
		// constants line does not stop loading, and touchPower stays 10. The empty language file
		// leaves the coin label as only ":".
		Assert.Equal(5, App.chara.Length);
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, App.charaNum);
		Assert.Equal(10, App.touchPower);
		Assert.Equal(2, App.item.Length);
		Assert.Equal(string.Empty, App.GetLang("prod_name"));
		Assert.Equal(":" + NL + "0", TextOf("Text_Coin"));
	}

	[Fact]
	public void MissingServerFilesAreLoggedAndTheStartGoesOnWithoutZipsButNotWithoutBindsOrTables()
	{
		Start(ServerCopy(dir => {
			File.Delete(Path.Combine(dir, "stage.zip"));
			File.Delete(Path.Combine(dir, "se.zip"));
		}));
		ToGameMain();
		// Missing zips are logged and the game still reaches the battle. The next stage then has
		// no background sprite, and the ok sound is logged as missing and leaves no clip.
		Assert.Contains("Error: stage.zip", log.ToString());
		Run("tap Bt_NextStage");
		Assert.Null(Find<Image>("Bt_Bg").sprite);
		Assert.Contains("音がありません:se/ok.wav", log.ToString());
		Assert.Null(Find<AudioSource>("SoundManager").clip);

		Start(ServerCopy(dir => File.Delete(Path.Combine(dir, "bind.txt"))));
		Run("wait 1");
		Assert.Contains("Error: bind", log.ToString());
		// Without bind.txt, StartBehaviour is never removed, so the start stops there.
		Assert.True(Active("StartBehaviour"));

		//a table that fails is not filled from the file read before it
		Start(ServerCopy(dir => File.Delete(Path.Combine(dir, "en/tableFloor.txt"))));
		ToGameMain();
		Assert.Contains("Error: tableFloor読み込み失敗", log.ToString());
		Assert.Null(App.stagedata);
		Assert.False(Active("Canvas"));
	}

	[Fact]
	public void InterstitialsComeAfterTheirCounts()
	{
		ToGameMain();
		// HP of 1e9 keeps taps from killing. The 50th tap brings the first tap ad and the 6th
		// Party tap the first transition ad.
		App.enemyHP = App.EnemyMAXHP = 1e9;
		for (int i = 0; i < 49; i++) Run("tap Bt_Bg");
		Assert.Equal(0, Logged("ShowInterstitial tap_inter"));
		Run("tap Bt_Bg");
		Assert.Equal(1, Logged("ShowInterstitial tap_inter"));

		for (int i = 0; i < 5; i++) Run("tap Bt_Party");
		Assert.Equal(0, Logged("ShowInterstitial trans_inter"));
		Run("tap Bt_Party");
		Assert.Equal(1, Logged("ShowInterstitial trans_inter"));

		Hire(1e9);
		for (int i = 0; i < 2000 && App.floor < 5; i++) Frames(1);
		Assert.Equal(0, Logged("ShowInterstitial floor_inter"));
		// Reaching floor 5 means 4 floors cleared, which is still under the count. At floor 11, 10
		// clears make two floor ads and the counter is back at 0, so the ad comes every 5 floors.
		Assert.Equal(4, PlayerPrefs.GetInt("floor_cnt_0"));
		for (int i = 0; i < 2000 && App.floor < 11; i++) Frames(1);
		Assert.Equal(2, Logged("ShowInterstitial floor_inter"));
		Assert.Equal(0, PlayerPrefs.GetInt("floor_cnt_0"));
		Assert.Equal(1, Logged("ShowInterstitial destroy_inter"));

		//a count missing from the binds keeps its default, not an ad every time
		Start(ServerCopy(dir => {
			string bind = Path.Combine(dir, "bind.txt");
			File.WriteAllLines(bind, File.ReadAllLines(bind).Where(l => !l.StartsWith("tap_interstitial_cnt") && !l.StartsWith("trans_interstitial_cnt")));
		}));
		ToGameMain();
		Run("tap Bt_Bg", "tap Bt_Party", "tap Bt_Party");
		// These counts include the ads logged before the restart, so 1 means the restart's tap and
		// two Party taps showed none.
		Assert.Equal(1, Logged("ShowInterstitial tap_inter"));
		Assert.Equal(1, Logged("ShowInterstitial trans_inter"));
	}

	[Fact]
	public void DialogAnswersWithTheButtonPressed()
	{
		ToGameMain();
		Run("tap Bt_Item", "tap Bt_Close", "tap Bt_Free", "tap Bt_Free_3");
		// The video offer asks yes or no with no close button. No closes it without any call, and
		// Yes logs the limited call.
		Assert.Equal("Watch a video to get 10 chips?", TextOf("Text_Message"));
		Assert.False(Active("Bt_Close"));
		Run("tap Bt_No");
		Assert.False(Active("Text_Message"));
		Assert.Equal(0, Logged("LimitCall"));
		Run("tap Bt_Free_3", "tap Bt_Yes");
		Assert.Equal(1, Logged("[SNSManager] LimitCall RewardVideo"));

		Run("tap Bt_Wall_2");
		// A wall already at its daily limit shows a message with only a close button.
		Assert.Equal("No more videos today." + NL + "Please come back tomorrow.", TextOf("Text_Message"));
		Assert.False(Active("Bt_Yes"));
		Run("tap Bt_Close");
		Assert.False(Active("Text_Message"));
	}

	[Fact]
	public void ChipPurchaseIsRefusedWhenTheBalanceIsShortAndPaidWhenItIsNot()
	{
		ToGameMain();
		bool answer = true;
		// A purchase of 50 from 0 chips is refused; a reward of 60 succeeds. The x3 boost then
		// costs 50, leaving 10, which is still there after a restart.
		ServerManager.instance.ChipAPI("buy", -50, res => answer = res);
		Assert.False(answer);
		Assert.Equal(0, User.chip);
		ServerManager.instance.ChipAPI("reward", 60, res => answer = res);
		Assert.True(answer);
		Run("tap Bt_Item", "tap Bt_Boost", "tap Bt_Free_2");
		Assert.Equal(10, User.chip);
		Assert.Equal(3, App.prodBoostSpeed);
		Start(ServerPath);
		Run("wait 1");
		Assert.Equal(10, User.chip);
	}

	[Fact]
	public void BossTimeoutInALaterLoopGoesBackOneLoop()
	{
		ToGameMain();
		Run("tap Bt_NextStage");
		App.stage = 5;
		App.floor = 10;
		App.LoadFloorData();
		// Loop 1's stage 5 floor 10 is a boss. 31 s outruns the 30 s timer, and the loss goes back
		// to loop 0, floor 1, stage 1.
		Run("wait 31");
		Assert.Equal(new long[] { 0, 1, 1 }, new long[] { App.loopcnt, App.floor, App.stage });
	}
}
