using UnityEngine;
using System.IO;

namespace SylaRiaFramework
{
	public class Util
	{
		//ダウンロードした画像のスプライト。ファイルがなければnull
		public static Sprite GetSprite(string path)
		{
			string file = Application.persistentDataPath + "/" + path;
			if (!File.Exists(file)) {
				return null;
			}
			// The 2x2 size is only a start; LoadImage resizes the texture to the image.
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(file));
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			// The sprite is named by its relative path, so callers can match on the name.
			sprite.name = path;
			return sprite;
		}
	}
}
