// Stand-in for the Unity engine, written for this project: built-in components and assets. They hold the
// values set on them so that a result can be read back; rendering, physics and audio output are not simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// ---- assets ----
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with that name, whereas Unity returns null when no such
		/// shader exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		/// <summary>
		/// Ids are string hash codes, which can collide, whereas Unity gives each name its own id.
		/// </summary>
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int renderQueue { get; set; }
		T Get<T>(string n) { return props.TryGetValue(n, out var v) && v is T t ? t : default(T); }
		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetInt(string n, int v) { props[n] = (float)v; }
		public int GetInt(string n) { return (int)Get<float>(n); }
		public void SetColor(string n, Color v) { props[n] = v; }
		/// <summary>
		/// Stored under a separate key, so GetColor by name does not see it, unlike Unity, where id
		/// and name address the same property.
		/// </summary>
		public void SetColor(int id, Color v) { props["#" + id] = v; }
		public Color GetColor(string n) { return props.TryGetValue(n, out var v) ? (Color)v : Color.white; }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public Vector4 GetVector(string n) { return Get<Vector4>(n); }
		public void SetTexture(string n, Texture v) { props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n); }
		/// <summary>
		/// True only for properties set on this material, whereas Unity answers from the shader's
		/// properties.
		/// </summary>
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void EnableKeyword(string k) { props["kw:" + k] = true; }
		public void DisableKeyword(string k) { props.Remove("kw:" + k); }
	}
	/// <summary>
	/// The getters return the stored arrays themselves, whereas Unity's vertices and triangles
	/// return copies.
	/// </summary>
	public class Mesh : Object { public Vector3[] vertices { get; set; } = new Vector3[0]; public int[] triangles { get; set; } = new int[0]; }
	public class Font : Object { }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}
	/// <summary>
	/// length is settable and starts at 1, here and in AnimationClip. In Unity it is read-only and
	/// comes from the clip data.
	/// </summary>
	public class AudioClip : Object { public float length { get; set; } = 1f; }
	public class AnimationClip : Object { public float length { get; set; } = 1f; }
	public class RuntimeAnimatorController : Object { }
	public class PhysicMaterial : Object { }
	public class ScriptableObject : Object
	{
		/// <summary>
		/// Awake and OnEnable are not called, whereas Unity calls them on a new ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	// ---- rendering ----
	public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Depends only on enabled and active state, whereas Unity reports whether a camera sees
		/// the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { if (shared.Length == 0) shared = new[] { value }; else shared[0] = value; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }
		/// <summary>As in Unity, reading material gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get { if (shared.Length == 0) return null; if (!owned.Contains(shared[0])) { shared[0] = new Material(shared[0]); owned.Add(shared[0]); } return shared[0]; }
			set { sharedMaterial = value; }
		}
		readonly HashSet<Material> owned = new HashSet<Material>();
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) if (shared[i] != null && !owned.Contains(shared[i])) { shared[i] = new Material(shared[i]); owned.Add(shared[i]); } return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}
		/// <summary>
		/// Returns a unit box at the transform position, not the extent of the mesh as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } public Transform[] bones { get; set; } = new Transform[0]; public Transform rootBone { get; set; } }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		/// <summary>
		/// Returns main, whereas Unity sets current only while a camera renders.
		/// </summary>
		public static Camera current { get { return main; } }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public RenderTexture targetTexture { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Uses the full screen size and ignores rect and targetTexture, which Unity takes into
		/// account.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public void Render() { }
		/// <summary>
		/// Perspective only: orthographic and rect are ignored, as they are in WorldToScreenPoint.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float ax = (pos.x / Screen.width - 0.5f) * 2f, ay = (pos.y / Screen.height - 0.5f) * 2f;
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3(ax * t * Screen.width / Screen.height, ay * t, 1f);
			return new Ray(transform.position, transform.rotation * dir.normalized);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Mathf.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((l.x / (l.z * t * aspect) * 0.5f + 0.5f) * Screen.width, (l.y / (l.z * t) * 0.5f + 0.5f) * Screen.height, l.z);
		}
		/// <summary>
		/// Ignores the screen x and y and returns the point p.z ahead of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.forward * p.z; }
	}
	public class Light : Behaviour { public float intensity { get; set; } = 1f; public Color color { get; set; } = Color.white; }
	public class Skybox : Behaviour { public Material material { get; set; } }
	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color ambientLight { get; set; }
	}
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public Camera worldCamera { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public static void ForceUpdateCanvases() { }
	}
	public class TextMesh : Component { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; public int fontSize { get; set; } }
	/// <summary>
	/// Clears nothing and always returns true.
	/// </summary>
	public static class Caching { public static bool ClearCache() { return true; } }
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	// ---- animation ----
	public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } public float weight { get; internal set; } }
	public struct AnimatorStateInfo
	{
		internal string state; internal float time;
		public bool IsName(string name) { return state == name; }
		public float normalizedTime { get { return time; } }
		/// <summary>
		/// From GetCurrentAnimatorStateInfo, normalizedTime is always 0 and length always 1,
		/// whatever the state.
		/// </summary>
		public float length { get { return 1f; } }
		/// <summary>
		/// Uses string.GetHashCode, so the values differ from Unity's Animator.StringToHash.
		/// </summary>
		public int shortNameHash { get { return state?.GetHashCode() ?? 0; } }
	}
	/// <summary>Holds the parameters, triggers and the state played, so that a result can be read back.</summary>
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } }
	public class Animator : Behaviour
	{
		/// <summary>The values set on the animator's parameters; Declared: the parameters its controller has (host setting).</summary>
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public readonly List<string> Declared = new List<string>();
		/// <summary>
		/// Each parameter's type stays 0, which is none of the enum's members, whereas Unity
		/// reports the declared type.
		/// </summary>
		public AnimatorControllerParameter[] parameters { get { return Declared.Union(values.Keys).Select(n => new AnimatorControllerParameter { name = n }).ToArray(); } }
		public readonly List<string> played = new List<string>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		/// <summary>The states of its controller (host setting), the first the entry state: when a parameter is set, the
		/// first other state whose condition holds is entered, as the controller's transitions do, and triggers are used up.</summary>
		public readonly List<KeyValuePair<string, Func<Animator, bool>>> States = new List<KeyValuePair<string, Func<Animator, bool>>>();
		string state;
		readonly List<string> triggers = new List<string>();
		public string currentState { get { return state ?? (States.Count > 0 ? States[0].Key : ""); } private set { state = value; } }
		void Transit()
		{
			var next = States.FirstOrDefault(s => s.Key != currentState && s.Value(this));
			if (next.Key == null) return;
			currentState = next.Key;
			foreach (string t in triggers) values.Remove(t);
			triggers.Clear();
		}
		T Get<T>(string n) { return values.TryGetValue(n, out var v) && v is T t ? t : default(T); }
		public void SetFloat(string n, float v) { values[n] = v; Transit(); }
		/// <summary>
		/// Damping is ignored and the value is set at once.
		/// </summary>
		public void SetFloat(string n, float v, float dampTime, float deltaTime) { SetFloat(n, v); }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetBool(string n, bool v) { values[n] = v; Transit(); }
		public bool GetBool(string n) { return Get<bool>(n); }
		public void SetInteger(string n, int v) { values[n] = v; Transit(); }
		public int GetInteger(string n) { return Get<int>(n); }
		public void SetTrigger(string n) { values[n] = true; triggers.Add(n); played.Add("trigger:" + n); Transit(); }
		public void ResetTrigger(string n) { values.Remove(n); }
		public void Play(string state) { Play(state, -1, 0f); }
		public void Play(string state, int layer) { Play(state, layer, 0f); }
		/// <summary>
		/// Layer and normalizedTime are ignored, and the state changes at once, as it does for the
		/// CrossFade calls below.
		/// </summary>
		public void Play(string state, int layer, float normalizedTime) { currentState = state; played.Add(state); }
		public void CrossFade(string state, float duration) { Play(state); }
		public void CrossFade(string state, float duration, int layer) { Play(state); }
		public void CrossFadeInFixedTime(string state, float duration) { Play(state); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = currentState }; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) { return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = currentState }, weight = 1 } }; }
		public int layerCount { get { return 1; } }
	}
	public class Avatar : Object { }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get; set; }
		public float length { get { return clip?.length ?? 1f; } }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
	}
	/// <summary>The legacy animation component: its clips by name and the clip playing.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public readonly List<string> played = new List<string>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public string playing { get; private set; }
		public bool isPlaying { get { return playing != null; } }
		/// <summary>
		/// An unknown name creates a state instead of returning null as Unity does.
		/// </summary>
		public AnimationState this[string name] { get { return GetState(name); } }
		AnimationState GetState(string name)
		{
			if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
			return s;
		}
		public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { name = name, clip = c }; }
		public int GetClipCount() { return states.Count; }
		public bool Play() { return Play(clip?.name ?? states.Keys.FirstOrDefault()); }
		/// <summary>
		/// Any name plays and returns true, whereas Unity returns false when no clip has that name.
		/// </summary>
		public bool Play(string name) { if (name == null) return false; GetState(name); playing = name; played.Add(name); return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		/// <summary>
		/// Blending replaces the playing clip here, whereas Unity does not stop the others.
		/// </summary>
		public void Blend(string name) { Play(name); }
		public void Blend(string name, float targetWeight) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
		public System.Collections.IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	// ---- audio ----
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		/// <summary>
		/// Stays true until Stop or Pause, since clips never end here.
		/// </summary>
		public bool isPlaying { get; private set; }
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
		/// <summary>
		/// Plays nothing, whereas Unity spawns a temporary audio source.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// ---- particles ----
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// A paused system counts as stopped here, whereas in Unity isStopped is false while
		/// paused.
		/// </summary>
		public bool isStopped { get { return !isPlaying; } }
		public bool playOnAwake { get; set; } = true;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		internal bool emission_enabled = true;
		internal Color start_color = Color.white;
		internal float simulation_speed = 1f;
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient startColor { get { return new MinMaxGradient(ps.start_color); } set { ps.start_color = value.color; } }
			public float simulationSpeed { get { return ps.simulation_speed; } set { ps.simulation_speed = value; } }
		}
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emission_enabled; } set { ps.emission_enabled = value; } }
		}
		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color c) { color = c; }
			public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
		}
	}

	// ---- physics (no simulation: the host calls the trigger and collision messages) ----
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// A fixed unit box, not the collider's shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
		public PhysicMaterial material { get; set; }
	}
	public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
	public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
	public class CapsuleCollider : Collider { public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public Vector3 center { get; set; } }
	public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
	public class TerrainCollider : Collider { }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	/// <summary>Move displaces the transform; the controller is grounded when the host says so or when it did not rise.</summary>
	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		/// <summary>Height of the ground under the controller (host setting); null: no ground.</summary>
		public static float? GroundHeight = 0f;
		public CollisionFlags collisionFlags { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			Vector3 p = transform.position + motion;
			collisionFlags = CollisionFlags.None;
			isGrounded = false;
			// Grounding comes only from GroundHeight. For example, with ground at 0, y at 0.2 and
			// motion y of -0.5, y becomes 0 and the flags are Below. No collider blocks the move.
			if (GroundHeight.HasValue && p.y <= GroundHeight.Value) { p.y = GroundHeight.Value; isGrounded = true; collisionFlags = CollisionFlags.Below; }
			transform.position = p;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			return collisionFlags;
		}
		/// <summary>
		/// Keeps speed.y, which Unity ignores, and applies gravity as one frame's velocity.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return isGrounded; }
	}
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Moves at once, whereas Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 f) { velocity += f / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// ForceMode is ignored, so every force acts as a continuous force.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { AddForce(f); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() { }
	}
	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider?.gameObject; } }
		public Transform transform { get { return collider?.transform; } }
		public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; set; }
	}
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider?.transform; } }
		public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
	}
	/// <summary>No simulation: a ray hits what the host placed in Physics.Hits (the collider and where); failing that, the
	/// nearest non-trigger box collider of the scene it meets (axis-aligned; a ray starting inside a box does not hit it).</summary>
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static readonly List<RaycastHit> Hits = new List<RaycastHit>();
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
		/// <summary>
		/// layerMask is ignored here and in the other overloads.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out RaycastHit _, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = Hits.Where(h => h.collider != null && h.collider.enabled && h.collider.gameObject.activeInHierarchy && h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault();
			if (hit.collider != null) return true;
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || box.isTrigger) continue;
				Vector3 c = box.transform.TransformPoint(box.center) - origin, e = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				float[] cs = { c.x, c.y, c.z }, es = { Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z) }, ds = { d.x, d.y, d.z };
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float lo = cs[i] - es[i], hi = cs[i] + es[i];
					if (Mathf.Abs(ds[i]) < 1e-9f) { if (lo > 0 || hi < 0) { far = -1; break; } continue; }
					float t1 = lo / ds[i], t2 = hi / ds[i];
					near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near < 0 || near > far || near > maxDistance || (hit.collider != null && near >= hit.distance)) continue;
				// The normal is the reversed ray direction, not the face normal Unity reports.
				hit = new RaycastHit { collider = box, point = origin + d * near, normal = -d, distance = near };
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(origin, direction, out hit, maxDistance); }
		/// <summary>
		/// Returns every placed hit whatever the ray, and never a box collider.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) { return Hits.ToArray(); }
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// Measures to each collider's position, not to its surface as Unity does.
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
		}
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
	}
}
