// Stand-in for the Unity engine's object model, frame loop and scene loading (UnityEngine,
// UnityEngine.SceneManagement). A plain stand-in, not a rebuild: it calls the game's components
// the way the engine does, and EngineHost is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null, as in the engine.
	/// </summary>
	public class Object
	{
		public string name;

		internal bool IsDestroyed;

		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = (object)a == null || a.IsDestroyed;
			bool bIsNull = (object)b == null || b.IsDestroyed;
			if (aIsNull || bIsNull)
			{
				return aIsNull && bIsNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		private readonly List<Component> _components = new List<Component>();
		private bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { name = name, gameObject = this };
			_components.Add(transform);
			EngineHost.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && !IsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal List<Component> Components { get { return _components; } }

		public static GameObject Find(string name)
		{
			return EngineHost.Objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			_active = value;
			if (activeInHierarchy)
			{
				EngineHost.AwakeObject(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the components the type requires first. On an active object outside a scene load,
		/// Awake runs at once.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.RequiredType) == null)
				{
					AddComponent(required.RequiredType);
				}
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.name = name;
			component.gameObject = this;
			_components.Add(component);
			if (activeInHierarchy)
			{
				EngineHost.AwakeComponent(component);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return _components.Find(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>() where T : Component
		{
			return _components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Calls the named method on every script of this object that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in _components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					EngineHost.Call(component, methodName);
				}
			}
		}
	}

	public class Component : Object
	{
		internal bool Awoken;
		internal bool Started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(routine, this);
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.Schedule(time, () => EngineHost.Call(this, methodName), this);
		}
	}

	public sealed class Transform : Component
	{
		public Transform parent { get; private set; }

		public Vector3 position { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public void SetParent(Transform parent)
		{
			this.parent = parent;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type RequiredType;

		public RequireComponent(Type requiredType)
		{
			RequiredType = requiredType;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator Routine;
		internal Component Owner;
		internal int ReadyFrame;
		internal float ReadyTime;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static int frameCount { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>
	/// The host's side of the engine: scene builders, the frame loop and scheduling.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();

		private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static readonly RenderTexture _source = new RenderTexture(Screen.width, Screen.height, 24);
		private static readonly RenderTexture _destination = new RenderTexture(Screen.width, Screen.height, 24);
		private static bool _loading;
		private static string _pendingScene;

		/// <summary>
		/// The scene loaded last.
		/// </summary>
		public static string ActiveScene { get; private set; }

		/// <summary>
		/// Active objects of the scene, in the order they were made.
		/// </summary>
		public static IEnumerable<GameObject> ActiveObjects
		{
			get { return Objects.FindAll(o => o.activeInHierarchy); }
		}

		/// <summary>
		/// The builder makes the scene's objects and sets their fields, as the scene file would.
		/// </summary>
		public static void RegisterScene(string sceneName, Action builder)
		{
			_sceneBuilders[sceneName] = builder;
		}

		/// <summary>
		/// Destroys every object and drops every scheduled call, for a new start.
		/// </summary>
		public static void Reset()
		{
			DestroyAll();
			_coroutines.Clear();
			_pendingScene = null;
			ActiveScene = null;
			Time.time = 0f;
			Time.timeScale = 1f;
		}

		public static void RunFrames(float seconds)
		{
			for (float elapsed = 0f; elapsed < seconds; elapsed += FrameTime)
			{
				Frame();
			}
		}

		/// <summary>
		/// One frame: a pending scene load, Start, Update, coroutines, LateUpdate, then
		/// OnRenderImage on enabled camera scripts.
		/// </summary>
		public static void Frame()
		{
			if (_pendingScene != null)
			{
				LoadPendingScene();
			}
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (!behaviour.Started && IsLive(behaviour))
				{
					behaviour.Started = true;
					Call(behaviour, "Start");
				}
			}
			CallOnLive("Update");
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				if (coroutine.Owner != null && coroutine.Owner.IsDestroyed)
				{
					_coroutines.Remove(coroutine);
				}
				else if (Time.frameCount >= coroutine.ReadyFrame && Time.time >= coroutine.ReadyTime && !Step(coroutine))
				{
					_coroutines.Remove(coroutine);
				}
			}
			CallOnLive("LateUpdate");
			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (behaviour.gameObject.GetComponent<Camera>() != null && IsLive(behaviour))
				{
					Call(behaviour, "OnRenderImage", _source, _destination);
				}
			}
		}

		/// <summary>
		/// Runs the action after the delay in game time, on a later frame. An owner that is
		/// destroyed first cancels it.
		/// </summary>
		public static void Schedule(float delay, Action action, Component owner = null)
		{
			StartCoroutine(Delayed(delay, action), owner);
		}

		internal static void LoadScene(string sceneName)
		{
			_pendingScene = sceneName;
		}

		internal static Coroutine StartCoroutine(IEnumerator routine, Component owner)
		{
			Coroutine coroutine = new Coroutine { Routine = routine, Owner = owner };
			if (Step(coroutine))
			{
				_coroutines.Add(coroutine);
			}
			return coroutine;
		}

		internal static void Add(GameObject gameObject)
		{
			Objects.Add(gameObject);
		}

		/// <summary>
		/// Wakes the object and its children that are active in the hierarchy.
		/// </summary>
		internal static void AwakeObject(GameObject gameObject)
		{
			foreach (Component component in gameObject.Components.ToArray())
			{
				AwakeComponent(component);
			}
			foreach (GameObject child in Objects.FindAll(o => o.transform.parent == gameObject.transform && o.activeInHierarchy))
			{
				AwakeObject(child);
			}
		}

		internal static void AwakeComponent(Component component)
		{
			if (_loading || component.Awoken)
			{
				return;
			}
			component.Awoken = true;
			Call(component, "Awake");
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				gameObject.IsDestroyed = true;
				Objects.Remove(gameObject);
				foreach (Component component in gameObject.Components.ToArray())
				{
					Destroy(component);
				}
				return;
			}
			Component destroyed = (Component)obj;
			destroyed.IsDestroyed = true;
			destroyed.gameObject.Components.Remove(destroyed);
			if (destroyed.Awoken)
			{
				Call(destroyed, "OnDestroy");
			}
		}

		/// <summary>
		/// Calls the named method, public or not, if the component's class has it.
		/// </summary>
		internal static void Call(Component component, string methodName, params object[] args)
		{
			Type type = component.GetType();
			string key = type.FullName + "." + methodName;
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				_methods[key] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static void DestroyAll()
		{
			foreach (GameObject gameObject in Objects.ToArray())
			{
				Destroy(gameObject);
			}
		}

		private static IEnumerator Delayed(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}

		private static bool Step(Coroutine coroutine)
		{
			if (!coroutine.Routine.MoveNext())
			{
				return false;
			}
			WaitForSeconds wait = coroutine.Routine.Current as WaitForSeconds;
			coroutine.ReadyFrame = Time.frameCount + 1;
			coroutine.ReadyTime = wait == null ? 0f : Time.time + wait.Seconds;
			return true;
		}

		private static void LoadPendingScene()
		{
			string sceneName = _pendingScene;
			_pendingScene = null;
			DestroyAll();
			_loading = true;
			try
			{
				_sceneBuilders[sceneName]();
			}
			finally
			{
				_loading = false;
			}
			ActiveScene = sceneName;
			foreach (GameObject gameObject in Objects.ToArray())
			{
				if (gameObject.activeInHierarchy)
				{
					AwakeObject(gameObject);
				}
			}
		}

		private static bool IsLive(MonoBehaviour behaviour)
		{
			return !behaviour.IsDestroyed && behaviour.enabled && behaviour.Awoken && behaviour.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in Objects.ToArray())
			{
				foreach (Component component in gameObject.Components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && IsLive(behaviour))
					{
						behaviours.Add(behaviour);
					}
				}
			}
			return behaviours;
		}

		private static void CallOnLive(string methodName)
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (behaviour.Started && IsLive(behaviour))
				{
					Call(behaviour, methodName);
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Loads happen at the start of the next frame: the scene's objects are destroyed and the
	/// registered builder makes the new ones.
	/// </summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineHost.LoadScene(sceneName);
		}

		public static void LoadSceneAsync(string sceneName)
		{
			EngineHost.LoadScene(sceneName);
		}
	}
}
