// Stand-in for the Unity engine: only the members that src/ and the start use. Engine holds the
// engine's own part: the frame loop, key presses, clicks and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || Gone(a) && Gone(b);
		}
		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
		static bool Gone(Object o)
		{
			return o is null || (o is Component c ? c.gameObject : (GameObject)o).destroyed;
		}
		/// <summary>
		/// Only a GameObject can be passed in this stub, as the cast throws for a component, unlike
		/// Unity, which keeps the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Only stored in this stub: unlike Unity, a parent's SetActive does not hide its children
		/// from Find.
		/// </summary>
		public Transform parent;
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal bool kept, destroyed;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf
		{
			get { return active; }
		}
		public void SetActive(bool value)
		{
			bool woken = value && !active;
			active = value;
			if(woken)
				components.ForEach(c => Engine.Call(c, "OnEnable"));
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T added = new T { gameObject = this };
			components.Add(added);
			// Awake runs here even on an inactive object, unlike Unity, which waits until the
			// object is activated.
			Engine.Call(added, "Awake");
			if(active)
				Engine.Call(added, "OnEnable");
			return added;
		}
		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
		// Finds active objects only.
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.routines.Add((this, Delay(methodName, Time.time + time)));
		}
		IEnumerator Delay(string methodName, float due)
		{
			while(Time.time < due)
				yield return 0;
			Engine.Call(this, methodName);
		}
		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Engine.Call(this, methodName);
			if(routine.MoveNext())
				Engine.routines.Add((this, routine));
		}
	}

	public class Animator : Component
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}
		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}
		public int GetInteger(string name)
		{
			return parameters.TryGetValue(name, out object value) ? (int)value : 0;
		}
		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out object value) && (bool)value;
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			// Takes the first Camera of any object, unlike Unity, which wants an enabled camera
			// tagged MainCamera.
			get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step in this stub, unlike Unity, where each frame measures its own.
		/// </summary>
		public static float deltaTime = 0.25f;
		public static float time;
	}

	public enum KeyCode { Escape }

	public enum TextAnchor { LowerCenter }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public class AsyncOperation
	{
		public bool isDone;
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static string loadedLevelName;

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.level = name;
			return Engine.loading = new AsyncOperation();
		}
		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public class DisallowMultipleComponent : Attribute
	{
	}

	// The engine's own part: runs frames, presses keys, clicks buttons and loads scenes.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> loader;
		public static bool quit;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<KeyCode> keys = new List<KeyCode>();
		internal static AsyncOperation loading;
		internal static string level;

		internal static object Call(Component target, string method)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
		}
		// Destroys the scene's objects, all of them when fresh, else those not kept, and builds the scene.
		public static void Load(string scene, bool fresh = false)
		{
			objects.ForEach(o => o.destroyed = fresh || !o.kept);
			objects.RemoveAll(o => o.destroyed);
			routines.RemoveAll(r => r.owner == null);
			Application.loadedLevelName = scene;
			loader(scene);
		}
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			MonoBehaviour[] behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach(MonoBehaviour behaviour in behaviours)
				Call(behaviour, "Update");
			routines.RemoveAll(r => !r.routine.MoveNext());
			keys.Clear();
			if(loading != null)
			{
				Load(level);
				loading.isDone = true;
				loading = null;
			}
		}
		public static void Play(float seconds)
		{
			for(float played = 0; played < seconds; played += Time.deltaTime)
				Frame();
		}
		// Holds the key down for the next frame.
		public static void Press(KeyCode key)
		{
			keys.Add(key);
		}
		// Clicks the button that calls this public method of a component in the scene.
		public static void Click(string method)
		{
			Component target = objects.Where(o => o.activeSelf).SelectMany(o => o.components)
				.FirstOrDefault(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) != null);
			if(target != null)
				Call(target, method);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
