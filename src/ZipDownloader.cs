using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using SylaRiaFramework;

//サーバーのzipをpersistentDataPath/名前/に展開する
public class ZipDownloader : MonoBehaviour {
	public static ZipDownloader instance = null;
	public float progress = 0f;
	public int downloadProgress = 0;
	public int downloadProgressMax = 0;

	void Awake () {
		instance = this;
	}

	public IEnumerator DownloadZIP (string[] names, Action callback) {
		downloadProgressMax = names.Length;
		// downloadProgress doubles as the loop index so observers can read it during the download.
		for (downloadProgress = 0; downloadProgress < names.Length;) {
			string name = names[downloadProgress];
			using (WWW www = new WWW(Server.APP_ROOT + "/" + name + ".zip")) {
				yield return www;
				// A failed download is logged and skipped; the callback still runs at the end.
				if (www.error != null) {
					Debug.LogError(name + ".zip読み込み失敗");
				} else {
					using (ZipArchive zip = new ZipArchive(new MemoryStream(www.bytes))) {
						// Passing true lets the archive overwrite files left by an earlier
						// download.
						zip.ExtractToDirectory(Application.persistentDataPath + "/" + name, true);
					}
				}
			}
			downloadProgress++;
			// Example: 2 of 4 done gives 0.5. An empty list skips the loop, so there is no
			// division by zero.
			progress = (float)downloadProgress / downloadProgressMax;
		}
		callback();
	}
}
