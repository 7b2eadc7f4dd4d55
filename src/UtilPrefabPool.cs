using UnityEngine;
using System.Linq;

//プレハブから作ったオブジェクトを非アクティブで持っておく
public class UtilPrefabPool : MonoBehaviour {
	public GameObject prefab;
	public int poolSize;
	public Vector3 interval;
	public GameObject[] pools;

	void Awake () {
		pools = new GameObject[0];
		for (int i = 0; i < poolSize; i++) {
			Create();
		}
	}

	//空いているものをアクティブにして返す。なければ増やす
	public GameObject GetInstance () {
		GameObject obj = pools.FirstOrDefault(p => !p.activeSelf) ?? Create();
		obj.SetActive(true);
		return obj;
	}

	private GameObject Create () {
		GameObject obj = Instantiate(prefab);
		obj.name = prefab.name + "_" + pools.Length;
		obj.transform.SetParent(transform);
		obj.transform.localPosition = interval * pools.Length;
		obj.SetActive(false);
		pools = pools.Concat(new GameObject[] { obj }).ToArray();
		return obj;
	}
}
