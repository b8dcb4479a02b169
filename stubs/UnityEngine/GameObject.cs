// Stand-in for the Unity engine, written for this project: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		internal SceneData sceneData;
		bool active_self = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		public GameObject(string name, params Type[] types) : this(name, false, types.Contains(typeof(RectTransform)))
		{
			foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, bool raw, bool rect)
		{
			this.name = name;
			tag = "Untagged";
			AttachComponent(rect ? new RectTransform() : new Transform());
			Engine.Register(this);
			if (!raw) { sceneData = Engine.ActiveSceneForNew; Engine.Refresh(this); }
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public Scene scene { get { return new Scene(transform.root.gameObject.sceneData); } }
		internal bool InWorld { get { GameObject r = transform.root.gameObject; return r.sceneData != null && !r.destroyed; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active_self) return false;
				return true;
			}
		}
		internal void SetActiveFlag(bool v) { active_self = v; }
		public void SetActive(bool value)
		{
			if (active_self == value) return;
			active_self = value;
			Engine.Refresh(this);
		}
		/// <summary>
		/// Any string is compared as text here, and a tag that is not defined simply gives false;
		/// Unity's CompareTag also reports an error for a tag not defined in the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		internal void MoveToScene(SceneData s)
		{
			foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.sceneData = s;
		}

		internal void AttachComponent(Component c)
		{
			c._gameObject = this;
			if (c is Transform t)
			{
				if (_transform != null)
				{
					t.CopyFrom(_transform);
					components[components.IndexOf(_transform)] = t;
					_transform.destroyed = true;
				}
				else components.Add(t);
				_transform = t;
				return;
			}
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(_transform)) return _transform;
				Component nt = (Component)Activator.CreateInstance(type, true);
				AttachComponent(nt);
				return nt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) SerializedDefaults.Fill(c);
			AttachComponent(c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Engine.Refresh(this);
			return c;
		}

		internal void RemoveComponent(Component c) { components.Remove(c); }

		// ---- GetComponent ----
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return destroyed ? null : components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => c is T).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components).FirstOrDefault(type.IsInstanceOfType);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components).OfType<T>().ToArray();
		}
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.OfType<T>());
			return list.ToArray();
		}

		// ---- Find ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				string first = path.Split('/')[0];
				foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == first && g.activeInHierarchy))
				{
					if (path == first) return root;
					Transform f = root.transform.Find(path.Substring(first.Length + 1));
					if (f != null && f.gameObject.activeInHierarchy) return f.gameObject;
				}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined just finds nothing in this stub (null here, an empty array in
		/// the method below), whereas Unity throws a UnityException for a tag not defined in the
		/// project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>();
			// Only a sphere gets a SphereCollider here, and every other shape gets a BoxCollider,
			// unlike Unity, which gives Capsule and Cylinder a CapsuleCollider and Plane and Quad
			// a MeshCollider.
			go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(BoxCollider));
			return go;
		}

		// ---- Messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Message(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored: each object is sent DontRequireReceiver, so no error is
		/// logged when nothing receives the message, unlike Unity, where RequireReceiver (the
		/// default) logs an error in that case.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject?.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public override string name { get { return _gameObject?.name; } set { _gameObject.name = value; } }
		public bool CompareTag(string t) { return _gameObject.tag == t; }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null) { _gameObject.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started, onEnableCalled;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (_gameObject != null) Engine.Refresh(_gameObject); }
		}
		internal void SetEnabledFlag(bool v) { _enabled = v; }
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}
		public void StopCoroutine(Coroutine c) { if (c != null) c.stopped = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.Root == routine) c.stopped = true; }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines) if (c.method == methodName) c.stopped = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.stopped = true; }

		public void Invoke(string methodName, float time) { invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }
		public static void print(object message) { Debug.Log(message); }
	}
}
