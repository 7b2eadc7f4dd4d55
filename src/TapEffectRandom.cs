/*
 * Picks a random tap-effect sprite once, at Start, from one of three lists chosen by the evolution
 * level that App.JudgeCharaEvo(0) returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SylaRiaFramework;

public class TapEffectRandom : MonoBehaviour {
	private int charaEvo;	//キャラクターの進化に対応した値を格納する

	// ランダム用
	private Image img;	// 画像
    [Header("ランダムで出すエフェクトの画像を数分入れてください(タップパワー進化なしver)")]
    public List<Sprite> effectImageList = new List<Sprite>();
	[Header("ランダムで出すエフェクトの画像を数分入れてください(タップパワー進化 1ver)")]
	public List<Sprite> effectImageList_v2 = new List<Sprite>();
	[Header("ランダムで出すエフェクトの画像を数分入れてください(タップパワー進化 2ver)")]
	public List<Sprite> effectImageList_v3 = new List<Sprite>();

	void Start () {
		charaEvo = App.JudgeCharaEvo(0);//キャラ進化度合いを代入しておく(自分を指し示す)

		int rand = 0;
		img = GetComponent<Image>();	//コンポーネントを格納;

		//キャラクターの進化状況によって代入していく
		switch(charaEvo){
		// Level 1 uses effectImageList, 2 uses _v2 and 3 uses _v3. The chosen list must be
		// non-empty, because Range(0, 0) returns 0 and indexing an empty list throws.
		case 1:
			//進化段階
			rand = Random.Range(0,effectImageList.Count);
        	img.sprite = effectImageList[rand];
			break;
		case 2:
			rand = Random.Range(0,effectImageList_v2.Count);
			img.sprite = effectImageList_v2[rand];
			break;
		case 3:
			rand = Random.Range(0,effectImageList_v3.Count);
			img.sprite = effectImageList_v3[rand];
			break;
		// Any other level leaves the Image's current sprite unchanged.
		default:
			break;
		}

	}
	void Update () {
		
	}

}
