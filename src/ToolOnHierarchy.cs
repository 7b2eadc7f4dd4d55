/*
 * Clones targetObj loopCnt times under the same parent, then destroys the original.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolOnHierarchy : MonoBehaviour
{
		public GameObject targetObj;
		public string objName;
		public int loopCnt;

		public float dx;
		public float dy;

		// Use this for initialization
		void Start ()
		{
				//指定したオブジェクトの複製
				for(int i=0;i<loopCnt;i++){
						GameObject newObj = Instantiate (targetObj);
						// Clone i has "{0}" replaced by i+1 and is offset by (dx*i, dy*i); with
						// objName "Row_{0}", the first clone is named "Row_1" and sits at the
						// original position.
						newObj.name = objName.Replace ("{0}", "" + (i + 1));
						newObj.transform.SetParent (targetObj.transform.parent);
						newObj.transform.localPosition = targetObj.transform.localPosition + new Vector3 (dx * i, dy * i, 0);
						newObj.transform.localScale = targetObj.transform.localScale;
				}
	
				//複製元のオブジェクトを削除
				Destroy(targetObj);
		}

}
