/*
 * Sets this object's Text at Start to the localized product name followed by a colon.
 */
using UnityEngine;
using UnityEngine.UI;
using SylaRiaFramework;

// イベントに対して文章を反映するクラス
public class textChange : MonoBehaviour {

    public Text uiText_Coin = null;

    // Use this for initialization
    void Start () {
        //商品名を表示
        uiText_Coin = GetComponent<Text>();
        uiText_Coin.text = App.GetLang("prod_name") + ":";
    }

}
