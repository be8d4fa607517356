// Stand-in for the Unity engine's player loop: the frame loop on simulated time, the script
// lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit) in Unity's order, coroutines, Destroy at the end of the frame, 2D trigger
// reports and scenes that the host registers. The host (example/) drives it; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> enabledCalled = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyPending = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string sceneToLoad;
		static AsyncOperation loadOperation;
		static int suspended;
		// Simulated time in double, as Unity keeps it, so per-second timers stay exact however long the game runs.
		static double clock;

		/// <summary>Simulated seconds a frame lasts (Time.deltaTime).</summary>
		public static float FrameTime = 0.05f;

		public static string ActiveScene { get; private set; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToList(); }

		/// <summary>Every live object, for the host to look at.</summary>
		public static IList<GameObject> Objects { get { return AllObjects().ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Clears every object and the clock, as a fresh start of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in objects.SelectMany(o => o.components)) c.destroyed = true;
			objects.Clear();
			awoken.Clear();
			enabledCalled.Clear();
			started.Clear();
			startPending.Clear();
			destroyPending.Clear();
			touching.Clear();
			sceneToLoad = null;
			loadOperation = null;
			suspended = 0;
			ActiveScene = null;
			clock = 0d;
			Time.time = 0f;
			Time.frameCount = 0;
			Time.deltaTime = FrameTime;
			Input.Clear();
			Debug.Clear();
			PlayerPrefs.Load();
		}

		/// <summary>Builds a registered scene at once, replacing the objects of the one before.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("No scene is registered as " + name);
			foreach (GameObject go in AllObjects().Where(o => o.transform.parentValue == null && !o.keepOnLoad).ToList()) DestroyNow(go);
			int first = objects.Count;
			suspended++;
			try { build(); }
			finally { suspended--; }
			ActiveScene = name;
			foreach (GameObject go in objects.Skip(first).Where(o => !o.destroyed && o.transform.parentValue == null).ToList())
				if (go.activeInHierarchy) Activate(go);
		}

		internal static AsyncOperation LoadSceneAtEndOfFrame(string name)
		{
			sceneToLoad = name;
			loadOperation = new AsyncOperation();
			return loadOperation;
		}

		/// <summary>Runs frames until the given simulated seconds have passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame, in Unity's order.</summary>
		public static void Step()
		{
			Time.deltaTime = FrameTime;
			clock += FrameTime;
			Time.time = (float)clock;
			Time.frameCount++;
			RunStarts();
			Physics2D.Step();
			foreach (MonoBehaviour mb in Running()) Call(mb, "Update");
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate");
			ResumeCoroutines(true);
			EndOfFrame();
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>The app quits: scripts hear it and the saved preferences are written.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static IEnumerable<MonoBehaviour> ActiveBehaviours()
		{
			return AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(mb => !mb.destroyed && mb.enabledValue).ToList();
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return ActiveBehaviours().Where(mb => started.Contains(mb)).ToList();
		}

		static void RunStarts()
		{
			while (startPending.Count > 0)
			{
				List<MonoBehaviour> batch = startPending.ToList();
				startPending.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (started.Contains(mb) || mb.destroyed) continue;
					if (!mb.isActiveAndEnabled) { continue; }
					started.Add(mb);
					object result = Call(mb, "Start");
					if (result is IEnumerator routine) StartCoroutine(mb, routine, "Start");
				}
			}
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> pending in destroyPending.Where(p => p.Value <= Time.time).ToList())
			{
				destroyPending.Remove(pending);
				DestroyNow(pending.Key);
			}
			Input.Clear();
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				AsyncOperation operation = loadOperation;
				sceneToLoad = null;
				LoadScene(name);
				operation.Finish();
			}
		}

		internal static void Activate(GameObject root)
		{
			if (suspended > 0) return;
			foreach (GameObject go in ActiveSubtree(root))
				foreach (Component c in go.components.ToList()) ActivateComponent(c);
		}

		static IEnumerable<GameObject> ActiveSubtree(GameObject root)
		{
			if (!root.activeSelfValue) yield break;
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject go in ActiveSubtree(child.gameObjectValue)) yield return go;
		}

		internal static void ActivateComponent(Component c)
		{
			if (suspended > 0 || c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.gameObjectValue.activeInHierarchy) return;
			if (awoken.Add(mb)) Call(mb, "Awake");
			if (mb.enabledValue && mb.gameObjectValue.activeInHierarchy) EnableBehaviour(mb);
		}

		internal static void EnableBehaviour(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || suspended > 0) return;
			if (!awoken.Contains(mb)) { ActivateComponent(mb); return; }
			if (!enabledCalled.Add(mb)) return;
			Call(mb, "OnEnable");
			if (!started.Contains(mb)) startPending.Add(mb);
		}

		internal static void DisableBehaviour(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !enabledCalled.Remove(mb)) return;
			Call(mb, "OnDisable");
		}

		internal static void Deactivate(GameObject root)
		{
			foreach (GameObject go in ActiveSubtreeIgnoringRoot(root))
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					DisableBehaviour(mb);
					mb.StopAllCoroutines();
				}
		}

		static IEnumerable<GameObject> ActiveSubtreeIgnoringRoot(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				if (child.gameObjectValue.activeSelfValue)
					foreach (GameObject go in ActiveSubtreeIgnoringRoot(child.gameObjectValue)) yield return go;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			destroyPending.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c == null) { obj.destroyed = true; return; }
				if (c is MonoBehaviour mb) DestroyBehaviour(mb);
				c.destroyed = true;
				c.gameObjectValue.components.Remove(c);
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			foreach (GameObject child in go.transform.SelfAndDescendants().ToList())
			{
				foreach (Component c in child.components.ToList())
				{
					if (c is MonoBehaviour mb) DestroyBehaviour(mb);
					c.destroyed = true;
				}
				child.destroyed = true;
			}
			go.transform.parentValue?.children.Remove(go.transform);
			objects.RemoveAll(o => o.destroyed);
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			if (mb.gameObjectValue.activeInHierarchy) { DisableBehaviour(mb); mb.StopAllCoroutines(); }
			if (awoken.Remove(mb)) Call(mb, "OnDestroy");
			enabledCalled.Remove(mb);
			started.Remove(mb);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null || mb.destroyed) return null;
			object[] callArgs = m.GetParameters().Length == 0 ? null : args;
			try { return m.Invoke(mb, callArgs); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void SendToObject(GameObject go, string name, object arg)
		{
			// Only active and enabled scripts receive these messages here, while Unity also sends
			// trigger and collision callbacks to disabled scripts.
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.isActiveAndEnabled) Call(mb, name, arg);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObjectValue.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, methodName = name, owner = owner };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingOn = current is WaitForSeconds wait ? (object)(clock + wait.seconds) : current;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.finished = true;
			c.owner.coroutines.Remove(c);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			List<Coroutine> all = AllObjects().SelectMany(o => o.components.OfType<MonoBehaviour>())
				.SelectMany(mb => mb.coroutines).ToList();
			foreach (Coroutine c in all)
			{
				if (c.finished) continue;
				object w = c.waitingOn;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is double until) ready = clock >= until - 0.0001d;
				else if (w is Coroutine other) ready = other.finished;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = true;
				if (ready) Advance(c);
			}
		}

		/// <summary>
		/// Only Enter messages are sent here. Pairs that stay in contact or separate get no
		/// OnTriggerStay2D, OnTriggerExit2D or collision Stay and Exit calls, all of which Unity
		/// sends. Contact also needs no Rigidbody2D here, whereas Unity requires one on at least
		/// one collider of the pair.
		/// </summary>
		internal static void PhysicsStep(List<Collider2D> colliders)
		{
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						SendToObject(a.gameObject, "OnTriggerEnter2D", b);
						SendToObject(b.gameObject, "OnTriggerEnter2D", a);
					}
					else
					{
						SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
						SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
