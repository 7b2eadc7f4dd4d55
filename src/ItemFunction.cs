/*
 * Keeps an Image's sprite in step with the stage cycle. Each frame it maps App.loopcnt to a stage,
 * reads a sprite index from changeStageImageNum and applies that sprite from itemList if it
 * differs. If an Animator is assigned, animName is played once, on the first Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SylaRiaFramework;

//アイテムの段階を見て画像を変えていくクラス
public class ItemFunction : MonoBehaviour {
    private Image img;	// 画像
	[Header("animatorをあらかじめ初期化に入れておいて、下記にアニメの名前を入れれば自動再生")]
	public Animator animator;				// 画像
	public string animName;

	private int nowStage;
	private bool animPlayFlag;	//毎時アニメーションを再生するとおかしくなるので止めとく用

    //typeによって画像を変更する
	[Header("ここに変更するイメージ画像を入れてください")]
	[SerializeField]
	private List<Sprite> itemList = new List<Sprite>();

	[Header("サイズはステージ画像の数だけ入れてください")]
	[Header("それぞれの値にitemListで使うイメージ画像の番号を入れます")]
	public List<int> changeStageImageNum = new List<int>();

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
		animPlayFlag = false;
		ChangeImage();	//初期化実行
	}
	
	// Update is called once per frame
	void Update () {
		//アニメーションが初期化されていて且つ再生フラグが立っていない場合に実行
		if(animator != null && animPlayFlag != true){
			// The flag is set before playing so the animation is not restarted every frame.
			animPlayFlag = true;
			//アニメーションの再生
            Debug.Log("アニメ再生 =======>>>" + animName);
			animator.Play(animName);
		}
		//最終的に書き換わってないかの確認
		ChangeImage();
    }

	//ステージ段階と連動して画像を変える
	void ChangeImage(){

		//ステージ番号を出している
		nowStage = (App.loopcnt % App.stageImageMaxNum ) + 1;

		//ログで取れるカウントが1からスタートするので、1を引いとく
		int typecnt = changeStageImageNum[nowStage - 1];

		//ステージ段階と連動して画像を変えるようにする
		if( itemList[typecnt] != img.sprite){
			// The stage is loopcnt mod stageImageMaxNum plus 1, minus 1 for the index. For
			// example, loopcnt 7 with 5 stage images gives stage 3 and entry 2.
			// changeStageImageNum needs stageImageMaxNum entries.
			img.sprite = itemList[typecnt];
		}
	}
}
