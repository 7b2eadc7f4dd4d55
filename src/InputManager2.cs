/*
 * Tracks left-mouse presses on 2D colliders and reports them through callbacks, keeping the
 * pressed object in obj between frames. A press raycasts from the pointer and picks one hit.
 * OnButtonOn then runs each frame while the button is held, and OnButtonOff runs each frame while
 * it is not. On release, OnButtonUp fires only if the same object is still under the pointer.
 */
using UnityEngine;

public class InputManager2 : MonoBehaviour {
	public	GameObject					obj;
	public	System.Action<GameObject>	OnButtonDown;
	public	System.Action<GameObject>	OnButtonUp;
	public	System.Action<GameObject>	OnButtonOn;
	public	System.Action				OnButtonOff;
	private	string						objectName = "InputManager";
	public	static InputManager2		instance = null;

	private void Start () {
		if (instance != null) {
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		this.gameObject.name = this.objectName;
		DontDestroyOnLoad(this.gameObject);
	}

	private void Update () {
		if (Input.GetMouseButtonDown(0)) {
			this.obj = null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Casts along the camera ray for up to 10 units and returns every hit, not only the
			// first.
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction, 10.0f);

			for(int i = 0; i < hit.Length; i++){
				if (hit[i]) {
					if (this.obj != null) {
						// Keeps the hit with the lowest z: with hits at z 5, 2 and 3, obj becomes
						// the z 2 object and the z 3 one is skipped.
						if (this.obj.transform.position.z <= hit[i].transform.position.z) {
							continue;
						}
					}
					this.obj = hit[i].collider.gameObject;
				}
			}

			if (this.obj) {
				if (this.OnButtonDown != null) {
					this.OnButtonDown(this.obj);
				}
			}
		}

		if (Input.GetMouseButton(0)) {
			if (this.obj != null) {
				if (this.OnButtonOn != null) {
					this.OnButtonOn(this.obj);
				}
			}
		} else {
			// Runs on every frame the button is up, including the release frame, not just once.
			if (this.OnButtonOff != null) {
				this.OnButtonOff();
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			if (this.obj) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction, 10.0f);
				
				for(int i = 0; i < hit.Length; i++){
					if (hit[i]) {
						if (this.obj == hit[i].collider.gameObject) {
							if (this.OnButtonUp != null) {
								this.OnButtonUp(this.obj);
							}
						}
					}
				}

				// Cleared after release whether or not OnButtonUp fired, so OnButtonOn stays
				// silent until the next press.
				this.obj = null;
			}
		}
	}
}
