using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace SylaRiaFramework
{
	/// <summary>
	/// セーブデータ (publicなstaticフィールドを保存する)
	/// </summary>
	public class User
	{
		public const string languageDir = "en";
		public const string languageFile = "en";

		public static int chip;
		public static long floor;
		public static int stage;
		public static int loopcnt;
		public static int stageMax;
		public static double prod;
		public static int[] charaNum;
		public static int[] itemNum;

		static string FilePath { get { return Application.persistentDataPath + "/user.json"; } }

		static IEnumerable<FieldInfo> Fields()
		{
			// Every public static non-const field is saved, so adding one changes the file.
			// IsLiteral keeps the language constants out.
			return typeof(User).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral);
		}

		public static void Save(bool isUpload)
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Fields().ToDictionary(f => f.Name, f => f.GetValue(null))));
		}

		//セーブデータを読む。なければ初期値
		public static void Load()
		{
			// With no file, every field falls back to its default below.
			Dictionary<string, JsonElement> data = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
			foreach (FieldInfo f in Fields()) {
				JsonElement value;
				// A field absent from the file gets 0 for numbers and null for arrays. A null
				// charaNum is what UserToApp reads as "no save".
				f.SetValue(null, data.TryGetValue(f.Name, out value) ? value.Deserialize(f.FieldType)
					: f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
	}
}
