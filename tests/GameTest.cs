using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a first start on a new device, with the scenes the host builds.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		EngineHost.Reset();
		Restart();
		Social.Active = null;
		PlayerPrefs.DeleteAll();
		File.Delete(Path.Combine(Application.persistentDataPath, "playerData.dat"));
		UnityEngine.Debug.Logged.Clear();
		AudioListener.pause = false;
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Scenes.Register();
	}

	protected static string Dialog
	{
		get { return DialogManager.Instance.OpenDialog; }
	}

	/// <summary>
	/// Drops every singleton and static event, as a new start of the app does; saved data stays.
	/// </summary>
	protected static void Restart()
	{
		foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(EngineHost).Assembly.GetTypes()))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsInitOnly && (field.Name == "_instance" || field.Name == "<Instance>k__BackingField" || typeof(Delegate).IsAssignableFrom(field.FieldType)))
				{
					field.SetValue(null, null);
				}
			}
		}
	}

	protected static void Load(string scene, float seconds = 1f)
	{
		SceneManager.LoadScene(scene);
		EngineHost.RunFrames(seconds);
	}

	protected static void Run(float seconds)
	{
		EngineHost.RunFrames(seconds);
	}

	protected static bool Logged(string text)
	{
		return UnityEngine.Debug.Logged.Exists(entry => entry.Contains(text));
	}

	protected static bool Reported(string achievement)
	{
		return Logged("achievement " + achievement + " at 100");
	}

	/// <summary>
	/// Buys premium through the store, which a test's own call has told that it is owned.
	/// </summary>
	protected static void BuyPremium()
	{
		InAppBilling.Instance.MarkOwned("premium_version");
		PurchasesManager.Instance.PurchaseItem("premium_version");
	}

	protected static void Play(GameManager.GameType mode, string scene, float seconds = 1f)
	{
		GameManager.Instance.GameMode = mode;
		Load(scene, seconds);
	}
}
