using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using SylaRiaFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Each test starts the game as the host does, on a fresh persistentDataPath, with the log captured.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "tapbattle-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter stderr = Console.Error;

	protected GameTest()
	{
		Console.SetError(log);
		Start(ServerPath);
	}

	protected static string ServerPath {
		get {
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/server"))) dir = dir.Parent;
			return Path.Combine(dir.FullName, "stubs/server");
		}
	}

	//a new start: what the last one left is gone (objects and the game's static state), the save stays
	protected void Start(string serverPath)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) UnityEngine.Object.Destroy(t.gameObject);
		Engine.Step(Game.Frame);
		foreach (FieldInfo f in typeof(App).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
			if (f.IsLiteral || f.DeclaringType.IsGenericTypeDefinition) continue;
			if (f.IsInitOnly) (f.GetValue(null) as IDictionary)?.Clear();
			else f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		Game.Setup(dataPath, serverPath);
	}

	//a copy of the server stand-in's folder, changed by the test
	protected string ServerCopy(Action<string> change)
	{
		string copy = Path.Combine(dataPath + "-server");
		foreach (string file in Directory.GetFiles(ServerPath, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(copy, Path.GetRelativePath(ServerPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
		change(copy);
		return copy;
	}

	protected void ToGameMain() { Run("wait 1", "tap Bt_Bg", "wait 2"); }

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Assert.Equal(string.Empty, Game.Run(line));
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Step(Game.Frame);
	}

	//levelling the party is not in this part: a level-up would set a chara's DPS like this
	protected static void Hire(double dps)
	{
		App.charaSpeed[1] = dps;
		App.isUpdatedCharaSpeed = false;
	}

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string TextOf(string name) { return Find<UnityEngine.UI.Text>(name).text; }
	protected static bool Active(string name) { return GameObject.Find(name) != null; }

	public void Dispose()
	{
		Console.SetError(stderr);
		foreach (string dir in new[] { dataPath, dataPath + "-server" }) {
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
