/*
 * Keeps a shadow Image under an enemy object. Every frame it moves to the enemy's x plus an offset
 * and copies the color of the enemy's SpriteRenderer or Image. If the enemy, its renderer or its
 * sprite is missing, the shadow turns fully transparent instead.
 */
using UnityEngine;
using UnityEngine.UI;

//影の描画・更新するためのクラス
public class Shadow : MonoBehaviour {
	//初期化フラグ
	public bool		initFlag;

	//親キャラを渡すための変数
	[SerializeField]
	[Tooltip("キャラをここにあらかじめセット")]
	public GameObject  enemy;

	//自分自身の画像コンポーネントを取得する用(透過とかに使用)
    private Image	img;
	public Vector3	setPos;

	//後は調整用の変数宣言
	[SerializeField]
	[Tooltip("敵キャラのX座標からどれだけずらした位置に表示するかセッティング")]
	private float posOffset_X;
	[SerializeField]
	[Tooltip("敵キャラのY座標からどれだけずらした位置に表示するかセッティング")]
	private float posOffset_Y;
	[SerializeField]
	[Tooltip("ここにチェックがついていると、Y座標がロックされます")]
	public bool posY_Lock;
	// Use this for initialization
	void Start () {
		//情報の取得(エネミーは取得が必要ないので省いておく)
		img = GetComponent<Image>();

		//エネミーに情報がもしかしたらないかもしれないので、それぞれの判定をしておく
		//どちらかなかったら、自分自身だけ判定しておしまい。
		if(enemy == null || null == img){
			// With no enemy or no Image, initFlag stays false, so Update does nothing after this
			// one color pass.
			GetColorLink();
			return;
		}

		//エネミーに関する情報を取得しておく
		GetEnemyPos();
		// 影の色にエネミー情報を格納しておく・変わる事もあるので常に変更する。
		GetColorLink();

		//おぶジェクトに対して座標を反映しておく
		transform.position = setPos;
		// The lock is set after the first placement, so from then on every Update keeps y as it
		// was in Start.
		posY_Lock = true;	//影のY座標は動かさないで置く
		//最後にフラグ初期化
		initFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!initFlag)	return;	//初期化に失敗してる場合はここで終わらせておく

		//エネミーのポジションと現在のオフセット分位置を取得しておく
		GetEnemyPos();
		// 影の色にエネミー情報を格納しておく・変わる事もあるので常に変更する。
		GetColorLink();
		//おぶジェクトに対して座標を反映しておく
		transform.position = setPos;
	}

	//Posの初期化時に呼び出す
	void GetEnemyPos(){
		setPos.x = enemy.transform.position.x + posOffset_X;
		if(!posY_Lock)
			setPos.y = enemy.transform.position.y + posOffset_Y;
		// z keeps the shadow's own depth, not the enemy's.
		setPos.z = transform.position.z;
	}

	//影の画像を設定する
	void GetColorLink(){

		//エネミーか自分の画像が無い場合は影を消しておしまい
		if (enemy == null || img == null){
			// The shadow clears its own color only when it has an Image to clear.
			if (img != null) img.color = Color.clear;
			return;
		}

		//エネミーの画像コンポーネントを取得する用変数
		SpriteRenderer    enemyImgsp	= null;
		Image    enemyImgimg		= null;
		//まずスプライトで取得成功するか
		enemyImgsp = enemy.GetComponent<SpriteRenderer>();
		//spriteで取れなかったならイメージで行う
		if (enemyImgsp == null) {
			// A SpriteRenderer wins; the Image is looked up only when the enemy has none.
			enemyImgimg = enemy.GetComponent<Image>();
		}

		if (enemyImgsp == null && enemyImgimg == null){
			//それぞれ特に画像が無い場合はnullチェックで弾いている
			img.color = Color.clear;
			return;
		}

		//エネミーの画像を格納してなかったら影を消す。
		Sprite enemySprite = (enemyImgsp != null) ? enemyImgsp.sprite : enemyImgimg.sprite;
		// A renderer with no sprite also hides the shadow.
		if (enemySprite == null){
			//それぞれ特に画像が無い場合はnullチェックで弾いている
			img.color = Color.clear;
			return;
		}

		//影の色にエネミー情報を格納しておく。
		img.color = (enemyImgsp != null) ? enemyImgsp.color : enemyImgimg.color;
	}
}
