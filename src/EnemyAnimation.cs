/*
 * Drives an enemy's Animator from global game counters. Layer 0 plays the start, end and tapAction
 * states, and layer 1 plays random idle animations picked from an inspector list. Each frame
 * Update compares App.enemyEncountCnt and App.tapCnt with the values it saved on the last frame
 * and reacts to any change; App.isClearAnim forces the end state. Random animations are gated by a
 * flag that RandomAutoAnim clears and LateUpdate restores once the chosen state has left layer 1,
 * plus a five-second cooldown. AnimImageReverse flips the image horizontally against its starting
 * x scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SylaRiaFramework;

public class EnemyAnimation : MonoBehaviour {

	//ステータスの種類を列挙しとく
	private enum CharaStatus {
		start = 0,	//始まり
		wait,		//待ち->タップを受け入れてる時
		tapAction,	//タップのアクション
		end,		//終わり
	}

	Animator animator;				//アニメーターを取得
	Image img;						//インスペクター上のImageコンポーネントを取得

	public string randomAnimNowName;	//現在のランダム演出を文字列型で格納していくための変数
	[Header("アニメーションの名前をインスペクターであらかじめ初期化すること")]
	[SerializeField]
	[Tooltip("アニメーションの名前をインスペクターであらかじめ初期化すること")]
	public List<string> randomAnimNameList = new List<string>();//ランダムアニメのリスト変数

	CharaStatus charaStatus;		//キャラクターのステータスを取得
	bool reverseFlag;				//画像の反転フラグ
	float charaScale_x;				//画像の初期のx方向のスケール値を格納するための変数
	bool	randAnimPlayFlag;		//ランダム演出を再生していいかどうかのフラグ
	float	randAnimCnt;			//ランダム演出を行った時のカウント計測用(連続してランダム演出が発生する事象を防ぐため簡易的に作成。)

	int stagecount;///ステージ遷移のカウント計測用
	int tapcount;	//タップの時の遷移をも使用する可能性があるので用意しておく

	// Use this for initialization
	void Start () {
		//ステータスはstart
		charaStatus = CharaStatus.start;
		animator = GetComponent<Animator>();//アニメーターを init
        img = GetComponent<Image>();//現在のキャラクターの画像を init

		// randomAnimNameList needs at least one entry, or this index throws.
		randomAnimNowName = randomAnimNameList[0];// 初期化

		//画像のスケール値がプラスかマイナスかでで今の画像がどっち向いてるか判別
		//この情報を踏まえて、画像を反転する時のスケール値をプラスマイナスで調整する。
		//(このゲームのキャラは全員同じ方向で作っているためプラス値なら左向き。)
		charaScale_x = img.transform.localScale.x;

		randAnimPlayFlag	= true;
		randAnimCnt			= 0;

		//プラスなら画像そのまま。
		if(charaScale_x > 0){
			reverseFlag = false;
		}else{
			reverseFlag = true;
		}

        //スタート画面の時に実行するアニメーションステータス
		animator.Play("Base.start");	

		//ランダム演出を初期化
		animator.Play("Random.empty");

		stagecount = App.enemyEncountCnt;	//遷移に使用する
		tapcount = App.tapCnt;				//タップで使用する
	}
	
	// Update is called once per frame
	void Update () {
		// The 1.0 is replaced by 99 before use, so a roll passes on about 99% of frames once the
		// flag is set and randAnimCnt has reached five seconds.
		float rand_rate = 1.0f;		//確率代入用の変数として確保(ランダム演出の割合： ランダム値/100？=？%)

		//確率値を入れて、0以下にならないように調整
		rand_rate = 99;
		//ランダム値に達してれば(-1の場合はランダムアニメーションをリストの中から完全ランダムで決める)
		if( randAnimPlayFlag && rand_rate > Random.Range(0f,100f)&& (randAnimCnt >= 5) ){
			RandomAutoAnim();
		}

		//randAnimPlayFlagがtrueになっている場合は必ず計測する。
		if( randAnimPlayFlag ){
			randAnimCnt += Time.deltaTime;
		}

		//アニメーションの状態を確認して待ち状態にする
		if (!animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.end")) &&
			!animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.start")) &&
			!animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.tapAction"))) {

			// Any layer-0 state other than start, end and tapAction counts as waiting, and only a
			// waiting enemy reacts to a tap.
			charaStatus = CharaStatus.wait;
		}

		//ステージクリア時
		if (App.isClearAnim) {
			// While the clear flag stays set, end is started only when layer 0 is not already in
			// it, so it is not restarted every frame.
			if (!animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.end"))) {
				animator.Play("Base.end");				//クリアアニメーション指定
				charaStatus = CharaStatus.end;			//状態をendに変更
			}
		}

		//ステージクリア後
		if(stagecount != App.enemyEncountCnt){
			// A changed encounter count means a new enemy, so start is played unless it is already
			// running.
			if( !animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.start"))){
				animator.Play("Base.start");			//遷移時アニメーション指定
				charaStatus = CharaStatus.start;		//状態をStartに変更
			}
		}

		//ステージクリア後のタップ
		if(tapcount != App.tapCnt && charaStatus == CharaStatus.wait){
			// A tap shows up as a changed App.tapCnt. Taps during start, end or tapAction are
			// dropped, because the saved count is refreshed below either way.
			if( !animator.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(Animator.StringToHash("Base.tapAction"))){
				animator.Play("Base.tapAction");		//タップ時アニメーション指定
				charaStatus = CharaStatus.tapAction;	//状態をTappingに変更
			}
		}

		// Saving the counts after every check makes each change trigger at most once.
		stagecount = App.enemyEncountCnt;					//カウントを最新に更新
		tapcount = App.tapCnt;								//カウントを最新に更新
	}

	//最後の最後に計算
	void LateUpdate(){
		//ランダム演出が終わっていたら再生フラグを戻す
		if (!animator.GetCurrentAnimatorStateInfo(1).IsName(randomAnimNowName) && !randAnimPlayFlag) {
			// The flag comes back only after the chosen animation has left layer 1, so a new
			// random pick waits for the current one to finish.
			randAnimPlayFlag	= true;
		}
	}

	//演出を再生
	private void RandomAutoAnim(int num = -1) {
		if( num == -1 ){
			// The integer Random.Range leaves out the max, so the index falls in [0, Count).
			num = Random.Range(0,randomAnimNameList.Count);
		}
		randomAnimNowName = randomAnimNameList[num];

        //別の演出を行っていなければ演出を行う
		if (!animator.GetCurrentAnimatorStateInfo(1).IsName(randomAnimNowName)){
            animator.Play(randomAnimNowName);										//ランダム演出を再生
		}

        //演出再生と同時に再生フラグをオフ
		randAnimPlayFlag  = false;
		// Resetting the cooldown here means the next pick needs the current animation to end and
		// another five seconds to pass.
		randAnimCnt		  = 0;
	}

    //キャラのスケールを変更する関数。反転用
    public void AnimImageReverse(int flag) {

        // Any nonzero flag flips the image. The flipped x is the negated starting scale, so
        // repeated calls do not compound.
        switch (flag) {
        case 0:
            reverseFlag = false;	//flagが0、もとに戻す
            break;
        default:
            reverseFlag = true;		//flagが1、反転させる
            break;
        }

        Vector3 scale = img.transform.localScale;				//現在のスケールを取得
        if (reverseFlag) {									//反転させるなら
            scale.x = -charaScale_x;							//xを-にして反転
        } else {
            scale.x = charaScale_x;							//xを+にして反転を戻す
        }
        img.transform.localScale = scale;						//キャラクターに反映
    }
}
