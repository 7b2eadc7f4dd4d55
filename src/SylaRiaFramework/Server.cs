using System.Collections.Generic;

namespace SylaRiaFramework
{
	/// <summary>
	/// ゲームサーバー
	/// </summary>
	public class Server
	{
		//サーバーの場所 (設定。既定はスタンドインのフォルダ)
		public static string APP_ROOT = "file://" + System.IO.Path.GetFullPath("stubs/server");

		//ServerManagerが受け取ったバインド値
		public static Dictionary<string, string[]> bind = new Dictionary<string, string[]>();

		/// <summary>
		/// A missing key or an index past the end gives an empty string instead of throwing.
		/// </summary>
		public static string GetBind(string key, int index = 0)
		{
			string[] values;
			if (!bind.TryGetValue(key, out values) || values.Length <= index) {
				return string.Empty;
			}
			return values[index];
		}
	}
}
