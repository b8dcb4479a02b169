// Stand-in for the Unity engine, written for this project: UnityEngine.Object (lifetime, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int next_id = 1;
		readonly int instance_id = next_id++;
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return instance_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return instance_id; }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored, and the object is destroyed at once whatever
		/// its value. Unity instead refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.MoveToScene(Engine.DontDestroyScene);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}

		// ---- Instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// an asset such as a Material or a Texture: a copy of its fields
				Object copy = (Object)FormatterCopy(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.BeginBatch();
			GameObject clone = CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
			Transform t = clone.transform;
			Vector3 p = pos ?? src.transform.position;
			Quaternion r = rot ?? src.transform.rotation;
			if (parent != null)
			{
				t.SetParent(parent, false);
				if (worldStays) { t.position = p; t.rotation = r; }
			}
			else
			{
				clone.MoveToScene(Engine.ActiveSceneForNew);
				t.position = p; t.rotation = r;
			}
			Engine.Refresh(clone); // Awake and OnEnable of the clone's behaviours, once it is placed
			Engine.EndBatch();
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true, src.transform is RectTransform);
			go.tag = src.tag; go.layer = src.layer; go.SetActiveFlag(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledFlag(b.enabled);
				go.AttachComponent(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToList())
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fields_cache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (fields_cache)
			{
				if (fields_cache.TryGetValue(type, out var f)) return f;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (engine) { if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue; list.Add(fi); continue; }
						if (fi.IsInitOnly || fi.IsNotSerialized) continue;
						if (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) list.Add(fi);
					}
				}
				return fields_cache[type] = list.ToArray();
			}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo fi in SerializedFields(from.GetType()))
				fi.SetValue(to, CopyValue(fi.GetValue(from), map, fi.DeclaringType.Assembly == typeof(Object).Assembly));
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
			// Delegate fields are copied into the clone, and each target that lies in the cloned
			// tree is swapped for its copy. Unity's serializer does not copy delegates, so a Unity
			// clone keeps only what its own constructor and field initializers set.
			if (v is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate one in d.GetInvocationList())
				{
					Delegate nd = one;
					if (one.Target != null && map.TryGetValue(one.Target, out var nt)) nd = Delegate.CreateDelegate(one.GetType(), nt, one.Method);
					result = Delegate.Combine(result, nd);
				}
				return result;
			}
			Type type = v.GetType();
			if (v is Array arr)
			{
				Array na = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, engine), i);
				return na;
			}
			if (v is IList list && type.IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object e in list) nl.Add(CopyValue(e, map, engine));
				return nl;
			}
			if (type.IsValueType) return v;
			if (engine || type.IsDefined(typeof(SerializableAttribute), false))
			{
				if (map.TryGetValue(v, out var done)) return done;
				object n = FormatterCopy(v);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			// A reference-type value whose class lacks [Serializable] becomes null in the clone.
			// Unity skips such a field when cloning, so there it keeps what the clone's
			// constructor and field initializers set.
			return null;
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static object FormatterCopy(object v) { return memberwise.Invoke(v, null); }
	}

	// What Unity's serializer gives a new script instance (AddComponent, a scene or prefab loaded): its serialized
	// fields (public or [SerializeField], not static, const, readonly or [NonSerialized]) are never null: a string
	// is "", an array [] and a List<T> empty, an object of a [Serializable] class a new one with its own fields
	// filled the same way (to Unity's depth limit); references to engine objects stay null.
	internal static class SerializedDefaults
	{
		const int MaxDepth = 10;
		public static void Fill(object o) { Fill(o, 0); }
		static void Fill(object o, int depth)
		{
			if (depth > MaxDepth) return;
			for (Type t = o.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (f.FieldType.IsValueType || f.GetValue(o) != null) continue;
					object v = Default(f.FieldType, depth);
					if (v != null) f.SetValue(o, v);
				}
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
		}
		static object Default(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : null;
			if (!t.IsClass || !Serializable(t) || t.Assembly == typeof(Object).Assembly) return null;
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			Fill(n, depth + 1);
			return n;
		}
	}

	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
