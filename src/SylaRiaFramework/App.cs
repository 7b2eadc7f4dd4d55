using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SylaRiaFramework
{
	/// <summary>
	/// ゲームの状態
	/// </summary>
	public class App
	{
		//テーブル
		public static string[][] chara;
		public static string[][] item;
		public static string[][] stagedata;
		public static Dictionary<string, float> num;
		static readonly Dictionary<string, string> lang = new Dictionary<string, string>();

		//進行
		public static long floor;
		public static int stage;
		public static int loopcnt;
		public static int stageMax;
		public static double prod;
		public static int winCnt;
		public static int tapCnt;
		public static int[] charaNum;
		public static double[] charaSpeed;
		public static int[] itemNum;
		public static bool[] isTutorial;
		public static bool[] isAnnotation;
		public static int touchID;
		public static int spAttackID;
		public static int backgroundID;
		public static float spAttackTimer;
		public static float spAttackMax;

		//敵
		public static double enemyHP;
		public static double EnemyMAXHP;
		public static double enemyGold;
		public static int enemyEvo;
		public static int enemyID;
		public static float enemyX;
		public static float enemyY;
		public static float enemySize;
		public static int enemyEncountCnt;

		//ボスタイマー
		public static double friendHP;
		public static double FriendMAXHP;

		//ダメージ
		public static double touchPower;
		public static double prodSpeed;
		public static double prodBoostSpeed;
		public static float boostTimer;
		public static double highDamage;
		public static bool isUpdatedCharaSpeed;
		public static bool isNegativeFeedBack;
		public static bool upHPflag;

		//演出
		public static bool isClearAnim;
		public static bool isGameOverAnim;
		public static bool isCoinGetAnim;
		public static bool isEffectAnim;
		public static bool isRetryStageAnim;
		public static bool isTouchAble;
		public static bool isTouchAnim;
		public static bool isTouchClock;
		public static GameObject nowPopupObj;

		static readonly string[] units = { "", "K", "M", "B", "T" };

		//ステージ画像と敵画像の数 (0にはしない)
		public static int stageImageMaxNum { get { return Math.Max(1, (int)GetNum("stage_image_max_num")); } }
		public static int enemyImageMaxNum { get { return Math.Max(1, (int)GetNum("enemy_image_max_num")); } }

		/// <summary>
		/// A missing key gives 0; num must be assigned before the first call, or TryGetValue on
		/// null throws.
		/// </summary>
		static float GetNum(string key)
		{
			float value = 0f;
			num.TryGetValue(key, out value);
			return value;
		}

		public static string GetLang(string key)
		{
			string value;
			// An unknown key gives an empty string, so Rep removes that %key% token instead of
			// leaving it.
			return lang.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void UpdateLang(string key, string value)
		{
			lang[key] = value;
		}

		//テキスト中の%key%を言語テーブルの文字列にする
		public static string Rep(string text)
		{
			// Only word characters may sit between the percent signs, so "%title% 50%" becomes the
			// title text plus " 50%", and "%a b%" is left as is.
			return Regex.Replace(text, "%(\\w+)%", m => GetLang(m.Groups[1].Value));
		}

		//敵にダメージ。倒したらtrue
		public static bool AddDamage(double delta)
		{
			// Damage is passed as a negative delta. Overkill clamps HP to 0. A call while HP is
			// already 0 returns true and counts another win.
			enemyHP += delta;
			if (enemyHP > 0) {
				return false;
			}
			enemyHP = 0;
			winCnt++;
			return true;
		}

		//ボスタイマーを進める。時間切れならtrue
		public static bool AddHurt(double delta)
		{
			// Same sign rule as AddDamage: pass a negative delta to run the timer down.
			friendHP += delta;
			if (friendHP > 0) {
				return false;
			}
			friendHP = 0;
			return true;
		}

		public static void AddProd(double gold)
		{
			prod += gold;
		}

		//ステージの敵データを読む。体力は周回ごとに増える
		public static void LoadFloorData()
		{
			string[] data = stagedata[stage];
			// A failed parse leaves 0, which gives an enemy with no HP.
			double.TryParse(data[1], out EnemyMAXHP);
			// Example: base 1000, rate 1.5, loopcnt 2 gives 2250. A missing rate reads as 0: Pow
			// gives 1 on loop 0 and 0 on every later loop.
			EnemyMAXHP *= Math.Pow(GetNum("loop_hp_rate"), loopcnt);
			enemyHP = EnemyMAXHP;
			double.TryParse(data[2], out enemyGold);
			int.TryParse(data[3], out enemyEvo);
			int.TryParse(data[4], out enemyID);
			float.TryParse(data[5], out enemyX);
			float.TryParse(data[6], out enemyY);
			// This counts loads, not kills.
			enemyEncountCnt++;
		}

		//大きい数は単位をつけて短くする
		public static string FormatDoubleUnit(double value, bool isDecimal = true)
		{
			int unit = 0;
			// Example: 1234567 gives "1.23M". Scaling stops at "T", so 5e15 gives "5000T".
			// isDecimal only matters below 1000.
			while (Math.Abs(value) >= 1000 && unit < units.Length - 1) {
				value /= 1000;
				unit++;
			}
			return value.ToString(unit > 0 || isDecimal ? "0.##" : "0") + units[unit];
		}

		//キャラのレベルから進化段階 (1〜3)
		public static int JudgeCharaEvo(int index)
		{
			// The higher threshold is tested first so it wins. Missing keys read as 0, which makes
			// every level stage 3.
			if (charaNum[index] >= GetNum("chara_evo_3_level")) {
				return 3;
			}
			if (charaNum[index] >= GetNum("chara_evo_2_level")) {
				return 2;
			}
			return 1;
		}
	}
}
