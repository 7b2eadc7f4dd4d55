/*
 * Shows or hides child item objects depending on whether the matching ally character is owned. For
 * each entry, every frame it checks App.charaNum at the entry's 1-based item number and stores the
 * result in itemActiveList. It calls SetActive only when that result changed, or for every entry
 * on the first call from Start.
 */
using System.Collections.Generic;
using UnityEngine;
using SylaRiaFramework;

//アイテムの有無によって自分のオブジェクトを設定するクラス
public class ItemObjectSystem : MonoBehaviour {

    //受け取るオブジェクトの定義					<設定味方キャラの値>//以下はリストの一致で設定し対応したカウント数
    [Header("子のオブジェクトであるItemをあらかじめ入れて使ってください")]
    [SerializeField]
    private List<GameObject> itemList = new List<GameObject>();
	[Header("itemListで入れたオブジェクトが何番目のアイテム(味方キャラ)と連携してるのか、itemList文のサイズを拡張し、対応した数字をいれてください")]
	[Header("itemListのサイズ = このリストのサイズになるようにしてください")]
	[Header("例：1番目のアイテムを入れる場合は「1」と入力してください。(0以下が入ることはあり得ません)")]
    [SerializeField]
    private List<int> itemNumList = new List<int>();

	[Header("itemListで入れたオブジェクトがアクティブになっているかどうか(チェックついてたらアクティブです)")]
	[Header("itemListのサイズ = このリストのサイズになるようにしてください")]
	[Header("下のチェックボックスは実行時に自動的についたり消えたりするので変更の必要はありません")]
	public List<bool> itemActiveList = new List<bool>();



	// Use this for initialization
	void Start () {
        //初期化
		ItemActiveSetting(true);
	}
	
	// Update is called once per frame
	void Update () {
        //更新
		ItemActiveSetting(false);
	}

	//一個目のbool型の引数を渡すと、初期化処理をしてくれます。
	void ItemActiveSetting(bool init = false){
		//アイテムがアクティブかどうかを監視する
		//セットしたアイテム数分回す forにしないと今の自分がわからない為
		for(int i =0; i< itemActiveList.Count; i++) {
			// The loop runs to itemActiveList.Count, so itemList and itemNumList must be at least
			// that long.
			bool wasActive = itemActiveList[i];
			//対応する味方キャラを所持していれば
			if(App.charaNum[itemNumList[i] - 1 ]> 0){
				// itemNumList is 1-based, so an entry of 1 reads App.charaNum[0].
				itemActiveList[i] = true;
			}else{
				itemActiveList[i] = false;
			}

			//前のアクティビティフラグと今のフラグが変わったか、初期化されていない場合対象のアイテムを変更
			if(wasActive != itemActiveList[i] || init){
				itemList[i].SetActive(itemActiveList[i]);
			}
		}
	}
}
