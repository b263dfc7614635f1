using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game's scripts: builds the scenes, runs frames and turns each
/// line read into a tap, a dialog answer or a wait, then prints the screen.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene("Title");
		EngineHost.RunFrames(1f);
		PrintScreen();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("  error: " + e.GetType().Name + ": " + e.Message);
			}
			EngineHost.RunFrames(1f);
			PrintScreen();
		}
	}

	/// <summary>
	/// yes, no and ok answer the open native dialog; "wait S" runs S seconds of frames; any other
	/// line names a public method of an active script, called as its button would.
	/// </summary>
	private static void Execute(string line)
	{
		if (line == "yes" || line == "ok" || line == "no")
		{
			if (DialogManager.Instance == null || DialogManager.Instance.OpenDialog == null)
			{
				Console.WriteLine("  no dialog is open");
				return;
			}
			DialogManager.Instance.Answer(line != "no");
			return;
		}
		if (line.StartsWith("wait ", StringComparison.Ordinal))
		{
			EngineHost.RunFrames(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
			return;
		}
		foreach (GameObject gameObject in EngineHost.ActiveObjects)
		{
			foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = script.GetType().GetMethod(line, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
				if (method != null && method.DeclaringType.Assembly == typeof(GameManager).Assembly)
				{
					try
					{
						method.Invoke(script, null);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
					return;
				}
			}
		}
		Console.WriteLine("  nothing on screen answers to " + line);
	}

	private static void PrintScreen()
	{
		Console.WriteLine("[" + EngineHost.ActiveScene + "]");
		foreach (GameObject gameObject in EngineHost.ActiveObjects)
		{
			string shown = "  " + gameObject.name;
			Text text = gameObject.GetComponent<Text>();
			Image image = gameObject.GetComponent<Image>();
			Sprite sprite = image == null ? null : image.overrideSprite ?? image.sprite;
			if (text != null)
			{
				shown += ": " + (text.text ?? "").Replace("\n", " ");
			}
			else if (sprite != null)
			{
				shown += " (" + sprite.name + ")";
			}
			Console.WriteLine(shown);
		}
		if (DialogManager.Instance != null && DialogManager.Instance.OpenDialog != null)
		{
			Console.WriteLine("  dialog: " + DialogManager.Instance.OpenDialog.Replace("\n", " "));
		}
		foreach (string entry in UnityEngine.Debug.Logged)
		{
			Console.WriteLine("  log: " + entry.Replace("\n", " "));
		}
		UnityEngine.Debug.Logged.Clear();
	}
}
