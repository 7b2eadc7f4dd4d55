/*
 * Reports through isInited when the title data is ready. Start polls every 0.1 s until
 * ServerManager exists and has finished its own setup, then runs Init, which waits one frame and
 * sets the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class TitleModel : MonoBehaviour 
{
		public bool isInited = false;

		public static  string TITLE_MODEL_URL = "http://titles.example/spapp_gp/cardapp/Model/TitleModel.php";

		Action<string> OnDownloadSuccess;
		Action<string> OnDownloadFailed;

		void Awake()
		{
				OnDownloadSuccess = (string res) =>	{
						// The response is split at the first "|" only, and the part after it is
						// parsed as JSON.
						string[] sp = res.Split("|".ToCharArray(),2);
						Dictionary<string,object> json = MiniJSON.Json.Deserialize(sp[1]) as Dictionary<string ,object>;
						isInited = true;
				};

				OnDownloadFailed = delegate(string res) {

				};
		}





		IEnumerator Start ()
		{
				isInited = false;
				while (ServerManager.instance == null)
						yield return new WaitForSeconds (0.1f);
				while (!ServerManager.instance.isServerInited)
						yield return new WaitForSeconds (0.1f);
				
				yield return StartCoroutine(Init ());
		}



		void OnDisable()
		{
				OnDownloadSuccess = null;
				OnDownloadFailed = null;
		}


		void DownloadGameData()
		{
		}



		IEnumerator Init()
		{
				yield return null;	//とりあえずスキップ

				isInited = true;
		}
}
