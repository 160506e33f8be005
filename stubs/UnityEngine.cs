// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only what src/ and example/ call.
// Nothing is drawn or played; Engine.Frame runs one frame of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public static void print (object message) => Debug.Log (message);
		public void StartCoroutine (string methodName) => Engine.Run (this, (IEnumerator)Engine.Call (this, methodName));
	}

	public class GameObject
	{
		public string name;
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localEulerAngles;
		public Transform GetChild (int index) => children [index];
		/// <summary>
		/// Unity's SetParent also takes the transform out of its old parent's children; here it is
		/// only added to the new parent, and a null parent throws.
		/// </summary>
		public void SetParent (Transform parent) => parent.children.Add (this);
		public IEnumerator GetEnumerator () => children.GetEnumerator ();
		static float Wrap (float angle) => (angle % 360 + 360) % 360;

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			var a = localEulerAngles;
			localEulerAngles = new Vector3 { x = Wrap (a.x + xAngle), y = Wrap (a.y + yAngle), z = Wrap (a.z + zAngle) };
		}
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Time
	{
		public static float time, timeScale = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out var v) && int.TryParse (v, out var i) ? i : defaultValue;

		/// <summary>
		/// Unity keeps changes in memory until Save or quit; this stub writes the file on every
		/// SetInt and DeleteAll.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			values [key] = value.ToString ();
			Save ();
		}

		public static void DeleteAll ()
		{
			values.Clear ();
			Save ();
		}

		public static void Save () => File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class AudioClip { }

	public class Sprite
	{
		public string name;
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip, float volumeScale) { }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static KeyCode? keyDown; // for one frame: Engine.Frame clears it
		public static bool GetKeyDown (KeyCode key) => keyDown == key;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL " + url);

		// Ends the current scene, its objects and coroutines.
		public static void LoadLevel (int index)
		{
			// Unity finishes the load at a later frame and destroys the old objects then; here the
			// scene ends at once and loadedLevel changes before the next frame.
			Engine.objects.Clear ();
			Engine.routines.Clear ();
			loadedLevel = index;
		}
	}

	public static class Engine
	{
		public const float step = 0.0625f;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)> ();

		internal static object Call (MonoBehaviour behaviour, string method) => behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, null);

		// Runs a coroutine to its next yield, and keeps it while its owner is in the scene.
		internal static void Run (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext () && objects.Contains (owner.gameObject)) {
				routines.Add ((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		public static void Frame ()
		{
			// Only each object's own activeSelf is checked, so behaviours under an inactive parent
			// still update, unlike Unity.
			foreach (var behaviour in objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ()) {
				if (!behaviour.started) {
					behaviour.started = true;
					Call (behaviour, "Start");
				}
				Call (behaviour, "Update");
			}
			Input.keyDown = null;
			Time.time += step * Time.timeScale;
			foreach (var r in routines.Where (r => r.due <= Time.time).ToList ()) {
				routines.Remove (r);
				Run (r.owner, r.routine);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable;
	}
}
