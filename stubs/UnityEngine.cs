// Stand-in for the Unity engine: a plain replacement of the members that src/ and the start call,
// and the frame loop that Unity runs (Engine). It renders nothing and simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Only a null reference gives false here, so a destroyed object still tests true; in Unity
		/// a destroyed object compares as false.
		/// </summary>
		public static implicit operator bool (Object o){
			return (object)o != null;
		}

		// The copy takes the original's name and tag, at the given place; the ragdolls it serves hold
		// no components.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation){
			GameObject copy = new GameObject (original.name + "(Clone)");
			copy.tag = original.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroy here only drops the object from Engine.objects once Time.time reaches the delay;
		/// no OnDestroy is called, unlike Unity, which calls it on each script.
		/// </summary>
		public static void Destroy (GameObject obj, float t = 0f){
			Engine.destroys.Add (new KeyValuePair<float, GameObject> (Time.time + t, obj));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name){
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new(){
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (activeSelf) {
				Engine.Awake (component);
			}
			return component;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// No OnEnable or OnDisable is called here, unlike Unity; activation only runs Awake on
		/// scripts that have not had it.
		/// </summary>
		public void SetActive (bool value){
			activeSelf = value;
			if (value) {
				foreach (Component component in components.ToArray ()) {
					Engine.Awake (component);
				}
			}
		}

		public static GameObject FindGameObjectWithTag (string tag){
			return Engine.objects.Find (o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		// Objects here have no children, so this looks at the object itself.
		public T GetComponentInChildren<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine){
			Engine.Resume (routine);
		}

		public void Invoke (string methodName, float time){
			StartCoroutine (Invoked (methodName, time));
		}

		IEnumerator Invoked (string methodName, float time){
			yield return new WaitForSeconds (time);
			Engine.Call (this, methodName);
		}
	}

	/// <summary>
	/// Unity's part: the scene's objects and one frame of the player loop, 50 frames a second.
	/// </summary>
	public static class Engine {
		public const float frameTime = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<KeyValuePair<float, GameObject>> destroys = new List<KeyValuePair<float, GameObject>> ();
		static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>> ();
		internal static int? sceneToLoad;
		internal static int activeScene;
		/// <summary>Builds the scene of a build index; the start sets it.</summary>
		public static Action<int> buildScene;

		public static void Load (int buildIndex){
			foreach (GameObject o in objects) {
				foreach (Component component in o.components) {
					Call (component, "OnDestroy");
				}
			}
			objects.Clear ();
			destroys.Clear ();
			waiting.Clear ();
			sceneToLoad = null;
			activeScene = buildIndex;
			buildScene (buildIndex);
		}

		public static void Run (float seconds){
			for (int frames = (int)Math.Round (seconds / frameTime); frames > 0; frames--) {
				Frame ();
			}
		}

		public static void Frame (){
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Each ("Start");
			Each ("Update");
			foreach (KeyValuePair<float, IEnumerator> wait in waiting.ToArray ()) {
				if (wait.Key <= Time.time) {
					waiting.Remove (wait);
					Resume (wait.Value);
				}
			}
			Each ("LateUpdate");
			foreach (KeyValuePair<float, GameObject> destroy in destroys.ToArray ()) {
				if (destroy.Key <= Time.time) {
					destroys.Remove (destroy);
					objects.Remove (destroy.Value);
				}
			}
			if (sceneToLoad.HasValue) {
				Load (sceneToLoad.Value);
			}
		}

		static void Each (string method){
			foreach (GameObject o in objects.ToArray ()) {
				foreach (Component component in o.components.ToArray ()) {
					Behaviour behaviour = component as Behaviour;
					if (!o.activeSelf || behaviour == null || !behaviour.enabled) {
						continue;
					}
					MonoBehaviour script = behaviour as MonoBehaviour;
					if (method != "Start") {
						Call (behaviour, method);
					} else if (script != null && !script.started) {
						script.started = true;
						Call (script, method);
					}
				}
			}
		}

		internal static void Awake (Component component){
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && !script.awoken) {
				script.awoken = true;
				Call (script, "Awake");
			}
		}

		internal static void Call (object target, string method){
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (info != null) {
				info.Invoke (target, null);
			}
		}

		internal static void Resume (IEnumerator routine){
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// A yield of anything but WaitForSeconds is queued at the current time, so when
				// started during Update it resumes later in the same frame, while Unity resumes a
				// yield of null on the next frame.
				waiting.Add (new KeyValuePair<float, IEnumerator> (Time.time + (wait != null ? wait.seconds : 0f), routine));
			}
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
	}

	public static class Mathf {
		// Halves go to the even number, as in Unity.
		public static float Round (float f){
			return (float)Math.Round (f);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds){
			this.seconds = seconds;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public static class Debug {
		public static void Log (object message){
			Console.Error.WriteLine (message);
		}

		public static void DrawLine (Vector3 start, Vector3 end, Color color){
		}
	}

	public struct Color {
		public static readonly Color red = new Color ();
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b){
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b){
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d){
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta){
			float distance = Distance (current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString (){
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Every rotation this code keeps is a turn about the vertical axis, so only the yaw is held.
	/// </summary>
	public struct Quaternion {
		internal float yaw;

		public static Quaternion LookRotation (Vector3 forward){
			return new Quaternion { yaw = (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI) };
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t){
			float turn = (b.yaw - a.yaw) % 360f;
			turn = turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
			return new Quaternion { yaw = a.yaw + turn * Math.Clamp (t, 0f, 1f) };
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 eulerAngles {
			get { return new Vector3 (0, (rotation.yaw % 360f + 360f) % 360f, 0); }
			set { rotation.yaw = value.y; }
		}

		public Vector3 TransformDirection (float x, float y, float z){
			double yaw = rotation.yaw * Math.PI / 180;
			return new Vector3 ((float)(x * Math.Cos (yaw) + z * Math.Sin (yaw)), y, (float)(z * Math.Cos (yaw) - x * Math.Sin (yaw)));
		}
	}

	public enum RigidbodyConstraints { None, FreezeAll }

	public class Rigidbody : Component {
		public bool useGravity;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition (Vector3 position){
			transform.position = position;
		}
	}

	/// <summary>Every collider is a sphere of radius 0.5 at its object.</summary>
	public class Collider : Component {
	}

	public class CapsuleCollider : Collider {
		public int direction;
		public Vector3 center;
	}

	public class CharacterController : Collider {
		/// <summary>
		/// Grounded here means only y at or below 0, with no Move needed; Unity reports contact
		/// from the last Move.
		/// </summary>
		public bool isGrounded { get { return transform.position.y <= 0; } }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		const float radius = 0.5f;

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo){
			hitInfo = new RaycastHit ();
			float nearest = float.MaxValue, length = Vector3.Distance (direction, new Vector3 ());
			foreach (GameObject o in Engine.objects) {
				Collider collider = o.GetComponent<Collider> ();
				if (!o.activeSelf || collider == null) {
					continue;
				}
				Vector3 toCenter = o.transform.position - origin;
				float along = (toCenter.x * direction.x + toCenter.y * direction.y + toCenter.z * direction.z) / length;
				float centerDistance = Vector3.Distance (o.transform.position, origin);
				float aside = centerDistance * centerDistance - along * along;
				if (centerDistance <= radius || along < 0 || aside > radius * radius) {
					continue;
				}
				float entry = along - (float)Math.Sqrt (radius * radius - aside);
				if (entry < nearest) {
					nearest = entry;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public enum WrapMode { Default, Once, Loop, ClampForever }

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationClip : Object {
		public float length;

		public AnimationClip (string name, float length){
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState {
		public string name;
		public float length;
		public int layer;
		public WrapMode wrapMode;
		/// <summary>True while the clip plays.</summary>
		public bool enabled;
		public float time;
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState> ();

		public AnimationState this [string name] {
			get { return states.Find (s => s.name == name); }
		}

		public void AddClip (AnimationClip clip, string newName){
			states.Add (new AnimationState { name = newName, length = clip.length });
		}

		public IEnumerator GetEnumerator (){
			return states.GetEnumerator ();
		}

		public bool Play (string animation){
			CrossFade (animation);
			return true;
		}

		/// <summary>
		/// fadeLength is ignored: the other states stop at once, while Unity blends their weights
		/// over fadeLength.
		/// </summary>
		public void CrossFade (string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer){
			AnimationState state = this [animation];
			foreach (AnimationState other in states) {
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) {
					other.enabled = false;
				}
			}
			if (!state.enabled) {
				state.enabled = true;
				state.time = 0;
			}
		}

		public void Stop (string name){
			this [name].enabled = false;
		}

		public bool IsPlaying (string name){
			return this [name].enabled;
		}

		void Update (){
			foreach (AnimationState state in states) {
				if (state.enabled && (state.time += Time.deltaTime) >= state.length && state.wrapMode == WrapMode.Once) {
					state.enabled = false;
				}
			}
		}
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length){
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays nothing aloud: it keeps time, in real seconds, of what would be heard.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float minDistance;
		float left;

		public bool isPlaying { get { return left > 0; } }
		public float time { get { return clip.length - left; } }

		public void Play (){
			// With no clip this source counts as playing indefinitely, unlike Unity, where Play
			// with no clip plays nothing.
			left = clip != null ? clip.length : float.MaxValue;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale){
			left = Math.Max (left, clip.length);
		}

		public void Stop (){
			left = 0;
		}

		void Update (){
			left -= Engine.frameTime;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static void SetInt (string key, int value){
			ints[key] = value;
		}

		public static int GetInt (string key){
			int value;
			ints.TryGetValue (key, out value);
			return value;
		}
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.activeScene; } }

		public static void LoadLevel (int index){
			SceneManagement.SceneManager.LoadScene (index);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		public static void LoadScene (int sceneBuildIndex){
			Engine.sceneToLoad = sceneBuildIndex;
		}

		public static Scene GetActiveScene (){
			return new Scene { buildIndex = Engine.activeScene };
		}
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Math.Clamp (value, 0f, 1f); } }
	}

	public class Text : MonoBehaviour {
		public string text;
	}
}

namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		public Vector3 destination;

		/// <summary>
		/// The agent only records the target and never moves its object, unlike Unity's agent,
		/// which steers along the navmesh.
		/// </summary>
		public bool SetDestination (Vector3 target){
			destination = target;
			return true;
		}
	}
}
