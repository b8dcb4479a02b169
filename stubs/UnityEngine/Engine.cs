// Stand-in for the Unity engine, written for this project: the player loop that Unity runs, driven by the host.
// Engine.Frame() runs one frame (Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, destroys) and advances
// Time by a fixed step; scenes are built by builders the host registers (engine scenes are not written).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> to_destroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Action> pending_loads = new List<Action>();
		static readonly List<Coroutine> end_of_frame = new List<Coroutine>();
		internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
		internal static SceneData ActiveScene = new SceneData { name = "", buildIndex = 0, isLoaded = true };
		internal static readonly List<SceneData> loaded = new List<SceneData> { ActiveScene };
		static SceneData building;
		static int batch;
		static readonly List<GameObject> batched = new List<GameObject>();

		public static int FrameCount { get; private set; }
		/// <summary>Called by the host with a scene's name to build it (the scene's objects as the inspector set them).</summary>
		public static void RegisterScene(string name, Action build) { builders[name] = build; }
		public static bool HasScene(string name) { return builders.ContainsKey(name); }

		/// <summary>A prefab: an object outside every scene (no life cycle, not found), to be instantiated.</summary>
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name, true, false);
			return go;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			foreach (Coroutine c in running) { c.stopped = true; c.done = true; }
			running.Clear();
			objects.Clear(); to_destroy.Clear(); pending_loads.Clear(); end_of_frame.Clear(); builders.Clear(); batched.Clear();
			batch = 0; building = null;
			DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
			ActiveScene = new SceneData { name = "", buildIndex = 0, isLoaded = true };
			loaded.Clear(); loaded.Add(ActiveScene);
			SceneManager.ClearHandlers();
			FrameCount = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			AudioListener.volume = 1f;
			Debug.Logged.Clear();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static SceneData ActiveSceneForNew { get { return building ?? ActiveScene; } }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && g.InWorld).ToList(); }

		internal static void BeginBatch() { batch++; }
		internal static void EndBatch()
		{
			if (--batch > 0) return;
			foreach (GameObject go in batched.ToList()) Refresh(go);
			batched.Clear();
		}

		// ---- life cycle ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			lock (methods)
			{
				if (methods.TryGetValue((type, name), out var m)) return m;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
					if (m != null) break;
				}
				return methods[(type, name)] = m;
			}
		}
		/// <summary>Calls a message method (any visibility) as Unity does; true when the behaviour has it.</summary>
		public static bool Message(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null || mb.destroyed) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { withArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			if (ps.Length > 1) args = ps.Select((p, i) => i == 0 ? args[0] : p.DefaultValue).ToArray();
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (r is IEnumerator routine && !mb.destroyed) mb.StartCoroutine(routine);
			return true;
		}

		/// <summary>Brings the behaviours of go and its children in step with their active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (batch > 0 || building != null) { if (!batched.Contains(go)) batched.Add(go); return; }
			if (!go.InWorld) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				GameObject g = t.gameObject;
				bool active = g.activeInHierarchy;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (b.destroyed || g.destroyed) continue;
					var mb = b as MonoBehaviour;
					if (active && !b.awoken) { b.awoken = true; if (mb != null) Message(mb, "Awake"); }
					if (b.destroyed || g.destroyed) continue;
					bool on = active && b.enabled && b.awoken;
					on = on && g.activeInHierarchy;
					if (on && !b.onEnableCalled) { b.onEnableCalled = true; if (mb != null) Message(mb, "OnEnable"); }
					else if (!on && b.onEnableCalled)
					{
						b.onEnableCalled = false;
						if (mb != null)
						{
							Message(mb, "OnDisable");
							if (!g.activeInHierarchy) { mb.StopAllCoroutines(); }
						}
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			to_destroy.Add(new KeyValuePair<Object, float>(obj, at));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				// as Unity: every OnDisable, then every OnDestroy, parents first, and nothing of the hierarchy is gone
				// before every OnDestroy has run
				List<Transform> all = go.transform.SelfAndDescendants().ToList();
				foreach (Transform t in all)
					foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
						if (mb.onEnableCalled) { mb.onEnableCalled = false; Message(mb, "OnDisable"); }
				List<Component> components = all.SelectMany(t => t.gameObject.components).ToList();
				foreach (Component c in components) if (!c.destroyed) DestroyComponent(c, false);
				foreach (Component c in components) c.destroyed = true;
				foreach (Transform t in all)
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject?.RemoveComponent(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool gone = true)
		{
			if (c is Behaviour b)
			{
				var mb = b as MonoBehaviour;
				if (b.onEnableCalled) { b.onEnableCalled = false; if (mb != null) Message(mb, "OnDisable"); }
				if (mb != null) { mb.StopAllCoroutines(); mb.invokes.Clear(); }
				if (b.awoken && mb != null) Message(mb, "OnDestroy");
			}
			c.destroyed = gone;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject g in SceneObjects())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
						if (!mb.destroyed && mb.enabled && mb.awoken) yield return mb;
		}

		// ---- the frame ----
		public static void Frame()
		{
			foreach (Action load in pending_loads.ToList()) { pending_loads.Remove(load); load(); }
			FrameCount++;
			// Time moves on by the fixed FrameStep every frame, however much real time passes,
			// unlike Unity, where deltaTime is the measured length of the last frame.
			Time.deltaTime = FrameStep; Time.time += FrameStep; Time.frameCount = FrameCount;
			foreach (MonoBehaviour mb in Behaviours().ToList())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Message(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times a frame to keep pace with Time.fixedDeltaTime.
			foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isActiveAndEnabled && mb.started) Message(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isActiveAndEnabled && mb.started) Message(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isActiveAndEnabled && mb.started) Message(mb, "LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here, unlike Unity, which calls it once for each
			// IMGUI event, so at least for a Layout and a Repaint pass.
			foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isActiveAndEnabled && mb.started) Message(mb, "OnGUI");
			GUI.EndFrame();
			foreach (Coroutine c in end_of_frame.ToList()) { end_of_frame.Remove(c); c.waiting = null; Step(c); }
			foreach (var pair in to_destroy.ToList())
				if (pair.Value <= Time.time + 1e-4f) { to_destroy.Remove(pair); DestroyNow(pair.Key); }
			Input.NextFrame();
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		/// <summary>Runs frames until the condition holds; false when maxFrames ran out first.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
			return condition();
		}
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameStep)); }
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours().ToList()) Message(mb, "OnApplicationQuit");
		}

		// ---- Invoke ----
		internal class Invocation { public string method; public float at; public float repeat; }
		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
				foreach (Invocation inv in mb.invokes.ToList())
				{
					if (inv.at > Time.time + 1e-4f) continue;
					if (inv.repeat < 0) mb.invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, FrameStep);
					Message(mb, inv.method);
				}
		}

		// ---- coroutines ----
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			var c = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			owner.coroutines.Add(c);
			running.Add(c);
			Step(c);
			return c;
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in running.ToList())
			{
				if (c.done) continue;
				if (c.stopped || c.owner.destroyed) { Finish(c); continue; }
				if (c.waiting is WaitForEndOfFrame) continue;
				if (!Ready(c.waiting)) continue;
				c.waiting = null;
				Step(c);
			}
			running.RemoveAll(c => c.done);
		}
		static bool Ready(object w)
		{
			switch (w)
			{
				case null: return true;
				case WaitForSeconds s: return Time.time + 1e-4f >= s.until;
				// WaitForSecondsRealtime is measured against the scaled Time.time here, unlike
				// Unity, which measures it in unscaled real time.
				case WaitForSecondsRealtime r: return Time.time + 1e-4f >= r.until;
				case Coroutine co: return co.done;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				case AsyncOperation op: return op.isDone;
				case IEnumerator e: return true;
				// WaitForFixedUpdate lands here and resumes at the next RunCoroutines pass, which
				// comes after Update, unlike Unity, which resumes it right after the next
				// FixedUpdate.
				default: return true;
			}
		}
		static void Step(Coroutine c)
		{
			while (true)
			{
				if (c.stopped || c.owner.destroyed) { Finish(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
				if (y is WaitForSecondsRealtime wr) wr.until = Time.time + wr.waitTime;
				if (y is WaitForEndOfFrame) end_of_frame.Add(c);
				c.waiting = y;
				return;
			}
		}
		static void Finish(Coroutine c) { c.done = true; c.owner.coroutines.Remove(c); running.Remove(c); }

		// ---- scenes ----
		internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op)
		{
			pending_loads.Add(() => { LoadNow(name, mode); if (op != null) op.Complete(); });
		}
		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (!builders.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && g.sceneData != null && g.sceneData != DontDestroyScene && !g.destroyed).ToList())
					DestroyNow(go);
				foreach (SceneData old in loaded.ToList()) { old.isLoaded = false; SceneManager.RaiseUnloaded(new Scene(old)); }
				loaded.Clear();
				to_destroy.RemoveAll(p => p.Key.destroyed);
			}
			// buildIndex is the scene's position in the order of the RegisterScene calls, unlike
			// Unity, where it is the scene's position in the build settings.
			var scene = new SceneData { name = name, buildIndex = builders.Keys.ToList().IndexOf(name), isLoaded = true };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single) ActiveScene = scene;
			building = scene;
			try { build(); }
			finally { building = null; }
			foreach (GameObject go in batched.ToList()) if (go.sceneData == scene) batched.Remove(go);
			foreach (GameObject go in objects.Where(g => g.sceneData == scene && g.transform.parent == null && !g.destroyed).ToList()) Refresh(go);
			SceneManager.RaiseLoaded(new Scene(scene), mode);
		}
	}

	internal class SceneData { public string name; public int buildIndex; public bool isLoaded; }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal bool done, stopped;
		internal string method;
		internal IEnumerator Root;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); method = routine.GetType().Name.Split('>')[0].TrimStart('<'); }
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds; internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		internal float until;
		public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.time + time; }
		public override bool keepWaiting { get { return Time.time < until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal Action completed_actions;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 here, unlike Unity, which reports partial progress while
		/// the scene loads.
		/// </summary>
		public virtual float progress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// Stored but never read: the load completes at the next Frame even when this is false,
		/// unlike Unity, which holds the load at 0.9 progress until it is set to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;
		internal void Complete() { done = true; completed?.Invoke(this); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }
	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene(SceneData d) { data = d; }
		public string name { get { return data?.name; } }
		public int buildIndex { get { return data?.buildIndex ?? -1; } }
		public bool isLoaded { get { return data != null && data.isLoaded; } }
		public bool IsValid() { return data != null; }
		public GameObject[] GetRootGameObjects()
		{
			SceneData d = data;
			return Engine.SceneObjects().Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object o) { return o is Scene s && s.data == data; }
		public override int GetHashCode() { return data?.GetHashCode() ?? 0; }
	}
	public static class SceneManager
	{
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
		internal static void ClearHandlers() { sceneLoaded = null; sceneUnloaded = null; }
		// as Unity: an exception of a handler is logged, the load goes on
		internal static void RaiseLoaded(Scene s, LoadSceneMode m) { try { sceneLoaded?.Invoke(s, m); } catch (Exception e) { Debug.LogException(e); } }
		internal static void RaiseUnloaded(Scene s) { sceneUnloaded?.Invoke(s); }
		public static int sceneCount { get { return Engine.loaded.Count; } }
		public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
		public static Scene GetSceneAt(int i) { return new Scene(Engine.loaded[i]); }
		public static Scene GetSceneByName(string name) { return new Scene(Engine.loaded.FirstOrDefault(s => s.name == name)); }
		public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; Engine.ActiveScene = s.data; return true; }
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { Engine.QueueLoad(name, mode, null); }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { var op = new AsyncOperation(); Engine.QueueLoad(name, mode, op); return op; }
	}
}
