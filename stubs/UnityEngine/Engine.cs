/*
 * Stand-in for the Unity engine, not Unity itself: the frame loop that Unity runs, scenes, time,
 * input set by the host, a GUI that records each pass for the host to print, and PlayerPrefs kept
 * in a plain file. Engine is the host's handle on it; Unity has no such class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		// Sounds played, scenes loaded and Debug messages, in order.
		public static List<string> log = new List<string>();
		public static float step = 0.02f;
		internal static List<(Object o, float at)> doomed = new List<(Object, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string nextLevel;

		public static void Report(string line) => log.Add(line);
		internal static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();
		static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// Takes a template out of the running scene: only its copies start, update and are found.
		public static GameObject Prefab(GameObject g)
		{
			objects.Remove(g);
			foreach (var child in g.transform.children)
				Prefab(child.gameObject);
			return g;
		}

		// Leaves no scene, time, input or log behind.
		public static void Reset()
		{
			objects.Clear();
			log.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			nextLevel = null;
			Time.time = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.mouse = new bool[3];
			Input.EndFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, Wake(routine)));
		}

		static float Wake(IEnumerator routine) => Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			foreach (var body in Active().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null)) {
				if (body.useGravity)
					body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			Triggers();
			foreach (var b in Behaviours().Where(b => b.started))
				if (b)
					b.Send("Update");
			foreach (var r in routines.ToList()) {
				if (r.owner && Time.time < r.at)
					continue;
				routines.Remove(r);
				if (r.owner && r.routine.MoveNext())
					routines.Add((r.owner, r.routine, Wake(r.routine)));
			}
			GUI.Begin();
			foreach (var b in Behaviours())
				if (b)
					b.Send("OnGUI");
			Input.EndFrame();
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) {
				doomed.Remove(d);
				if (d.o)
					d.o.Kill();
			}
			if (nextLevel != null)
				Load();
		}

		// OnTriggerEnter goes to both sides when two colliders' boxes begin to overlap.
		static void Triggers()
		{
			var colliders = Active().SelectMany(g => g.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position, s = (a.transform.lossyScale + b.transform.lossyScale) / 2;
					if (Math.Abs(d.x) >= s.x || Math.Abs(d.y) >= s.y || Math.Abs(d.z) >= s.z)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					foreach (var (self, other) in new[] { (a, b), (b, a) })
						foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
							m.Send("OnTriggerEnter", other);
				}
			touching = now;
		}

		// The old scene goes, the builder makes the new one, and its scripts hear OnLevelWasLoaded before Start.
		static void Load()
		{
			int level = Array.FindIndex(Application.levels, l => l.name == nextLevel);
			nextLevel = null;
			foreach (var g in objects.ToList())
				g.Kill();
			touching.Clear();
			Application.loadedLevel = level;
			Report("scene " + Application.levels[level].name);
			Application.levels[level].build();
			foreach (var b in Behaviours())
				b.Send("OnLevelWasLoaded", level);
		}
	}

	public enum RuntimePlatform { OSXWebPlayer, WindowsWebPlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// The scenes by index, each with the host's builder.
		public static (string name, Action build)[] levels = { };
		public static int loadedLevel { get; internal set; }
		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) => Engine.nextLevel = name;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public enum KeyCode { Escape = 27, P = 112 }

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		// Keys pressed and text typed this frame.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static string inputString = "";
		// Pixels from the bottom left.
		public static Vector3 mousePosition;
		public static bool[] mouse = new bool[3];
		static bool[] lastMouse = new bool[3];

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButton(int button) => mouse[button];
		public static bool GetMouseButtonDown(int button) => mouse[button] && !lastMouse[button];
		public static bool GetMouseButtonUp(int button) => !mouse[button] && lastMouse[button];

		internal static void EndFrame()
		{
			keys.Clear();
			inputString = "";
			lastMouse = (bool[])mouse.Clone();
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name;
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	// Records each pass, with groups' offsets added, for the host to print.
	public static class GUI
	{
		public static Color color;
		public static List<string> drawn = new List<string>();
		static Vector2 offset;
		static Stack<Vector2> groups = new Stack<Vector2>();

		internal static void Begin()
		{
			drawn.Clear();
			groups.Clear();
			offset = Vector2.zero;
		}

		static Rect At(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode) => drawn.Add("texture " + image.name + " " + At(position));
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add("label " + text.Replace("\n", " ") + " " + At(position));

		// True when the left button went down inside it this frame.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add("button " + text + " " + At(position));
			return Input.GetMouseButtonDown(0) && At(position).Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		// Adds this frame's typed characters, a backspace taking one off, then cuts to maxLength.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			foreach (char c in Input.inputString)
				text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
			if (text.Length > maxLength)
				text = text.Substring(0, maxLength);
			drawn.Add("field " + text + " " + At(position));
			return text;
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() => offset = groups.Pop();
	}

	// One key and value a line, tab between, in the file at path.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static string loaded;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs()
		{
			if (loaded != path) {
				loaded = path;
				prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return prefs;
		}

		public static string GetString(string key, string defaultValue) => Prefs().TryGetValue(key, out var v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		// The score screens save the table on every GUI pass, so the file is written only on a change.
		public static void SetString(string key, string value)
		{
			if (Prefs().TryGetValue(key, out var old) && old == value)
				return;
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Debug
	{
		public static void LogError(object message) => Engine.Report("error " + message);
	}
}
