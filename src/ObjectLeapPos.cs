/*
 * Slides the object along x, up to 180 units either side of where it started, in proportion to the
 * enemy's remaining HP, recomputed every frame.
 */
using UnityEngine;
using SylaRiaFramework;
using UnityEngine.UI;

public class ObjectLeapPos : MonoBehaviour {

    [Header("以下、特にいじる必要なし")]
    public Vector3 pos;
    public float min;
    public float max;
    public float lerpNum;

    // Use this for initialization
    void Start () {
        //posに現在の座標を取得しておく
        pos = transform.localPosition;
        //基準座標として、先ほどの座標に±180をした値を記憶しておく
        min = pos.x - 180;
        max = pos.x + 180;
        //最初の描画のためにPosChange関数を実行しておく
        PosChange();
    }

    void Update () {
        PosChange();
    }

    /// <summary>
    /// Full HP puts it at max (start + 180), zero HP at min (start - 180), and half HP back at the
    /// start x. The ratio is clamped to 0..1 first.
    /// </summary>
    private void PosChange() {
        //敵のHPと最大HPとの割合を計算
        float percent = (float)(App.enemyHP / App.EnemyMAXHP);
        //割合が0から1の間に収まるように調整
        percent = Mathf.Clamp01(percent);
        //lerpNumに計算した割合を代入しておく
        lerpNum = percent;
        //xの値だけ線形補間を利用して算出
        pos = new Vector3(Mathf.Lerp(min, max, lerpNum), pos.y, pos.z);

        //計算した座標値をオブジェクトに反映させる
        transform.localPosition = pos;
    }
}
