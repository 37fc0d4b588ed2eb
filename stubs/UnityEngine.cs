// A plain stand-in for the Unity engine, which can't be had here: it draws nothing, and the start
// plays its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy(GameObject g) {
			GameObject.scene.Remove(g);
		}

		// Nothing to do: the stand-in unloads no scene.
		public static void DontDestroyOnLoad(GameObject g) {
		}

		// Copies the component's GameObject and children.
		public static Object Instantiate(Object original) {
			Component c = (Component)original;
			return Copy(c.gameObject).components[c.gameObject.components.IndexOf(c)];
		}

		static GameObject Copy(GameObject g) {
			GameObject n = new GameObject(g.name) { activeSelf = g.activeSelf };
			// Skip(1) leaves out the Transform, so the copy keeps a fresh one at zero position,
			// unlike Unity, which copies transform values.
			foreach (Component c in g.components.Skip(1)) {
				n.Add((Component)c.MemberwiseClone());
			}
			foreach (Transform t in g.transform) {
				Copy(t.gameObject).transform.parent = n.transform;
			}
			return n;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.components.OfType<T>().FirstOrDefault();
		}

		// Calls the method, a private one too; a coroutine runs to its first yield.
		public void SendMessage(string method) {
			// Only this component's own class is searched, and a missing method is ignored, unlike
			// Unity, which calls every MonoBehaviour on the GameObject and logs an error when none
			// has the method.
			IEnumerator e = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null) as IEnumerator;
			if (e != null && e.MoveNext()) {
				MonoBehaviour.coroutines.Add(e);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		bool started;

		// Start once, then Update, for each active behaviour; then the earlier frames' coroutines.
		public static void PlayFrame() {
			List<IEnumerator> resumed = coroutines.ToList();
			// Only the object's own activeSelf is checked, unlike Unity, which also needs every
			// parent to be active.
			foreach (MonoBehaviour b in GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
				if (!b.started) {
					b.started = true;
					b.SendMessage("Start");
				}
				b.SendMessage("Update");
			}
			foreach (IEnumerator e in resumed) {
				if (!e.MoveNext()) {
					coroutines.Remove(e);
				}
			}
			Input.keyUp = null;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, where activating an object calls them.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (activeSelf) {
				c.SendMessage("Awake");
			}
			return c;
		}

		public static GameObject Find(string name) {
			return scene.FirstOrDefault(g => g.activeSelf && g.name == name);
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position, localPosition;
		Transform p;
		List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return p; }
			set { p?.children.Remove(this); p = value; p?.children.Add(this); }
		}

		// A copy: children may be destroyed on the way.
		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		// Set by the start, cleared by the frame.
		public static KeyCode? keyUp;

		public static bool GetKeyUp(KeyCode key) {
			return keyUp == key;
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool quit;

		public static void Quit() {
			quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
	}

	public static class Random {
		public static int Range(int min, int max) {
			return new System.Random().Next(min, max);
		}
	}

	// The folder WWW_ROOT stands in for the server.
	public class WWW {
		public string text = "";
		public Texture2D texture = new Texture2D();

		public WWW(string url) {
			try {
				texture.bytes = File.ReadAllBytes(Environment.GetEnvironmentVariable("WWW_ROOT") + new Uri(url).AbsolutePath);
				text = Encoding.UTF8.GetString(texture.bytes);
			}
			catch (Exception e) {
				Console.Error.WriteLine(url + ": " + e.Message);
			}
		}
	}

	public class Texture2D {
		public byte[] bytes = new byte[0];
	}

	public class GUITexture : Component {
		public Texture2D texture = new Texture2D();
	}

	public class TextMesh : Component {
		public string text;
	}
}
