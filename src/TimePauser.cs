using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//除外したオブジェクト以外のMonoBehaviourを止める
public class TimePauser {
	private GameObject[] ignoreObjects;
	private List<MonoBehaviour> pausedList = new List<MonoBehaviour>();

	public TimePauser (GameObject[] ignoreObjects) {
		this.ignoreObjects = ignoreObjects;
	}

	public void Pause () {
		foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) {
			// Already disabled behaviours are skipped, so Resume does not enable them. IsChildOf
			// also matches the ignored object itself.
			if (!mb.enabled || this.ignoreObjects.Any(obj => obj != null && mb.transform.IsChildOf(obj.transform))) {
				continue;
			}
			mb.enabled = false;
			this.pausedList.Add(mb);
		}
	}

	public void Resume () {
		foreach (MonoBehaviour mb in this.pausedList) {
			// Destroyed behaviours compare equal to null here, so they are skipped.
			if (mb != null) {
				mb.enabled = true;
			}
		}
		this.pausedList.Clear();
	}
}
