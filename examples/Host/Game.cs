// The host: does Unity's part for the game's scripts. It sets the settings, runs frames of 1/60 s
// and turns typed lines into taps and waits: tap NAME (down, up, one more frame), wait SECONDS, show, quit.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Game
	{
		public const float Frame = 1f / 60f;

		//settings: where the save data goes and where the game server's files are
		public static void Setup(string dataPath, string serverPath)
		{
			Application.persistentDataPath = dataPath;
			SylaRiaFramework.Server.APP_ROOT = "file://" + Path.GetFullPath(serverPath);
			Scenes.Register();
			Application.LoadLevel("Start");
			Engine.Step(Frame);
		}

		//runs one typed line; returns what it prints, or null for quit
		public static string Run(string line)
		{
			string[] words = line.Trim().Split(' ', 2);
			switch (words[0]) {
				case "tap":
					BoxCollider2D button = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.enabled && c.name == words.Last());
					if (button == null) return "no active button " + words.Last();
					Engine.SetMouse(button.transform.position, true);
					Engine.Step(Frame);
					Engine.SetMouse(button.transform.position, false);
					Engine.Step(Frame);
					Engine.Step(Frame);
					return string.Empty;
				case "wait":
					float seconds;
					if (!float.TryParse(words.Last(), out seconds)) return "wait SECONDS";
					for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
					return string.Empty;
				case "show":
					return Show();
				case "quit":
					return null;
				default:
					return line.Trim() == string.Empty ? string.Empty : "commands: tap NAME, wait SECONDS, show, quit";
			}
		}

		//the active texts, then the tappable objects with their labels
		static string Show()
		{
			StringBuilder sb = new StringBuilder();
			Text[] texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).ToArray();
			foreach (Text t in texts.Where(t => t.transform.parent == null || t.transform.parent.GetComponent<BoxCollider2D>() == null)) {
				sb.AppendLine(t.name + ": " + t.text.Replace(Environment.NewLine, " / "));
			}
			foreach (BoxCollider2D c in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled)) {
				Button button = c.GetComponent<Button>();
				string label = string.Join(" ", texts.Where(t => t.transform.parent == c.transform).Select(t => t.text.Replace(Environment.NewLine, " / ")));
				sb.AppendLine("[" + c.name + "] " + label + (button != null && !button.interactable ? " (off)" : string.Empty));
			}
			return sb.ToString().TrimEnd();
		}
	}
}
