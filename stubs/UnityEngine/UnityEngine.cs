// Stand-in for the Unity engine, which can't be had here: not Unity, only the part of its API that
// the scripts call, and its message calls (Awake, OnEnable, Start, Update, OnApplicationQuit,
// OnDisable, OnDestroy) so that a console program can play the engine's part.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void DontDestroyOnLoad(Object target) {
			// No scene here holds objects of its own, so nothing is unloaded on a scene change.
		}

		/// <summary>
		/// As in Unity, the object goes at the end of the frame, with OnDisable and OnDestroy.
		/// </summary>
		public static void Destroy(Object target) {
			Application.destroyed.Add(target);
		}
	}

	public class GameObject : Object {
		public readonly Transform transform = new Transform();

		public GameObject(string name) {
			this.name = name;
		}

		/// <summary>
		/// setFields stands for the fields that Unity fills from the scene before Awake.
		/// </summary>
		public T AddComponent<T>(Action<T> setFields = null) where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			setFields?.Invoke(component);
			Application.Add(component);
			return component;
		}
	}

	public class Component : Object {
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		internal void Send(string message) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform {
		public Vector3 eulerAngles;

		public void Rotate(Vector3 eulers) {
			eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float value => (float)random.NextDouble();
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	/// <summary>
	/// Holds the live components and runs the engine's loop over them.
	/// </summary>
	public static class Application {
		static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyed = new List<Object>();

		/// <summary>
		/// Set by the environment variable PERSISTENT_DATA_PATH, else a folder under the working directory.
		/// </summary>
		public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistentData";

		internal static void Add(Component component) {
			components.Add(component);
			component.Send("Awake");
			component.Send("OnEnable");
		}

		/// <summary>
		/// Not Unity's: one frame of the engine's loop, Start before a component's first Update.
		/// </summary>
		public static void RunFrame(float deltaTime) {
			Time.deltaTime = deltaTime;
			foreach (Component component in components.ToArray()) {
				if (!component.started) {
					component.started = true;
					component.Send("Start");
				}
				component.Send("Update");
			}
			foreach (Component component in components.FindAll(c => destroyed.Contains(c) || destroyed.Contains(c.gameObject))) {
				component.Send("OnDisable");
				component.Send("OnDestroy");
				components.Remove(component);
			}
			destroyed.Clear();
		}

		/// <summary>
		/// Tells every component of the quit, then destroys them all.
		/// </summary>
		public static void Quit() {
			foreach (Component component in components) {
				component.Send("OnApplicationQuit");
			}
			foreach (Component component in components) {
				component.Send("OnDisable");
				component.Send("OnDestroy");
			}
			components.Clear();
			destroyed.Clear();
		}
	}
}

namespace UnityEngine.UI {
}
