/*
 * Animates one spawned damage number: it rises with a speed that decays every frame, fades over
 * two seconds and then destroys itself, while a static counter caps how many exist at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageDispNum : MonoBehaviour {
    private static int dispcnt = 0;

    private Text uitext;
    private float lifetimer = 0f;
    private float vy = 0f;
    private float ay = 0f;

    // Use this for initialization
    void Start () {
        dispcnt++;
        // The counter goes up before the check, so the 31st live number undoes its own increment
        // and removes itself, keeping at most 30.
        if (dispcnt > 30){
            dispcnt--;
            this.enabled = false;
            Destroy(this.gameObject);
            return;
        }

        //プラスされる数値同士の調節
        vy = 500;
        ay = 0.9f;
        lifetimer = 2;
        uitext = GetComponent<Text>();
    }
	

    void Update() {
        lifetimer -= Time.deltaTime;
        if(lifetimer < 0) {
            dispcnt--;
            Destroy(this.gameObject);
            return;
        }

        //プラスされる数値同士の掛け算
        Vector3 v = transform.localPosition;
        // Speed shrinks by 0.9 per frame, not per second (500, 450, 405...), so the rise dies out
        // sooner at higher frame rates.
        vy *= ay;
        transform.localPosition = new Vector3(v.x, v.y + Time.deltaTime*vy, v.z);
        transform.localScale = new Vector3(1, 1,1);

        // Alpha is lifetimer/2, so it goes from 1 at spawn to 0 at the end of the two seconds.
        uitext.color = new Color(uitext.color.r, uitext.color.g, uitext.color.b, lifetimer/2);
    }
}
