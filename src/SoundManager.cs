using UnityEngine;
using System.Collections;
using System.IO;

//ダウンロードした音 (se/, bgm/) を鳴らす
public class SoundManager : MonoBehaviour {
	public static SoundManager instance = null;
	private AudioSource source;

	void Awake () {
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public void Play (string path, bool isLoop = false, bool isStop = false) {
		string file = Application.persistentDataPath + "/" + path;
		// path is relative to persistentDataPath. A missing file is only logged.
		if (!File.Exists(file)) {
			Debug.Log("音がありません:" + path);
			return;
		}
		// Without isStop the current clip keeps playing until the new one has loaded and replaced
		// it.
		if (isStop) {
			source.Stop();
		}
		StartCoroutine(Load(file, isLoop));
	}

	//読み終わってから鳴らす
	private IEnumerator Load (string file, bool isLoop) {
		using (WWW www = new WWW("file://" + file)) {
			yield return www;
			source.clip = www.GetAudioClip(false);
		}
		source.loop = isLoop;
		source.Play();
	}
}
