/*
 * Runs the title scene as a small state machine. It waits in LOADING until TitleModel reports
 * isInited, then switches to TITLE and shows the tap prompt through TitleView. In TITLE, a press
 * on Bt_Bg loads the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TitleController:MonoBehaviour,IRecieverMessage
{
		public TITLE_STATUS status;
		TITLE_STATUS oldStatus;
		TitleView titleView;
		TitleModel titleModel;

		public enum TITLE_STATUS
		{
				LOADING,
				TITLE,
				MENU,
				SHOP,
				NONE,
		}


		string objectName = "TitleView";


		public void OnRecieve (string callFuncName, GameObject sender, string param)
		{
				Debug.Log ("callFuncName:" + callFuncName + ", sender:" + sender + ", param:" + param);
				if (this.status == TitleController.TITLE_STATUS.TITLE) {
						if (sender.name == "Bt_Bg") {
								// Status moves to NONE before the scene loads, so any further
								// Bt_Bg message during the load is ignored.
								this.status = TitleController.TITLE_STATUS.NONE;
								Application.LoadLevel ("Loading"); 
						}
				}
		}

		void Start ()
		{
				this.gameObject.name = objectName;
				status = TitleController.TITLE_STATUS.LOADING;
				oldStatus = TitleController.TITLE_STATUS.LOADING;
				titleView = GetComponent<TitleView> ();
				titleModel = GetComponent<TitleModel> ();
				StartCoroutine (Init ());
		}

		IEnumerator Init ()
		{
				while (InputManager2.instance == null)
						yield return null;
				// Only the button-up handler does anything: it sends OnTouch to the released
				// object, and the object is not required to have a receiver.
				InputManager2.instance.OnButtonDown = delegate(GameObject obj) {
				};
				InputManager2.instance.OnButtonOn = delegate(GameObject obj) {
				};
				InputManager2.instance.OnButtonOff = delegate() {
				};
				InputManager2.instance.OnButtonUp = delegate(GameObject obj) {
						obj.SendMessage ("OnTouch", SendMessageOptions.DontRequireReceiver);
				};
		}

		void Update ()
		{
				switch (status) {
				case TITLE_STATUS.LOADING:
						// Returning here also skips the oldStatus update until the model is ready.
						if (!titleModel.isInited) {
								return;
						} else {
								this.status = TITLE_STATUS.TITLE;
								titleView.Init ();
						}
						break;
				case TITLE_STATUS.TITLE:
						break;
				}
				oldStatus = status;
		}
}
