/*
 * Pins this object to another one found by name or path at Start. Every frame it sets its world x
 * and y to the target's plus the offsets.
 */
using UnityEngine;

//指定オブジェクトの位置を参照して置いてくれるクラス
public class posSetting : MonoBehaviour {
    //アイテムをおくためのコンポーネント
    [Header("位置調節のもとになるオブジェクトのパス")]
    [SerializeField]
    [Tooltip("位置調節のもとになるオブジェクトのパス")]
    public string path;
	[Header("もとオブジェクトのX座標からどれだけずらした位置に表示するかセッティング")]
	[SerializeField]
    [Tooltip("もとオブジェクトのX座標からどれだけずらした位置に表示するかセッティング")]
    private float posOffset_X;
	[Header("もとオブジェクトのY座標からどれだけずらした位置に表示するかセッティング")]
	[SerializeField]
    [Tooltip("もとオブジェクトのY座標からどれだけずらした位置に表示するかセッティング")]
    private float posOffset_Y;

    //ターゲットとなる物体
    private GameObject obj;
	// Use this for initialization
	void Start () {
        //ターゲットを設定
        obj = GameObject.Find(path);
        //位置合わせ
        ObjectSetPos();
	}
	
	// Update is called once per frame
	void Update () {
		//位置合わせを行う
		ObjectSetPos();
	}

    //位置合わせする関数(自分の)
    void ObjectSetPos()
    {
        // Find runs only in Start, so a target missing then, or destroyed later, leaves this
        // object where it is.
        if (obj == null){
            return;
        }

        // Starting from its own position keeps its z unchanged.
        Vector3 setPos = transform.position;            //自分の移動先

        //自分の座標を操作(遷移先への反映)
        setPos.x = obj.transform.position.x + posOffset_X;
        setPos.y = obj.transform.position.y + posOffset_Y;

        //座標をセット
        transform.position = setPos;
    }
    
}
