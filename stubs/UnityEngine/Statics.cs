// Stand-in for the Unity engine (UnityEngine statics: Time, Input, KeyCode, Debug, Application, PlayerPrefs,
// JsonUtility, Screen, Random, enums and attributes), written for this project.
// The host (frame loop, tests) drives the state through the public setters and hooks: Time.time/deltaTime/frameCount,
// Input.SetKey/SetMouseButton/SetAxis/mousePosition/deviceOrientation/NextFrame/Reset, Debug.Logged,
// Application.OpenedURLs/QuitCalled/Reset, PlayerPrefs.DeleteAll, Screen.width/height.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; set; }
		public static float deltaTime { get; set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; set; }
		/// <summary>
		/// Counts from when this class's static fields are initialized, not from the start of the
		/// player as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		public static void Advance(float step) { deltaTime = step * timeScale; time += deltaTime; frameCount++; }
		public static void Reset() { time = 0f; deltaTime = 0f; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// Never returns 1, since NextDouble stays below 1. Unity's Random.value can return 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>
		/// max itself is never returned, because NextDouble stays below 1. Unity's float Range
		/// includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		/// <summary>
		/// The seed drives System.Random, so a given seed yields a different sequence here than the
		/// same seed does in Unity.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Keypad0 = 256,
		Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264,
		Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
		KeypadEnter = 271, KeypadEquals = 272, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277,
		Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
		F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296, Alpha0 = 48, Alpha1 = 49,
		Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, Exclaim = 33,
		DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47, Colon = 58, Semicolon = 59, Less = 60,
		Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94,
		Underscore = 95, BackQuote = 96, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
		K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119,
		X = 120, Y = 121, Z = 122, LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Numlock = 300,
		CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307,
		LeftAlt = 308, RightMeta = 309, RightCommand = 309, RightApple = 309, LeftMeta = 310, LeftCommand = 310, LeftApple = 310,
		LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329, JoystickButton0 = 330,
		JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335,
		JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340,
		JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345,
		JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349, Joystick1Button0 = 350,
		Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354, Joystick1Button5 = 355,
		Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358, Joystick1Button9 = 359, Joystick1Button10 = 360,
		Joystick1Button11 = 361, Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364, Joystick1Button15 = 365,
		Joystick1Button16 = 366, Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369, Joystick2Button0 = 370,
		Joystick2Button1 = 371, Joystick2Button2 = 372, Joystick2Button3 = 373, Joystick2Button4 = 374, Joystick2Button5 = 375,
		Joystick2Button6 = 376, Joystick2Button7 = 377, Joystick2Button8 = 378, Joystick2Button9 = 379, Joystick2Button10 = 380,
		Joystick2Button11 = 381, Joystick2Button12 = 382, Joystick2Button13 = 383, Joystick2Button14 = 384, Joystick2Button15 = 385,
		Joystick2Button16 = 386, Joystick2Button17 = 387, Joystick2Button18 = 388, Joystick2Button19 = 389, Joystick3Button0 = 390,
		Joystick3Button1 = 391, Joystick3Button2 = 392, Joystick3Button3 = 393, Joystick3Button4 = 394, Joystick3Button5 = 395,
		Joystick3Button6 = 396, Joystick3Button7 = 397, Joystick3Button8 = 398, Joystick3Button9 = 399, Joystick3Button10 = 400,
		Joystick3Button11 = 401, Joystick3Button12 = 402, Joystick3Button13 = 403, Joystick3Button14 = 404, Joystick3Button15 = 405,
		Joystick3Button16 = 406, Joystick3Button17 = 407, Joystick3Button18 = 408, Joystick3Button19 = 409, Joystick4Button0 = 410,
		Joystick4Button1 = 411, Joystick4Button2 = 412, Joystick4Button3 = 413, Joystick4Button4 = 414, Joystick4Button5 = 415,
		Joystick4Button6 = 416, Joystick4Button7 = 417, Joystick4Button8 = 418, Joystick4Button9 = 419, Joystick4Button10 = 420,
		Joystick4Button11 = 421, Joystick4Button12 = 422, Joystick4Button13 = 423, Joystick4Button14 = 424, Joystick4Button15 = 425,
		Joystick4Button16 = 426, Joystick4Button17 = 427, Joystick4Button18 = 428, Joystick4Button19 = 429, Joystick5Button0 = 430,
		Joystick5Button1 = 431, Joystick5Button2 = 432, Joystick5Button3 = 433, Joystick5Button4 = 434, Joystick5Button5 = 435,
		Joystick5Button6 = 436, Joystick5Button7 = 437, Joystick5Button8 = 438, Joystick5Button9 = 439, Joystick5Button10 = 440,
		Joystick5Button11 = 441, Joystick5Button12 = 442, Joystick5Button13 = 443, Joystick5Button14 = 444, Joystick5Button15 = 445,
		Joystick5Button16 = 446, Joystick5Button17 = 447, Joystick5Button18 = 448, Joystick5Button19 = 449, Joystick6Button0 = 450,
		Joystick6Button1 = 451, Joystick6Button2 = 452, Joystick6Button3 = 453, Joystick6Button4 = 454, Joystick6Button5 = 455,
		Joystick6Button6 = 456, Joystick6Button7 = 457, Joystick6Button8 = 458, Joystick6Button9 = 459, Joystick6Button10 = 460,
		Joystick6Button11 = 461, Joystick6Button12 = 462, Joystick6Button13 = 463, Joystick6Button14 = 464, Joystick6Button15 = 465,
		Joystick6Button16 = 466, Joystick6Button17 = 467, Joystick6Button18 = 468, Joystick6Button19 = 469, Joystick7Button0 = 470,
		Joystick7Button1 = 471, Joystick7Button2 = 472, Joystick7Button3 = 473, Joystick7Button4 = 474, Joystick7Button5 = 475,
		Joystick7Button6 = 476, Joystick7Button7 = 477, Joystick7Button8 = 478, Joystick7Button9 = 479, Joystick7Button10 = 480,
		Joystick7Button11 = 481, Joystick7Button12 = 482, Joystick7Button13 = 483, Joystick7Button14 = 484, Joystick7Button15 = 485,
		Joystick7Button16 = 486, Joystick7Button17 = 487, Joystick7Button18 = 488, Joystick7Button19 = 489, Joystick8Button0 = 490,
		Joystick8Button1 = 491, Joystick8Button2 = 492, Joystick8Button3 = 493, Joystick8Button4 = 494, Joystick8Button5 = 495,
		Joystick8Button6 = 496, Joystick8Button7 = 497, Joystick8Button8 = 498, Joystick8Button9 = 499, Joystick8Button10 = 500,
		Joystick8Button11 = 501, Joystick8Button12 = 502, Joystick8Button13 = 503, Joystick8Button14 = 504, Joystick8Button15 = 505,
		Joystick8Button16 = 506, Joystick8Button17 = 507, Joystick8Button18 = 508, Joystick8Button19 = 509
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, KeyCode> names = BuildNames();

		public static Vector3 mousePosition { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		static Dictionary<string, KeyCode> BuildNames()
		{
			var d = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				int c = (int)k;
				if (c >= 33 && c <= 126) d[((char)c).ToString()] = k;
			}
			void Add(string n, KeyCode k) => d[n] = k;
			Add("backspace", KeyCode.Backspace); Add("delete", KeyCode.Delete); Add("tab", KeyCode.Tab); Add("clear", KeyCode.Clear);
			Add("return", KeyCode.Return); Add("pause", KeyCode.Pause); Add("escape", KeyCode.Escape); Add("space", KeyCode.Space);
			for (int i = 0; i <= 9; i++) Add("[" + i + "]", KeyCode.Keypad0 + i);
			Add("[.]", KeyCode.KeypadPeriod); Add("[/]", KeyCode.KeypadDivide); Add("[*]", KeyCode.KeypadMultiply);
			Add("[-]", KeyCode.KeypadMinus); Add("[+]", KeyCode.KeypadPlus); Add("enter", KeyCode.KeypadEnter); Add("equals", KeyCode.KeypadEquals);
			Add("up", KeyCode.UpArrow); Add("down", KeyCode.DownArrow); Add("right", KeyCode.RightArrow); Add("left", KeyCode.LeftArrow);
			Add("insert", KeyCode.Insert); Add("home", KeyCode.Home); Add("end", KeyCode.End); Add("page up", KeyCode.PageUp); Add("page down", KeyCode.PageDown);
			for (int i = 1; i <= 15; i++) Add("f" + i, KeyCode.F1 + (i - 1));
			Add("numlock", KeyCode.Numlock); Add("caps lock", KeyCode.CapsLock); Add("scroll lock", KeyCode.ScrollLock);
			Add("right shift", KeyCode.RightShift); Add("left shift", KeyCode.LeftShift); Add("right ctrl", KeyCode.RightControl); Add("left ctrl", KeyCode.LeftControl);
			Add("right alt", KeyCode.RightAlt); Add("left alt", KeyCode.LeftAlt); Add("right cmd", KeyCode.RightCommand); Add("left cmd", KeyCode.LeftCommand);
			Add("left super", KeyCode.LeftWindows); Add("right super", KeyCode.RightWindows); Add("alt gr", KeyCode.AltGr);
			Add("help", KeyCode.Help); Add("print", KeyCode.Print); Add("sys req", KeyCode.SysReq); Add("break", KeyCode.Break); Add("menu", KeyCode.Menu);
			for (int i = 0; i <= 6; i++) Add("mouse " + i, KeyCode.Mouse0 + i);
			for (int i = 0; i < 20; i++) Add("joystick button " + i, KeyCode.JoystickButton0 + i);
			for (int j = 1; j <= 8; j++) for (int i = 0; i < 20; i++) Add("joystick " + j + " button " + i, KeyCode.JoystickButton0 + 20 * j + i);
			return d;
		}

		static KeyCode Named(string name)
		{
			if (name != null && names.TryGetValue(name, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKey(string name) => held.Contains(Named(name));
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyDown(string name) => down.Contains(Named(name));
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKeyUp(string name) => up.Contains(Named(name));
		public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
		/// <summary>
		/// An axis that was never set returns 0. Unity throws an ArgumentException for an axis name
		/// not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

		// host side
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) { if (held.Add(key)) down.Add(key); }
			else if (held.Remove(key)) up.Add(key);
		}
		public static void SetKey(string name, bool pressed) => SetKey(Named(name), pressed);
		public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void NextFrame() { down.Clear(); up.Clear(); }
		public static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mousePosition = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public static class Debug
	{
		public static readonly List<string> Logged = new List<string>();
		static void Write(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			lock (Logged) Logged.Add(s);
			Console.Out.WriteLine(s);
		}
		public static void Log(object message) => Write(message);
		/// <summary>
		/// Warnings, errors and exceptions are stored and printed exactly like Log messages, with
		/// no log type kept. Unity marks each entry with its type.
		/// </summary>
		public static void LogWarning(object message) => Write(message);
		public static void LogError(object message) => Write(message);
		public static void LogException(Exception exception) => Write(exception);
	}

	public static class Application
	{
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled { get; set; }
		public static string productName { get; set; } = "Program";
		public static bool runInBackground { get; set; }
		/// <summary>The device the player runs on, set by the host as the device would.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Only records and logs the URL; nothing is opened. Unity hands the URL to the system's
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Only sets the flag for the host to read, and the program keeps running. A Unity player
		/// quits.
		/// </summary>
		public static void Quit() { QuitCalled = true; }
		public static void Reset() { OpenedURLs.Clear(); QuitCalled = false; productName = "Program"; runInBackground = false; platform = RuntimePlatform.LinuxPlayer; }
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary, and Save below does nothing, so no value outlasts
		/// the process. Unity writes PlayerPrefs to disk.
		/// </summary>
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) { lock (strings) return strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { lock (strings) strings[key] = value; }
		public static bool HasKey(string key) { lock (strings) return strings.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (strings) strings.Remove(key); }
		public static void DeleteAll() { lock (strings) strings.Clear(); }
		public static void Save() { }
	}

	// Unity's serializer rules: public or [SerializeField] instance fields (not [NonSerialized], static, const or readonly);
	// primitives, strings, enums (as numbers), [Serializable] classes/structs, arrays and List<T> of those.
	// A null string is written "", a null nested object as its default fields, a null array as [].
	public static class JsonUtility
	{
		static readonly JsonWriterOptions plain = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonWriterOptions pretty = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Indented = true, IndentSize = 4 };

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			// Any engine Object is rejected, MonoBehaviour and ScriptableObject included. Unity's
			// ToJson serializes the fields of a MonoBehaviour or ScriptableObject.
			if (IsEngineObject(obj.GetType())) throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, prettyPrint ? pretty : plain)) WriteObject(w, obj, obj.GetType());
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (type == null) throw new ArgumentNullException("type");
			if (type.IsAbstract || IsEngineObject(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object o = New(type);
			Overwrite(json, ref o, type);
			return o;
		}

		static void Overwrite(string json, ref object o, Type type)
		{
			JsonDocument doc;
			try { doc = JsonDocument.Parse(json); }
			catch (JsonException) { throw new ArgumentException("JSON parse error: Invalid value."); }
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				o = ReadInto(doc.RootElement, o, type);
			}
		}

		static bool IsEngineObject(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Object") return true;
			return false;
		}

		// as Unity documents it, the constructor is not run: fields absent from the json keep default(T)
		static object New(Type t) => RuntimeHelpers.GetUninitializedObject(t);

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
			foreach (Type c in chain)
				foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (Kind(f.FieldType) != 0) yield return f;
				}
		}

		// 1 primitive/string/enum, 2 serializable object, 3 array, 4 List<T>, 0 not serialized
		static int Kind(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t == typeof(IntPtr) || t == typeof(UIntPtr) ? 0 : 1;
			if (t.IsArray) return t.GetArrayRank() == 1 && ElementKind(t.GetElementType()) ? 3 : 0;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return ElementKind(t.GetGenericArguments()[0]) ? 4 : 0;
			if (t.IsAbstract || t.IsGenericType || IsEngineObject(t) || t.IsPointer) return 0;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) ? 2 : 0;
		}
		static bool ElementKind(Type t) { int k = Kind(t); return k == 1 || k == 2; }

		static void WriteObject(Utf8JsonWriter w, object o, Type t)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Fields(t))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(o), f.FieldType);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type t)
		{
			switch (Kind(t))
			{
				case 1:
					if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
					else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
					else if (t == typeof(char)) w.WriteNumberValue((int)(char)v);
					else if (t == typeof(float)) w.WriteNumberValue((float)v);
					else if (t == typeof(double)) w.WriteNumberValue((double)v);
					else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
					else w.WriteNumberValue(Convert.ToInt64(v));
					break;
				case 2:
					WriteObject(w, v ?? New(t), t);
					break;
				default:
					Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					w.WriteStartArray();
					if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, item, e);
					w.WriteEndArray();
					break;
			}
		}

		static object ReadInto(JsonElement el, object o, Type t)
		{
			foreach (FieldInfo f in Fields(t))
			{
				if (!el.TryGetProperty(f.Name, out JsonElement v)) continue;
				object cur = f.GetValue(o);
				if (TryRead(v, f.FieldType, cur, out object r)) f.SetValue(o, r);
			}
			return o;
		}

		static bool TryRead(JsonElement v, Type t, object current, out object r)
		{
			r = null;
			switch (Kind(t))
			{
				case 1:
					if (t == typeof(string))
					{
						if (v.ValueKind == JsonValueKind.String) r = v.GetString();
						else if (v.ValueKind == JsonValueKind.Number || v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) r = v.GetRawText();
						else return false;
						return true;
					}
					if (t == typeof(bool))
					{
						if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) { r = v.GetBoolean(); return true; }
						if (v.ValueKind == JsonValueKind.Number) { r = v.GetDouble() != 0; return true; }
						return false;
					}
					double d;
					if (v.ValueKind == JsonValueKind.Number) d = v.GetDouble();
					else if (v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
					else return false;
					if (t.IsEnum) r = Enum.ToObject(t, (long)d);
					else if (t == typeof(float)) r = (float)d;
					else if (t == typeof(double)) r = d;
					else if (t == typeof(char)) r = (char)(int)d;
					else r = Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
					return true;
				case 2:
					if (v.ValueKind != JsonValueKind.Object) return false;
					r = ReadInto(v, current ?? New(t), t);
					return true;
				default:
					if (v.ValueKind != JsonValueKind.Array) return false;
					Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					var items = new List<object>();
					foreach (JsonElement item in v.EnumerateArray())
						items.Add(TryRead(item, e, null, out object x) ? x : e.IsValueType || Kind(e) == 2 ? New(e) : null);
					if (t.IsArray)
					{
						Array a = Array.CreateInstance(e, items.Count);
						for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
						r = a;
					}
					else
					{
						IList l = (IList)Activator.CreateInstance(t);
						foreach (object x in items) l.Add(x);
						r = l;
					}
					return true;
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class HelpURLAttribute : Attribute
	{
		public string URL { get; }
		public HelpURLAttribute(string url) { URL = url; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public string componentMenu { get; }
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
	}

	public sealed class ImageEffectTransformsToLDR : Attribute { }
}
