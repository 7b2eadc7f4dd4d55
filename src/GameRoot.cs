/*
 * Runs the idle battle loop: each frame it rebuilds the cached damage rate, counts down the boost,
 * drains the enemy's HP and, for bosses, the player's timer. When a flag from those updates is set
 * it plays the win or loss sequence. A win awards gold, shows interstitials by floor range and win
 * count, fires tracking events and advances stage, floor and loop. A loss sends the player back
 * one loop or to floor 1. State is shared through the static App fields, saved with User.Save, and
 * the view is refreshed with an "OnUpdateEnemy" message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SylaRiaFramework;

/// <summary>
/// Game root.
/// </summary>
public class GameRoot : MonoBehaviour
{
	/// <summary>
	/// The loserewardvideocnt ... 敗北リワード広告の視聴回数
	/// </summary>
	static int loseRewardVideoCnt = 0;
	/// <summary>
	/// Stays false until Start has parsed the server settings, so Update does nothing before the
	/// interstitial tables exist.
	/// </summary>
	bool isGameRoot = false;
	float timerClear = 0f;

	/// <summary>
	/// Flat pairs of inclusive floor bounds: entry i covers floorRange[i*2] through
	/// floorRange[i*2+1], e.g. "1-10|11-50" gives {1,10,11,50}.
	/// </summary>
	int[] floorRange;
	int[] floorCntMAX;
	/// <summary>
	/// Wins counted per range and kept in PlayerPrefs under "floor_cnt_" + index; floorCntMAX holds
	/// the count that triggers an ad.
	/// </summary>
	int[] floorCnt;
	bool isGoldEffect = false;
	int goldEffectCnt = 0;
	int goldEffectMax = 2;
	public UtilPrefabPool Effect_Gold;

	/// <summary>
	/// Start() is called just after any of the Awake() methods is called.
	/// </summary>
	void Start()
	{
		//interstitialを、何週回ったら出すのかの、情報を取得する
		string[] stringWeeks = Server.GetBind("floor_interstitial_range", 0).Split("|"[0]);
		floorRange = new int [stringWeeks.Length * 2];
		for (int i = 0; i < stringWeeks.Length; i++)
		{
			// Empty segments, such as one after a trailing "|", leave that pair at 0-0.
			if (stringWeeks[i] == string.Empty)
			{
				continue;
			}
			string[] tmp = stringWeeks[i].Split("-"[0]);
			floorRange[i * 2] = int.Parse(tmp[0]);
			floorRange[i * 2 + 1] = int.Parse(tmp[1]);
		}
		stringWeeks = Server.GetBind("floor_interstitial_cnt", 0).Split("|"[0]);
		floorCnt = new int [stringWeeks.Length];
		floorCntMAX = new int [stringWeeks.Length];
		for (int i = 0; i < stringWeeks.Length; i++)
		{
			if (stringWeeks[i] == string.Empty)
			{
				continue;
			}
			floorCntMAX[i] = int.Parse(stringWeeks[i]);

			// Counters are restored from PlayerPrefs so that interstitial pacing carries over
			// between sessions.
			if (PlayerPrefs.HasKey("floor_cnt_" + i) == true)
			{
				floorCnt[i] = PlayerPrefs.GetInt("floor_cnt_" + i);
			}
			else
			{
				floorCnt[i] = 0;
			}
		}

		ExecuteEvents.Execute<IRecieverMessage>(
			transform.FindDeep("MainView"),
			null,
			(recieveTarget, y) =>
			{
				recieveTarget.OnRecieve(
					"OnUpdateEnemy",
					this.gameObject);
			});

		isGameRoot = true;

		if (PlayerPrefs.HasKey("tutorial_progress") == false || PlayerPrefs.GetInt("tutorial_progress") < 1)
		{
			PlayerPrefs.SetInt("tutorial_progress", 1);
			ExecuteEvents.Execute<IRecieverMessage>(
				transform.gameObject,
				null,
				(recieveTarget, y) =>
				{
					recieveTarget.OnRecieve(
						"OnTutorialView",
						this.gameObject,
						"1");
				});
		}
	}

	/// <summary>
	/// Update() is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
		if (isGameRoot == false)
		{
			return;
		}

		//プロダクションの更新
		UpdateProdSpeed();

		//ブーストの更新
		UpdateBoost();

		// Touch is re-enabled every frame and only turned off while the clear or game-over
		// sequence runs.
		App.isTouchAble = true;

		//左側のアニメーション中は画面をタッチできなくする。
		if (App.isClearAnim == true)
		{
			App.isTouchAble = false;
			ClearAnimation();
			return;
		}

		if (App.isGameOverAnim == true)
		{
			App.isTouchAble = false;
			GameOverAnimation();
			return;
		}

		//右側の敵キャラダメージ処理
		UpdateEnemyHP();

		//左側の味方キャラダメージ処理
		UpdateFriendHP();
	}

	void GameOverAnimation()
	{
		// A missing or non-numeric "boss_timer" falls back to 30, which becomes the player's full
		// HP.
		if (double.TryParse(Server.GetBind("boss_timer", 0), out App.FriendMAXHP) == false)
		{
			//失敗したらデフォルト値
			App.FriendMAXHP = 30;
		}
		App.friendHP = App.FriendMAXHP;
		timerClear = 0f;
		App.isCoinGetAnim = false;
		App.isClearAnim = false;
		App.isEffectAnim = false;

		//敗北した回数だけリワードを増やす。
		loseRewardVideoCnt++;

		long debugFloor = 0;
		long.TryParse(Server.GetBind("debug_warp_at_floor", 0), out debugFloor);
		Debug.Log("floor:" + App.floor + "/debug_warp_at_floor:" + Server.GetBind("debug_warp_at_floor", 0));

		//ゲームオーバーのときのストーリー処理
		if (App.floor == debugFloor)
		{
			Debug.Log("** DebugPoint ** floor:" + App.floor);
			//アプリの設定をセーブデータに転送する
			UserDataManager.instance.UserToApp();

			long.TryParse(Server.GetBind("debug_warp_goto_floor", 0), out App.floor);
			App.stage = 1;
			// One loop spans stagedata length minus one floors, so the loop index is the floor
			// divided by that span.
			App.loopcnt = (int)(App.floor / (App.stagedata.GetLength(0) - 1));
			double.TryParse(Server.GetBind("debug_warp_getE", 0), out App.prod);

			//アプリの設定をセーブデータに転送する
			UserDataManager.instance.AppToUser();
			Debug.Log("** /DebugPoint **");
		}
		else
		{
			if (App.loopcnt > 0)
			{
				App.loopcnt--;
				App.stage = 1;
				// Integer division rounds down to the start of the current loop, then steps back
				// one loop. With a span of 10, floor 25 gives 24/10*10 = 20, then 20 - 10 + 1 =
				// 11, the first floor of the previous loop.
				App.floor = ((App.floor - 1) / (App.stagedata.GetLength(0) - 1)) * (App.stagedata.GetLength(0) - 1) - (App.stagedata.GetLength(0) - 1) + 1;
			}
			else
			{
				App.stage = 1;
				App.floor = 1;
			}
		}

		App.isGameOverAnim = false;
		App.isRetryStageAnim = false;
		// LoadFloorData has to run after floor and stage are final, and the save comes after it.
		App.LoadFloorData();
		UserDataManager.instance.AppToUser();
		User.Save(false);

		ExecuteEvents.Execute<IRecieverMessage>(
			transform.FindDeep("MainView"),
			null,
			(recieveTarget, y) =>
			{
				recieveTarget.OnRecieve(
					"OnUpdateEnemy",
					this.gameObject);
			});


	}

	/// <summary>
	/// 敵キャラを倒したときのアニメーション
	/// </summary>
	void ClearAnimation()
	{
		//初期化処理
		if (isGoldEffect == false)
		{
			// The effect count is fixed once per win, when this first runs.
			isGoldEffect = true;
			goldEffectCnt = 0;
			if (App.enemyEvo >= 1)
			{
				//ボスを倒したときは多めにエフェクトを出す
				goldEffectMax = Random.Range(5, 6);
			}
			else
			{
				goldEffectMax = Random.Range(1, 2);
			}
		}

		//Effect_GoldからEffect_Shineを何個か生成して周りに飛ばす
		if (goldEffectCnt < goldEffectMax)
		{
			// At most one gold effect is spawned per frame until goldEffectMax is reached.
			GameObject obj = Effect_Gold.GetInstance();
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			goldEffectCnt++;
		}

		timerClear += Time.deltaTime;

		// Rewards and the floor advance are applied once, about one second after the enemy falls.
		if (timerClear > 1f)
		{
			//Effect_Goldの生成をストップし
			isGoldEffect = false;
			//ゴールドを加算する
			App.AddProd(App.enemyGold);

			//敵キャラを倒す
			if (double.TryParse(Server.GetBind("boss_timer", 0), out App.FriendMAXHP) == false)
			{
				//失敗したらデフォルト値
				App.FriendMAXHP = 30;
			}
			App.friendHP = App.FriendMAXHP;
			timerClear = 0f;
			App.isCoinGetAnim = false;
			App.isClearAnim = false;
			App.isEffectAnim = false;
			//チュートリアル2
			if (PlayerPrefs.HasKey("tutorial_progress") == false || PlayerPrefs.GetInt("tutorial_progress") < 3)
			{
				PlayerPrefs.SetInt("tutorial_progress", 3);
				ExecuteEvents.Execute<IRecieverMessage>(
					transform.gameObject,
					null,
					(recieveTarget, y) =>
					{
						recieveTarget.OnRecieve(
							"OnTutorialView",
							this.gameObject,
							"2");
					});
			}

			if (Server.GetBind("admode_inter", 0) == "1")
			{
				// The range table must hold at least as many pairs as there are counters, because
				// each counter reads floorRange[i*2] and floorRange[i*2+1].
				for (int i = 0; i < floorCnt.Length; i++)
				{
					Debug.Log(string.Format("floor_range_inter:{0} <= {1} <= {2}", floorRange[i * 2], App.floor, floorRange[i * 2 + 1]));
					if (floorRange[i * 2] <= App.floor && App.floor <= floorRange[i * 2 + 1])
					{
						floorCnt[i] += 1;
						Debug.Log(string.Format("floor_range_cnt:{0} >= {1}", floorCnt[i], floorCntMAX[i]));
						// The counter is reset to 0 when it reaches its maximum, so the ad shows
						// on every floorCntMAX-th win within the range.
						if (floorCnt[i] >= floorCntMAX[i])
						{
							floorCnt[i] = 0;

							if (AdManager.ins != null)
							{
								AdManager.ins.ShowInterstitial("floor_inter");
							}
						}
						PlayerPrefs.SetInt("floor_cnt_" + i, floorCnt[i]);
					}
				}

				//オーブ破壊回数ごとにインターステーションを実行する
				int eventInterval = 10;
				// Missing, unparsable or non-positive values fall back to 10. The ad then shows
				// whenever winCnt is a multiple, e.g. wins 10, 20 and 30.
				if (int.TryParse(Server.GetBind("destroy_interval_interstitial_cnt", 0), out eventInterval) == false || eventInterval <= 0)
				{
					eventInterval = 10;
				}
				if ((App.winCnt % eventInterval) == 0)
				{
					if (AdManager.ins != null)
					{
						AdManager.ins.ShowInterstitial("destroy_inter");
					}
				}
			}

			//careward
			if (Server.GetBind("is_careward_cpa", 0) == "1")
			{
				Debug.Log("careward:" + Server.GetBind("careward_stage", 0) + "/" + App.floor);
				if (long.Parse(Server.GetBind("careward_stage", 0)) == App.floor)
				{
					IDManager.instance.EndTracking(1, (int)App.floor,
						() =>
						{
							//CPA発行
							AD_IGAWorks.instance.FirstTimeExperience("NotifyPid");
						});

				}
			}
			//tapjoy
			if (Server.GetBind("is_tapjoy_cpe", 0) == "1")
			{
				Debug.Log("tapjoy:" + Server.GetBind("tapjoy_stage_cpe", 0) + "/" + App.floor);
				if (long.Parse(Server.GetBind("tapjoy_stage_cpe", 0)) == App.floor)
				{
					IDManager.instance.EndTracking(2, (int)App.floor,
						() =>
						{
							//CPA発行
							TapjoyLib.instance.NotifyPid(Server.GetBind("tapjoy_stage_cpe_id", 0));
						});

				}
			}

			//レビュー用のストーリーステージ
			ReviewManager.instance.CheckPoint_Stage(App.floor);
			Debug.Log(App.loopcnt + "/" + App.stageMax);
			// The floor only advances on the furthest loop reached. On an earlier loop the same
			// floor is replayed.
			if (App.loopcnt + 1 >= App.stageMax)
			{
				// At the last stage of a loop, stage is set to 0 and loopcnt is raised, so the
				// increment below makes it stage 1. With a span of 10, stage 10 on floor 10
				// becomes stage 1 on floor 11.
				if (App.stage >= App.stagedata.GetLength(0) - 1)
				{
					App.stage = 0;
					App.loopcnt++;
					if (App.stageMax < (App.loopcnt + 1))
					{
						App.stageMax = App.loopcnt + 1;
					}
				}

				App.stage++;
				App.floor++;
			}

			//不足しているなら敵データを補給する
			App.LoadFloorData();

			UserDataManager.instance.AppToUser();
			User.Save(false);
			ExecuteEvents.Execute<IRecieverMessage>(
				transform.FindDeep("MainView"),
				null,
				(recieveTarget, y) =>
				{
					recieveTarget.OnRecieve(
						"OnUpdateEnemy",
						this.gameObject);
				});
		}
	}


	/// <summary>
	/// 時間制限の更新
	/// </summary>
	void UpdateBoost()
	{
		//ブーストが残っているなら減らす
		if (App.boostTimer > 0f)
		{
			// When the boost runs out, the multiplier goes back to 1 and the cache flag is
			// cleared. Because Update calls UpdateProdSpeed before this, the rate is rebuilt on
			// the next frame.
			App.boostTimer -= Time.deltaTime;
			if (App.boostTimer <= 0f)
			{
				App.isUpdatedCharaSpeed = false;
				App.prodBoostSpeed = 1;
			}
		}
	}

	/// <summary>
	/// 1秒あたりのダメージ量設定（全キャラスピードの更新）
	/// </summary>
	void UpdateProdSpeed()
	{
		// The summed speed is cached and recomputed only after something clears
		// isUpdatedCharaSpeed.
		if (App.isUpdatedCharaSpeed == true)
		{
			return;
		}

		//アイテムに比例してスピードアップする
		double speed = 0;

		//味方キャラのスピードを足し算する
		for (int c = 1; c < App.charaSpeed.Length; c++)
		{
			if (App.charaSpeed[c] <= 0)
			{
				continue;
			}
			speed += App.charaSpeed[c];
		}

		//倍率計算する
		App.prodSpeed = speed * App.prodBoostSpeed;

		App.isUpdatedCharaSpeed = true;
	}

	/// <summary>
	/// 味方に、体力を加算する
	/// </summary>
	void UpdateFriendHP()
	{
		//広告を見ている時間は動かさない
		if (AdManager.IsLockingNoAD() == true)
		{
			return;
		}

		//繁忙状態なら止める
		if (IndicatorManager.instance.IsShowing() == true)
		{
			return;
		}

		// Only bosses (enemyEvo of 1 or more) drain the player's timer. AddHurt's result becomes
		// the game-over flag.
		if (App.enemyEvo >= 1)
		{
			App.isGameOverAnim = App.AddHurt(-Time.deltaTime);
		}
	}

	/// <summary>
	/// ダメージ量を加味して敵キャラの体力を更新する
	/// </summary>
	void UpdateEnemyHP()
	{
		//広告を見ている時間は倒さない
		if (AdManager.IsLockingNoAD() == true)
		{
			return;
		}

		//繁忙状態なら止める
		if (IndicatorManager.instance.IsShowing() == true)
		{
			return;
		}

		//ダメージ
		double hitdamage = App.prodSpeed * Time.deltaTime;
		App.isClearAnim = App.AddDamage(-hitdamage);
		// highDamage records the largest single-frame hit, which depends on frame length as well
		// as speed.
		if (hitdamage > App.highDamage)
		{
			App.highDamage = hitdamage;
		}


	}
}
