/*
 * Shows a shared indicator object while any named request is outstanding, pausing through a
 * TimePauser when it first appears and resuming when the last request is removed. Show and Hide
 * accept names or GameObjects, and a null GameObject maps to an empty name. Update clears
 * empty-name requests each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndicatorManager : MonoBehaviour {
	public	GameObject			indicator;
	private	TimePauser			timePauser;
	/// <summary>
	/// Holds one entry per Show call, so duplicates are kept, but a single Hide for a name removes
	/// every copy of it.
	/// </summary>
	private	List<string>		requestList = new List<string>();
	public	static IndicatorManager	instance = null;

	private void Start () {
		// Only the first instance survives; later copies destroy their own GameObject before
		// touching the indicator.
		if (instance != null) {
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		this.indicator.SetActive(false);
	}

	private void Update () {
		if (this.requestList.Count <= 0) {
			this.indicator.SetActive(false);
			return;
		}
		
		// Iterates a copy because Hide removes items from the list; an empty-name request is
		// cleared on the next frame, so a Show with null lasts about one frame.
		foreach(string s in this.requestList.ToArray()) {
			if (s == string.Empty) {
				this.Hide(string.Empty);
			} else {
				Debug.Log("list:" + s);
			}
		}
	}

	public bool IsShowing() {
		return this.indicator.activeSelf;
	}

	public bool ContainsObj(string obj) {
		return this.requestList.Contains(obj);
	}

	public bool ContainsObj(GameObject obj) {
		if (obj == null) {
			return this.ContainsObj(string.Empty);
		}
		return this.ContainsObj(obj.name);
	}

	public void Show(GameObject obj) {
		if (obj == null) {
			this.Show(string.Empty);
		} else {
			this.Show(obj.name);
		}
	}

	public void Hide (GameObject obj) {
		if (obj == null) {
			this.Hide (string.Empty);
		} else {
			this.Hide (obj.name);
		}
	}
	
	public void Show (string obj) {
		this.requestList.Add (obj);

		if (this.timePauser == null) {
			// Created on the first Show only, targeting the object found under that name.
			this.timePauser = new TimePauser (new GameObject[] {GameObject.Find("ManagerManager")});
		}

		// Pauses only on the change from hidden to shown, so nested Show calls pause once.
		if (!this.indicator.activeSelf) {
			this.indicator.SetActive (true);
			this.timePauser.Pause ();
		}
	}
	
	public void Hide (string obj) {
		if (this.requestList.Count <= 0) {
			return;
		}

		this.requestList.RemoveAll (delegate(string res) {
			return res == obj;
		});
		
		// Resumes only when no requests remain and the indicator was visible, matching the single
		// Pause.
		if (this.requestList.Count <= 0) {
			if (this.indicator.activeSelf) {
				this.indicator.SetActive (false);
				this.timePauser.Resume ();
			}
		}
	}
}
