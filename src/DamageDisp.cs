/*
 * Singleton that spawns floating damage numbers. Start keeps the first instance and loads the
 * number prefab. Init copies that prefab under this object at the given x/y, sets its text and
 * forces its alpha to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageDisp : MonoBehaviour {
    public static DamageDisp instance = null;

    private GameObject prefab = null;
    // Use this for initialization
    void Start () {
        if(instance != null) {
            // Destroy(this) removes only this component, so a duplicate's GameObject stays in the
            // scene.
            Destroy(this);
            return;
        }
        instance = this;
        prefab = Resources.Load<GameObject>("Prefab/DamageDispNum");

    }
	
    public void Init(string text,Vector3 v) {
        GameObject target = GameObject.Instantiate(prefab);
        target.transform.SetParent(this.transform);
        target.transform.localPosition = new Vector3(v.x,v.y,0);
        target.transform.localScale = new Vector3(1,1,1);
        Text uitext = target.GetComponent<Text>();
        uitext.text=text;
        Color col = uitext.color;
        uitext.color = new Color(col.r,col.g,col.b,1);
    }
}
