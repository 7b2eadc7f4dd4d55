using UnityEngine;
using System.Collections;
using SylaRiaFramework;

public partial class StartController : MonoBehaviour
{
		//データを読み、セーブを戻してからゲームへ
		IEnumerator Init ()
		{
				// The CSVs must be loaded first because InitAppData reads App.chara and App.item.
				// UserToApp then overwrites those defaults with the save.
				yield return StartCoroutine (LoadCSV ());
				InitAppData ();
				UserDataManager.instance.UserToApp ();
				App.LoadFloorData ();
				Application.LoadLevel ("GameMain");
		}
}
