/*
 * Loads the game's remote data at startup and fills App's shared tables from it. Start keeps a
 * single persistent instance. LoadCSV waits for the server and fetches the language file, which it
 * caches under persistentDataPath. It then fetches the asset zips, followed in order by the
 * constant, item, character and floor tables, adding to progress after each step. InitAppData
 * sizes the per-character and per-item counts from App.chara and App.item, so LoadProdCSV and
 * LoadItemCSV must run before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SylaRiaFramework;


public partial class StartController : MonoBehaviour
{
		public static StartController instance = null;
		private ServerManager SM;

		/// <summary>
		/// LoadCSV adds one to progress after each of its five steps; progressMax holds the total,
		/// which is set to 10.
		/// </summary>
		public int progress=0;
		public int progressMax=10;
		bool isLoaded=false;

		void Start()
		{
				// A second copy destroys itself, so only the first instance stays alive across
				// scene loads.
				if (StartController.instance != null) {
						Destroy (this.gameObject);
						return;
				}
				StartController.instance = this;
				DontDestroyOnLoad (gameObject);

				StartCoroutine (Init ());
		}

		IEnumerator LoadCSV()
		{
				SM = ServerManager.instance;
				while (!SM.isServerInited)
						yield return new WaitForSeconds (0.1f);

				ReviewManager.instance.CheckPoint_Start ();
				//	言語ディレクトリがなかったら作成
				if (!System.IO.Directory.Exists (Application.persistentDataPath + "/" + User.languageDir)) {
						System.IO.Directory.CreateDirectory (Application.persistentDataPath + "/" + User.languageDir); 
				}

				string text = string.Empty;
				// The downloaded text is saved to the same relative path on the device before it
				// is parsed; on error nothing is saved and the language table is not updated.
				using (WWW www = new WWW (Server.APP_ROOT + "/" + User.languageDir + "/" + User.languageDir + ".txt")) {
						yield return www;
						if (www.error != null) {
								Debug.LogError (User.languageDir + "読み込み失敗");
						} else {
								System.IO.File.WriteAllText (Application.persistentDataPath + "/" + User.languageDir + "/" + User.languageDir + ".txt", www.text);
								text = www.text;
								LoadLanguageCSV (text);
						}
				}
				progress++;
				yield return StartCoroutine (ZipDownloader.instance.DownloadZIP (new string[] { "bgm", "chara_popup", "se", "stage" }, delegate() {
						isLoaded = true;
				}));

				string filename = "in_game_const.txt";
				using (WWW www = new WWW (Server.APP_ROOT + "/" + filename)) {
						yield return www;
						if (www.error != null) {
								Debug.LogError ("in_game_const読み込み失敗");
								// On failure an empty string is passed on, which leaves App.num as
								// an empty dictionary; the table loaders below return early on
								// empty input and leave their App arrays unchanged.
								text = string.Empty;
						} else {
								text = www.text;
						}
						LoadInGameConstCSV (text);
				}
				progress++;
				using (WWW www = new WWW (Server.APP_ROOT + "/" + User.languageDir + "/tableItem.txt")) {
						yield return www;
						if (www.error != null) {
								Debug.LogError ("tableItem読み込み失敗");
								text = string.Empty;
						} else {
								text = www.text;
						}
						LoadItemCSV (text);
				}
				progress++;
				using (WWW www = new WWW (Server.APP_ROOT + "/" + User.languageDir + "/tableProd.txt")) {
						yield return www;
						if (www.error != null) {
								Debug.LogError ("tableProd読み込み失敗");
								text = string.Empty;
						} else {
								text = www.text;
						}
						LoadProdCSV (text);
				}
				progress++;

				using (WWW www = new WWW (Server.APP_ROOT + "/" + User.languageDir + "/tableFloor.txt")) {
						yield return www;
						if (www.error != null) {
								Debug.LogError ("tableFloor読み込み失敗");
								text = string.Empty;
						} else {
								text = www.text;
						}
						LoadFloorCSV (text);
				}
				progress++;

		}

		//in_game_const.csv用CSVデータ解析
	void LoadInGameConstCSV(string csv){
		App.num = new Dictionary<string,float>();
		// Lines with fewer than two fields are skipped, the first occurrence of a key wins, and a
		// value that does not parse is stored as 0; a header line with two fields is stored like
		// any other line.
		string[] parsedStr = csv.Replace("\r",string.Empty).Split("\n"[0]);
		if(parsedStr.Length < 2) return;
		foreach(string str in parsedStr){
			string[] strData = str.Split(","[0]);
			if(strData.Length < 2) continue;
			if(App.num.ContainsKey(strData[0])) continue;
	
			float value = 0f;
			float.TryParse(strData[1], out value);

			App.num.Add(strData[0], value);
		}
	}

	void LoadLanguageCSV(string csv){
		string[] parsedStr = csv.Replace("\r",string.Empty).Split("\n"[0]);
		foreach (string str in parsedStr) {
			// Backslashes become line breaks before the comma split, so a text value cannot itself
			// contain a comma; lines with an empty key, such as the trailing empty line, are
			// skipped.
			string[] strData = str.Replace("\\",System.Environment.NewLine).Split(","[0]);
			string key = strData[0];
			if (key == string.Empty)
				continue;
			App.UpdateLang (key, strData [1]); 
		}
	}

	//game_item.csv用CSV解析
	void LoadItemCSV(string csv){
		string[] parsedStr = csv.Replace("\r",string.Empty).Split("\n"[0]);
		if(parsedStr.Length < 2) return;
		// The first line (the header) and the last split element are left out; "h\na\nb\n" splits
		// into {"h","a","b",""}, which gives two rows, a and b.
		App.item = new string[parsedStr.Length-2][];
		for (int n = 1; n < parsedStr.Length-1; n++) {
			App.item [n - 1] = parsedStr [n].Replace("\\",System.Environment.NewLine).Split ("," [0]) ;
		}
	}

	//game_prod.csv用CSV解析
	void LoadProdCSV(string csv){
		string[] parsedStr = csv.Replace("\r",string.Empty).Split("\n"[0]);
		if(parsedStr.Length < 2) return;
		App.chara = new string[parsedStr.Length-2][];
		for (int n = 1; n < parsedStr.Length-1; n++) {
			App.chara [n - 1] = parsedStr [n].Replace("\\",System.Environment.NewLine).Split ("," [0]);
		}
	}

	//game_floor.csv用CSV解析
	void LoadFloorCSV(string csv){
		string[] parsedStr = csv.Replace("\r",string.Empty).Split("\n"[0]);
		if(parsedStr.Length < 2) return;
		App.stagedata = new string[parsedStr.Length-2][];
		for (int n = 1; n < parsedStr.Length-1; n++) {
			App.stagedata [n - 1] = parsedStr [n].Split ("," [0]);
		}
	}
   
	void InitAppData()
	{
		App.charaNum = new int[App.chara.Length];
		App.charaSpeed = new double[App.chara.Length];
		for (int i = 0; i < App.charaSpeed.Length; i++) {
			App.charaSpeed [i] = 0.0;
		}
		for (int i = 0; i < App.chara.Length; i++) {
			int num = 0;
			// A row with fewer fields than CHARA_CSV has names keeps a count of 0, and a negative
			// count is clamped to 0.
			if (App.chara [i].Length < System.Enum.GetNames (typeof(CHARA_CSV)).Length)
				continue;
			int.TryParse(App.chara [i][1], out num);
			if (num < 0)
				num = 0;
			App.charaNum [i] = num;
		}

		//	ステータスの更新
		App.touchPower = Calc.GetTapDamage (App.charaNum [0]);
		App.itemNum = new int[App.item.Length];
		for (int i = 0; i < App.item.Length; i++) {
			int num = 0;
			if (App.item [i].Length < System.Enum.GetNames (typeof(ITEM_CSV)).Length)
				continue;
			int.TryParse(App.item [i][2], out num);
			App.itemNum [i] = num;
		}

		App.isTutorial = new bool[20];
		App.isAnnotation = new bool[1];

		App.stageMax = 1;
		App.floor = 1;
		App.stage = 1;
		App.touchID = 0;
		App.spAttackID = 1;
		App.backgroundID = 1;
		string bossTimerStr = Server.GetBind ("boss_timer", 0);
		// The boss_timer value sets the friend's maximum HP; if it is not a number, 30 is used.
		if (!double.TryParse (bossTimerStr, out App.FriendMAXHP)) {
			App.FriendMAXHP = 30;
		}
		App.friendHP = App.FriendMAXHP;
		App.enemyHP = 100;
		App.enemySize = 1f;
		App.EnemyMAXHP = 100;
		App.spAttackTimer = 600;
		App.spAttackMax = 600;
		App.isNegativeFeedBack = false;
		App.tapCnt = 0;
		App.prodBoostSpeed = 1.0;

		Debug.Log ("stage:" + App.stage);
	}

}
