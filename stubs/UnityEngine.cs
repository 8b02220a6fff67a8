// Stand-in for the Unity engine: only the members these scripts call. One static scene, a player loop
// that counts ticks, not seconds, and GUILayout drawing as text on standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object[] FindObjectsOfType(Type type) => GameObject.scene.Where(type.IsInstanceOfType).ToArray();
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject;
		private List<string> invoked = new List<string>();
		/// <summary>
		/// Ignores time and repeatRate: Tick calls the method once per tick, where Unity waits time
		/// seconds and then repeats every repeatRate seconds.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invoked.Add(methodName);
		public void CancelInvoke(string methodName) => invoked.RemoveAll(m => m == methodName);

		public static void Tick()
		{
			foreach(MonoBehaviour component in GameObject.scene.SelectMany(g => g.components).ToList())
				foreach(string methodName in component.invoked.ToList())
					component.GetType().GetMethod(methodName).Invoke(component, null);
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>();
		public string name;
		public List<MonoBehaviour> components = new List<MonoBehaviour>();
		public GameObject(string name) { this.name = name; scene.Add(this); }
		public static GameObject Find(string name) => scene.Find(g => g.name == name);
		public MonoBehaviour GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			// Only a public Awake runs and Start is never called, whereas Unity calls either
			// regardless of access and calls Start before the first frame.
			typeof(T).GetMethod("Awake")?.Invoke(component, null);
			return component;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach(MonoBehaviour component in components.ToList()) {
				var method = component.GetType().GetMethod(methodName);
				method?.Invoke(component, method.GetParameters().Length > 0 ? new[] { value } : null);
			}
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }
	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer }
	public enum EventType { KeyDown, MouseUp }
	public enum KeyCode { None, BackQuote }
	public class Texture : Object { public string name; }
	public class GUILayoutOption { }
	public static class Screen { public static int width = 640; }
	public static class GUI { public static int depth; }
	public static class Application { public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		// The stand-in's own: the caption clicked or the text typed.
		public string text;
	}

	public static class GUILayout
	{
		private static void Draw(string text) => Console.Write(text + " ");
		private static bool Clicked(string caption) => Event.current?.type == EventType.MouseUp && Event.current.text == caption;
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text) => Draw(text);
		public static void Label(Texture image) => Draw(image.name);

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Draw("<" + text + ">");
			return Clicked(text);
		}

		public static bool Toggle(bool value, string text)
		{
			value ^= Clicked(text.Trim());
			Draw((value ? "[x]" : "[ ]") + text);
			return value;
		}

		public static string TextField(string text, params GUILayoutOption[] options) => TextField(text, int.MaxValue, options);

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			if(Event.current?.type == EventType.KeyDown && Event.current.text != null)
				text = Event.current.text.Substring(0, Math.Min(maxLength, Event.current.text.Length));
			Draw("[" + text + "]");
			return text;
		}
	}
}
