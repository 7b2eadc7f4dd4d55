/*
 * Each frame, checks whether every manager has finished initialising and then loads the Title
 * scene.
 */
using UnityEngine;

public class StartBehaviour : MonoBehaviour 
{
		//全マネージャの初期化完了を待ってタイトルへ
		void Update () {
				if (ManagerManager.instance.isInitedAllManager) {
						Application.LoadLevel ("Title");
				}
		}
}
