// Stand-in for the Unity engine's value types, components and services (UnityEngine): math,
// animator, audio, camera and rendering, player prefs, resources and the application. A plain
// stand-in: what the device, renderer or sound card would show or play is written to Debug's log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Min(Math.Max(value, min), max);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		/// <summary>
		/// NextDouble never returns 1, so value stays below 1 and Range never returns max. Unity's
		/// float versions include both ends.
		/// </summary>
		public static float value { get { return (float)_random.NextDouble(); } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Everything logged since the host last cleared it.
		/// </summary>
		public static readonly List<string> Logged = new List<string>();

		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message)
		{
			Logged.Add(message.ToString());
		}
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Portuguese,
		Russian,
		Spanish,
		Unknown
	}

	public static class Application
	{
		/// <summary>
		/// A folder of the user's that is kept between starts.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", Assembly.GetEntryAssembly().GetName().Name);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// The language of the operating system's culture.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			// Any language other than these nine gives Unknown in this stub. Unity's
			// SystemLanguage names many more, such as Korean or Dutch.
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "zh": return SystemLanguage.Chinese;
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))); }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, starting at 1280 by 720. In Unity, Screen.width and height are read-only
		/// and report the actual window size.
		/// </summary>
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static void DeleteAll()
		{
			_values = new Dictionary<string, string>();
			File.Delete(FilePath);
		}
	}

	/// <summary>
	/// Loads the files shipped under Resources/ beside the build, by path without extension.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)));
			if (!folder.Exists)
			{
				return null;
			}
			foreach (FileInfo file in folder.GetFiles(Path.GetFileName(path) + ".*"))
			{
				return new TextAsset(File.ReadAllText(file.FullName)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }

		public static float volume { get; set; } = 1f;
	}

	/// <summary>
	/// Logs each sound it would play; nothing is heard while the listener is paused.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public float pitch { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			if (!AudioListener.pause)
			{
				Debug.Log("Sound: " + clip.name + " at pitch " + pitch.ToString("0.00", CultureInfo.InvariantCulture));
			}
		}
	}

	/// <summary>
	/// A trigger starts its clip; a clip the host gave an event sends that message to this object
	/// when it ends.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, KeyValuePair<float, string>> _clipEvents = new Dictionary<string, KeyValuePair<float, string>>();

		public void AddClipEvent(string trigger, float clipLength, string message)
		{
			_clipEvents[trigger] = new KeyValuePair<float, string>(clipLength, message);
		}

		public void SetTrigger(string trigger)
		{
			Debug.Log("Animation: " + name + " " + trigger);
			KeyValuePair<float, string> clipEvent;
			if (_clipEvents.TryGetValue(trigger, out clipEvent))
			{
				EngineHost.Schedule(clipEvent.Key, () => gameObject.SendMessage(clipEvent.Value), this);
			}
		}
	}

	public class CanvasGroup : Component
	{
		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;
	}

	public class BoxCollider2D : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name yields a new shader here. Unity's Shader.Find returns null for a shader it
			// cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

		/// <summary>
		/// The shader is ignored and properties start empty, so any unset float reads 0. In Unity,
		/// the material takes the shader and its property defaults.
		/// </summary>
		public Material(Shader shader)
		{
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return _floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			_floats[propertyName] = value;
		}
	}

	public class RenderTexture : Object
	{
		public RenderTexture(int width, int height, int depth)
		{
		}
	}

	/// <summary>
	/// Nothing is drawn: each blit is counted, with the material it went through.
	/// </summary>
	public static class Graphics
	{
		public static int BlitCount { get; private set; }

		public static Material LastBlitMaterial { get; private set; }

		public static void Blit(RenderTexture source, RenderTexture destination, Material material = null)
		{
			BlitCount++;
			LastBlitMaterial = material;
		}
	}
}
