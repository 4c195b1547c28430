// Stand-in for the Unity engine's object model: game objects, components, messages, coroutines,
// Invoke and the frame loop. Written from this game's callers; it renders and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new() {
			// Unity calls Awake, and OnEnable when the object is active, during AddComponent. This
			// stub calls neither; OnEnable comes only from SetActive.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Changed(value);
		}

		// Parents hear of it before their children.
		void Changed(bool active) {
			SendMessage(active ? "OnEnable" : "OnDisable");
			if (!active) foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) behaviour.StopAllCoroutines();
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.activeSelf) child.gameObject.Changed(active);
		}

		public void SendMessage(string methodName) {
			foreach (Behaviour behaviour in components.OfType<Behaviour>().Where(b => b.enabled).ToList())
				behaviour.Call(methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		// Unity's messages are found by name, public or private.
		internal void Call(string methodName) {
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			GetType().GetMethod(methodName, flags, null, Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;

		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

		public Transform parent {
			get { return mParent; }
			set {
				mParent?.children.Remove(this);
				mParent = value;
				mParent?.children.Add(this);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class Collider : Behaviour {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		readonly List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) routines.Add(routine);
		}

		public void StopAllCoroutines() {
			routines.Clear();
		}

		public void Invoke(string methodName, float time) {
			Player.Later(time, () => Call(methodName));
		}

		/// <summary>
		/// Each yield, whatever its value, resumes on the next frame. Unity would honour a yielded
		/// WaitForSeconds and hold the routine until that time had passed.
		/// </summary>
		internal void Resume() {
			foreach (IEnumerator routine in routines.ToList())
				if (!routine.MoveNext()) routines.Remove(routine);
		}
	}

	/// <summary>
	/// The player loop, called by the start: one Frame call is one frame of game time.
	/// </summary>
	public static class Player {
		static List<Action> nextFrame = new List<Action>();
		static List<(float time, Action action)> invokes = new List<(float, Action)>();

		internal static void Later(float delay, Action action) {
			if (delay > 0) invokes.Add((Time.time + delay, action));
			else nextFrame.Add(action);
		}

		public static void NewScene() {
			GameObject.all.Clear();
			nextFrame.Clear();
			invokes.Clear();
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Action> now = nextFrame;
			nextFrame = new List<Action>();
			now.ForEach(action => action());
			List<MonoBehaviour> live = GameObject.all.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started && b.isActiveAndEnabled)) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (MonoBehaviour behaviour in live.Where(b => b.isActiveAndEnabled)) behaviour.Call("Update");
			foreach (MonoBehaviour behaviour in live.Where(b => b.isActiveAndEnabled)) behaviour.Resume();
			foreach (MonoBehaviour behaviour in live.Where(b => b.isActiveAndEnabled)) behaviour.Call("LateUpdate");
			List<(float time, Action action)> due = invokes.Where(i => i.time <= Time.time).ToList();
			invokes.RemoveAll(due.Contains);
			due.ForEach(i => i.action());
		}
	}

	/// <summary>
	/// Plays no animation: the scene names the event that the entry clip and each trigger's clip send,
	/// and the event reaches the object's components on the next frame.
	/// </summary>
	public class Animator : Behaviour {
		public string entryEvent;
		public Dictionary<string, string> triggerEvents = new Dictionary<string, string>();

		public void SetTrigger(string name) {
			if (triggerEvents.TryGetValue(name, out string animationEvent)) Send(animationEvent);
		}

		void OnEnable() {
			if (entryEvent != null) Send(entryEvent);
		}

		void Send(string animationEvent) {
			Player.Later(0, () => { if (isActiveAndEnabled) gameObject.SendMessage(animationEvent); });
		}
	}
}
