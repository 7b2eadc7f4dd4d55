/*
 * Drives the main battle screen. Start caches UI pieces and the enemy's UtilAnimation components,
 * keyed by animName. Each frame, Update copies game state from SylaRiaFramework.App into the
 * texts, HP gauge and boss timer, and picks the enemy animation from isClearAnim and isTouchClock.
 * When enemyEncountCnt changes, or OnRecieve gets "OnUpdateEnemy", EnemyImageSet works out the
 * sprite path from loopcnt; OnUpdateEnemy also rebuilds the animation commands and the background.
 * The dictionary needs entries named "Normal", "Damage" and "Destroy", otherwise the lookups
 * throw.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainView : MonoBehaviour, IRecieverMessage {
	
	//画像取得
	private GameObject Img_Enemy;
	private GameObject Bt_Bg;

	/// <summary>
	/// Keyed by each component's animName; if two components share a name, Add throws in Start.
	/// </summary>
	private Dictionary<string, UtilAnimation> Img_Enemy_Anim;
	
	//UI取得
	private Text uiText_Stage;
	private Text uiText_Floor;
	private Text uiText_Coin;
	private Text uiText_TapDamage;
	private Text uiText_Dps;
	private Image uiImg_Gage;
	private Text uiText_HP;
	private Image uiImg_BossTimer;
	private Text uiText_BossTimer;
	private GameObject Root5;

	private Image uiImageEnemy;
	private Text uiTextTouch;

	//敵画像用変数
	private  int nowStage;
	private int enemyNumber;		
	private string imagepath;
	private string imagepath2;
	/// <summary>
	/// Holds the enemyEncountCnt seen on the last frame, so Update can tell when a new enemy has
	/// appeared.
	/// </summary>
	private int stagecount;

	public void OnRecieve(string callFuncName, GameObject sender, string param) {

		Debug.Log("OnRecieve :" + callFuncName);
		
		//表示アップデート
		if (callFuncName == "OnUpdateEnemy") {
			OnUpdateEnemy();
		}
	}

	void Start() {
		//画像取得
		Img_Enemy = transform.FindDeep("Img_Enemy");
		Bt_Bg = transform.FindDeep("Bt_Bg");
		UtilAnimation[] anims = Img_Enemy.GetComponents<UtilAnimation>();
		
		Img_Enemy_Anim = new Dictionary<string, UtilAnimation>();
		
		for (int i = 0; i < anims.Length; i++) {
			Img_Enemy_Anim.Add(anims[i].animName, anims[i]);
		}
		
		//ステージ名
		uiText_Stage = transform.FindDeep("Text_Stage").GetComponent<Text>();
		//ステージ階層表記
		uiText_Floor = transform.FindDeep("Text_Floor").GetComponent<Text>();
		//コイン
		uiText_Coin = transform.FindDeep("Text_Coin").GetComponent<Text>();
		//タップダメージ
		uiText_TapDamage = transform.FindDeep("Text_TapDamage").GetComponent<Text>();
		//DPS
		uiText_Dps = transform.FindDeep("Text_Dps").GetComponent<Text>();
		//ゲージ
		uiImg_Gage = transform.FindDeep("Img_Gage").GetComponent<Image>();
		//数値
		uiText_HP = transform.FindDeep("Text_HP").GetComponent<Text>();
		//タイマー親オブジェクト
		Root5 = transform.FindDeep("Root_5");
		//ボスのタイマー
		uiText_BossTimer = Root5.transform.FindDeep("Text_Timer").GetComponent<Text>();

		uiImageEnemy =Img_Enemy.GetComponent<Image>();
		
		EnemyImageSet();

		// The "_1_0" suffix is the first frame of the Normal sequence built in OnUpdateEnemy.
		uiImageEnemy.sprite = Resources.Load<Sprite>(imagepath + "_1_0");

		//ほんとはloopcnt使いたいんだけど、値が飛ぶ（20くらい進む）ので今回のところはしょうがなくこの値を使う
		stagecount = SylaRiaFramework.App.enemyEncountCnt;
	}

	void Update() {


		if(uiImageEnemy != null && uiImageEnemy.sprite != null){
			// Forces an opaque white tint on every frame that has a sprite.
			uiImageEnemy.color = new Color(1, 1, 1, 1);
		}

		// The clear animation takes priority over a touch. The touch flag is reset here, so one
		// tap starts Damage once, and its command list ends by changing back to Normal.
		if (SylaRiaFramework.App.isClearAnim) {
			Img_Enemy_Anim["Normal"].isAnimating = false;
			Img_Enemy_Anim["Damage"].isAnimating = false;
			Img_Enemy_Anim["Destroy"].isAnimating = true;

		} else if (SylaRiaFramework.App.isTouchClock) {
			Img_Enemy_Anim["Normal"].isAnimating = false;
			Img_Enemy_Anim["Damage"].isAnimating = true;
			Img_Enemy_Anim["Destroy"].isAnimating = false;
			SylaRiaFramework.App.isTouchClock = false;
		}

		//現在表示しているステージ名
		uiText_Stage.text = "Stage " + (SylaRiaFramework.App.loopcnt + 1);

		// The floor counter appears only on the last stage or beyond, as stage over the number of
		// stagedata rows minus one.
		if (SylaRiaFramework.App.loopcnt + 1 >= SylaRiaFramework.App.stageMax) {
			uiText_Floor.text = string.Empty + SylaRiaFramework.App.stage + "/" + (SylaRiaFramework.App.stagedata.GetLength(0) - 1) + "F";
		} else {
			uiText_Floor.text = string.Empty;
		}

		uiText_Coin.text = SylaRiaFramework.App.GetLang("prod_name") + ":" + System.Environment.NewLine + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.prod, false) + SylaRiaFramework.App.GetLang("prod_unit");
		uiText_TapDamage.text = SylaRiaFramework.App.GetLang("touchpower") + ":" + System.Environment.NewLine + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.touchPower, false);

		//DPS表示
		if (SylaRiaFramework.App.boostTimer > 0) {
			uiText_Dps.text = SylaRiaFramework.App.GetLang("dps") + ":" + SylaRiaFramework.App.prodBoostSpeed + "倍" + System.Environment.NewLine + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.prodSpeed, false);
		} else {
			uiText_Dps.text = SylaRiaFramework.App.GetLang("dps") + ":" + System.Environment.NewLine + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.prodSpeed, false);
		}

		//敵ゲージ
		if (SylaRiaFramework.App.EnemyMAXHP < 1) {
			uiImg_Gage.fillAmount = 1;
		} else if (SylaRiaFramework.App.enemyHP < 1L) {
			uiImg_Gage.fillAmount = 0;
		} else {
			float hp =  (float)(SylaRiaFramework.App.enemyHP / SylaRiaFramework.App.EnemyMAXHP); //体力を計算する値
			hp = Mathf.Clamp01(hp);
			uiImg_Gage.fillAmount = hp;
		}

		if(uiText_HP !=null){
			uiText_HP.text = string.Empty + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.enemyHP, false) + "/" + SylaRiaFramework.App.FormatDoubleUnit(SylaRiaFramework.App.EnemyMAXHP, false);
		}

		//ボスならタイマー表示
		if (SylaRiaFramework.App.enemyEvo >= 1) {
			Root5.SetActive(true);
			uiText_BossTimer.text = string.Empty + SylaRiaFramework.App.friendHP.ToString("0.0") + " Sec";
		} else {
			Root5.SetActive(false);
		}

		//イメージを変更するかどうか（エンカウント数が変わっていたら画像変更）
		if(stagecount != SylaRiaFramework.App.enemyEncountCnt ){
			EnemyImageSet();
			uiImageEnemy.sprite = Resources.Load<Sprite>(imagepath + "_1_0");
		}

		stagecount = SylaRiaFramework.App.enemyEncountCnt;

	}

	/// <summary>
	/// 敵画像のパスを設定する
	/// </summary>
	private void EnemyImageSet(){

		// With loopcnt 7 and stageImageMaxNum 5, nowStage is 7 % 5 + 1 = 3. With enemyImageMaxNum
		// 4, enemyNumber is 7 % 4 + 1 = 4. A zero maximum would throw a divide-by-zero.
		nowStage = SylaRiaFramework.App.loopcnt % SylaRiaFramework.App.stageImageMaxNum + 1;
		enemyNumber = SylaRiaFramework.App.loopcnt % SylaRiaFramework.App.enemyImageMaxNum + 1;

		//パス設定

		//ノーマルサイズ用
        imagepath = "Image/boss/chara" + enemyNumber + "/" + enemyNumber + "chara" + 1;

		//大きいサイズ用
		imagepath2 = "Image/boss/chara" + enemyNumber + "/" + enemyNumber + "chara" + 1;

	}

	/// <summary>
	/// 敵の表示を更新する
	/// </summary>
	private void OnUpdateEnemy() {
	
		// Clears any pending touch so the swap does not start Damage on the new enemy.
		SylaRiaFramework.App.isTouchClock = false;

		EnemyImageSet();

		// The enemy is placed at the game's coordinates, raised by 70 local units.
		Img_Enemy.transform.localPosition =new Vector3(SylaRiaFramework.App.enemyX,SylaRiaFramework.App.enemyY+70,0);

		Debug.Log("App.enemyID" + SylaRiaFramework.App.enemyID);
		Debug.Log("enemyNumber" + enemyNumber);
		Debug.Log("App.loopcnt" + SylaRiaFramework.App.loopcnt);
		Debug.Log("App.stagedata.GetLength (0)" + SylaRiaFramework.App.stagedata.GetLength(0));	       
				
        // Each list gives a per-frame interval in seconds, then sprite paths. Suffix _1 is idle,
        // _3 is damage and _2 is destroy, and the last two end with "change,Normal".
        string[] animNormal = new string[]{"interval,0.5",
															"sprite," + imagepath + "_1_0",
															"sprite," + imagepath + "_1_1"};
		
		string[] animDamage = new string[]{"interval,0.2",
			"sprite," + imagepath + "_3_0",
			"sprite," + imagepath + "_3_1",
			"change,Normal"};
		
		string[] animDestroy = new string[]{"interval,0.15",
			"sprite," + imagepath + "_2_0",
			"sprite," + imagepath + "_2_1",
			"sprite," + imagepath + "_2_2",
			"sprite," + imagepath + "_2_3",
					 						"change,Normal"};
		
		Img_Enemy_Anim["Normal"].command = animNormal;
		Img_Enemy_Anim["Damage"].command = animDamage;
		Img_Enemy_Anim["Destroy"].command = animDestroy;
		// Only Normal is started, so the new enemy begins in its idle loop.
		Img_Enemy_Anim["Normal"].isAnimating = true;
		Img_Enemy_Anim["Damage"].isAnimating = false;
		Img_Enemy_Anim["Destroy"].isAnimating = false;

		

		//背景を変更
		Image enemyimage = Bt_Bg.GetComponent<Image>();

		// Stage 1 loads its background from Resources; other stages use Util.GetSprite with a
		// two-digit name, so nowStage 3 gives "stage/Stage03.png".
		if (nowStage == 1) {
			enemyimage.sprite = UnityEngine.Resources.Load<Sprite>("Image/stage/Stage01");
		} else {
			enemyimage.sprite = SylaRiaFramework.Util.GetSprite(string.Format("stage/Stage{0:D2}.png", nowStage));
		}
	}
}
