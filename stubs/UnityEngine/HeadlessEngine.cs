// Stands in for Unity's player loop: the scene registry, messages by reflection, scenes, the frame, coroutines, Invoke timers and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class HeadlessEngine
	{
		/// <summary>
		/// Each Frame advances time by this fixed step, 30 frames per simulated second by default.
		/// Unity advances by measured time instead.
		/// </summary>
		public const float DefaultFrameStep = 1f / 30f;

		static string s_DataFolder = Path.Combine(Path.GetTempPath(), "headless-unity-data");

		// Where PlayerPrefs and Application.persistentDataPath live; setting it reloads PlayerPrefs.
		public static string DataFolder
		{
			get { return s_DataFolder; }
			set { s_DataFolder = value; PlayerPrefs.Load(); }
		}

		// The simulated time of one frame.
		public static float FrameStep = DefaultFrameStep;

		public static string LoadedScene { get; private set; }

		// Set when the game called Application.Quit.
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();        // live scene objects, roots and children
		static readonly List<GameObject> s_Prefabs = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();      // in creation order
		static readonly List<Component> s_PendingAwake = new List<Component>();
		static int s_DeferDepth;
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Action> s_Posted = new List<Action>();
		static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		static bool s_InFrame, s_EndOfFrame;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		// ----- scenes -----

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		// Like Application.LoadLevel: destroys every scene object not kept by DontDestroyOnLoad, then runs the builder.
		// Awake/OnEnable of what the builder makes run after it returns, so its inspector values are set first.
		public static void LoadScene(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			// The old objects are destroyed and the new scene is built before this call returns.
			// Unity completes a scene load only at a later frame.
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
					DestroyGameObject(go);
			LoadedScene = name;
			BeginDefer();
			try {
				build();
			} finally {
				EndDefer();
			}
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			op.m_Scene = name;
			s_Loads.Add(op);
			return op;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			return s_Objects.ToArray();
		}

		// Turns a built object and its children into a prefab asset: out of the scene, no messages, kept across loads.
		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.AttachRaw(null);
			var all = new List<GameObject>();
			go.transform.CollectHierarchy(all);
			foreach (GameObject g in all) {
				g.m_IsPrefab = true;
				s_Objects.Remove(g);
				foreach (Component c in g.m_Components) {
					c.m_EnabledSent = false;
					s_PendingAwake.Remove(c);
					Forget(c);
				}
			}
			s_Prefabs.Add(go);
			return go;
		}

		// ----- the frame -----

		public static void Frame()
		{
			if (s_InFrame)
				return;
			s_InFrame = true;
			List<Action> posted;
			lock (s_Posted) {
				posted = new List<Action>(s_Posted);
				s_Posted.Clear();
			}
			try {
				Input.BeginFrame();
				foreach (Behaviour b in s_Behaviours.ToArray()) {
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb != null && mb.m_EnabledSent && !mb.m_Started && !mb.m_Destroyed) {
						mb.m_Started = true;
						Send(mb, "Start");
					}
				}
				// No FixedUpdate is ever sent and no physics step runs, unlike Unity's loop.
				Each("Update");
				foreach (Behaviour b in s_Behaviours.ToArray())
					if (b is Animation && b.m_EnabledSent)
						((Animation)b).Tick(Time.deltaTime);
				// A load finishes on its fourth pass whatever the scene: progress goes 0.3, 0.6
				// and 0.9, then the scene is built and progress becomes 1. Unity's progress
				// follows the real loading.
				foreach (AsyncOperation op in s_Loads.ToArray())
					AdvanceLoad(op);
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (Ready(co))
						Step(co);
				RunInvokes();
				Each("LateUpdate");
				GUI.BeginPass();
				// OnGUI runs once per frame here. Unity calls it at least twice per frame, for
				// layout and for repaint, and again for each input event.
				Each("OnGUI");
				s_EndOfFrame = true;
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (!co.m_Done && co.m_Kind == Coroutine.Wait.EndOfFrame && Time.frameCount >= co.m_ReadyFrame)
						Step(co);
				s_EndOfFrame = false;
				foreach (Action a in posted) {
					try {
						a();
					} catch (Exception e) {
						LogException(e);
					}
				}
				RunDestroyQueue();
			} finally {
				s_EndOfFrame = false;
				Time.Advance(FrameStep);
				Input.EndFrame();
				s_InFrame = false;
			}
		}

		// Frames until that much simulated time passed.
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Runs a on the main loop at the next frame (thread-safe).
		public static void Post(Action a)
		{
			lock (s_Posted)
				s_Posted.Add(a);
		}

		public static void Pause(bool paused)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour && b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour && b.m_Awoken && !b.m_Destroyed)
					Send(b, "OnApplicationQuit");
			// As the player does when it quits: every object is destroyed (OnDisable/OnDestroy).
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null)
					DestroyGameObject(go);
			PlayerPrefs.Save();
		}

		// Back to a fresh start: every object destroyed (with OnDisable/OnDestroy), scenes, time, input and timers cleared,
		// Application and FrameStep back to their defaults, PlayerPrefs reloaded from DataFolder.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null)
					DestroyGameObject(go);
			foreach (GameObject go in s_Prefabs) {
				var all = new List<GameObject>();
				go.transform.CollectHierarchy(all);
				foreach (GameObject g in all) {
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
				}
			}
			s_Objects.Clear();
			s_Prefabs.Clear();
			s_Behaviours.Clear();
			s_PendingAwake.Clear();
			s_DeferDepth = 0;
			s_Scenes.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			lock (s_Posted)
				s_Posted.Clear();
			s_DestroyQueue.Clear();
			s_Loads.Clear();
			LoadedScene = null;
			QuitRequested = false;
			FrameStep = DefaultFrameStep;
			Time.ResetClock();
			Input.ResetState();
			// After a reset the platform is always Android and the language English, whatever the
			// machine. Unity reports the platform and language actually in use.
			Application.platform = RuntimePlatform.Android;
			Application.systemLanguage = SystemLanguage.English;
			PlayerPrefs.Load();
		}

		static void Each(string message)
		{
			foreach (Behaviour b in s_Behaviours.ToArray()) {
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.m_EnabledSent && mb.m_Started && !mb.m_Destroyed)
					Send(mb, message);
			}
		}

		static void AdvanceLoad(AsyncOperation op)
		{
			if (op.m_Progress < 0.9f) {
				op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
				return;
			}
			s_Loads.Remove(op);
			LoadScene(op.m_Scene);
			op.m_Progress = 1f;
			op.m_IsDone = true;
		}

		// ----- registry, activation and messages -----

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void Attach(Component c)
		{
			if (c.m_GameObject.m_IsPrefab)
				return;
			if (c is Behaviour)
				s_Behaviours.Add((Behaviour)c);
			if (s_DeferDepth > 0) {
				c.m_Pending = true;
				s_PendingAwake.Add(c);
				return;
			}
			Refresh(c);
		}

		internal static void BeginDefer()
		{
			s_DeferDepth++;
		}

		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0)
				return;
			Component[] pending = s_PendingAwake.ToArray();
			s_PendingAwake.Clear();
			foreach (Component c in pending)
				c.m_Pending = false;
			foreach (Component c in pending)
				Refresh(c);
		}

		// Brings a component's messages in line with its state: Awake once when its object is first active,
		// OnEnable/OnDisable as "active and enabled" changes; coroutines stop when its object goes inactive.
		internal static void Refresh(Component c)
		{
			if (c.m_Destroyed || c.m_Dying || c.m_GameObject == null)
				return;
			GameObject go = c.m_GameObject;
			if (!c.m_Awoken) {
				if (c.m_Pending || !go.activeInHierarchy)
					return;
				c.m_Awoken = true;
				Send(c, "Awake");
				if (c.m_Destroyed)
					return;
			}
			bool live = go.activeInHierarchy && c.IsSwitchedOn;
			if (live && !c.m_EnabledSent) {
				c.m_EnabledSent = true;
				c.OnLive(true);
				Send(c, "OnEnable");
			} else if (!live && c.m_EnabledSent) {
				c.m_EnabledSent = false;
				c.OnLive(false);
				Send(c, "OnDisable");
			}
			if (!go.activeInHierarchy && c is MonoBehaviour)
				StopCoroutines((MonoBehaviour)c, co => true);
		}

		internal static void ActivationChanged(GameObject go)
		{
			var all = new List<GameObject>();
			go.transform.CollectHierarchy(all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					Refresh(c);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name and parameter count, at any access level.
		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) {
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		// A Unity message: calls it when the script has it; an IEnumerator result runs as a coroutine.
		static void Send(Component c, string message, params object[] args)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if (m == null)
				return;
			// Any message that returns an IEnumerator starts a coroutine here, Awake and Update
			// included. Unity runs only some messages, such as Start, as coroutines.
			IEnumerator routine = Call(c, m, args.Length == 0 ? null : args) as IEnumerator;
			if (routine != null)
				StartCoroutine(mb, routine, null);
		}

		static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
			} catch (Exception e) {
				LogException(e);
			}
			return null;
		}

		// Calls a script method by name with no parameter or one (value converted to its type); false when there is none.
		internal static bool CallMethod(Component target, string name, bool hasValue, object value, out object result)
		{
			result = null;
			if (!(target is MonoBehaviour))
				return false;
			Type type = target.GetType();
			MethodInfo m0 = FindMethod(type, name, 0), m1 = FindMethod(type, name, 1);
			MethodInfo m = hasValue ? (m1 ?? m0) : (m0 ?? m1);
			if (m == null)
				return false;
			object[] args = null;
			if (m == m1) {
				Type p = m1.GetParameters()[0].ParameterType;
				if (!hasValue || !ConvertArg(value, p, out value)) {
					Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": " + (hasValue ? "the argument does not fit " + p.Name : "the function requires 1 parameter"));
					return true;
				}
				args = new object[] { value };
			}
			result = Call(target, m, args);
			return true;
		}

		static bool ConvertArg(object value, Type type, out object converted)
		{
			converted = value;
			if (value == null) {
				if (type.IsValueType)
					converted = Activator.CreateInstance(type);
				return true;
			}
			if (type.IsInstanceOfType(value))
				return true;
			try {
				converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		// Whether SendMessage of that name (no parameter or one) reaches the script: what the host's screen lists as a button.
		public static bool HasMessage(Component c, string name)
		{
			return c is MonoBehaviour && (FindMethod(c.GetType(), name, 0) ?? FindMethod(c.GetType(), name, 1)) != null;
		}

		// SendMessage's receiver side.
		internal static bool CallByName(Component c, string name, bool hasValue, object value)
		{
			object result;
			if (!CallMethod(c, name, hasValue, value, out result))
				return false;
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine((MonoBehaviour)c, routine, name);
			return true;
		}

		internal static void LogException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message;
			if (e.StackTrace != null) {
				string[] lines = e.StackTrace.Split('\n');
				for (int i = 0; i < lines.Length && i < 4 && !lines[i].Contains("System.Reflection.") && !lines[i].Contains("InvokeStub_"); i++)
					text += "\n  " + lines[i].Trim();
			}
			Debug.LogError(text);
		}

		// ----- coroutines -----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || owner.m_Destroyed)
				return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_Done || Time.frameCount < co.m_ReadyFrame)
				return false;
			switch (co.m_Kind) {
			case Coroutine.Wait.Frame:
				return true;
			case Coroutine.Wait.Seconds:
				return Time.s_Time + 1e-5 >= co.m_ResumeAt;
			case Coroutine.Wait.Custom:
				try {
					return !co.m_Custom.keepWaiting;
				} catch (Exception e) {
					LogException(e);
					return true;
				}
			case Coroutine.Wait.Async:
				return co.m_Async.isDone;
			}
			return false;
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done)
				return;
			bool more;
			try {
				more = co.m_Routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			if (co.m_Done)
				return;
			if (!more) {
				Finish(co, true);
				return;
			}
			object y = co.m_Routine.Current;
			// Any other yielded value, WaitForFixedUpdate included, waits one frame, because there
			// is no fixed step here.
			co.m_Kind = Coroutine.Wait.Frame;
			co.m_ReadyFrame = Time.frameCount + 1;
			if (y is WaitForSeconds) {
				co.m_Kind = Coroutine.Wait.Seconds;
				co.m_ResumeAt = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
			} else if (y is WaitForEndOfFrame) {
				co.m_Kind = Coroutine.Wait.EndOfFrame;
				co.m_ReadyFrame = s_EndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			} else if (y is Coroutine) {
				Wait(co, (Coroutine)y);
			} else if (y is CustomYieldInstruction) {
				co.m_Kind = Coroutine.Wait.Custom;
				co.m_Custom = (CustomYieldInstruction)y;
			} else if (y is AsyncOperation) {
				co.m_Kind = Coroutine.Wait.Async;
				co.m_Async = (AsyncOperation)y;
			} else if (y is IEnumerator) {
				Coroutine child = StartCoroutine(co.m_Owner, (IEnumerator)y, null);
				if (child != null)
					Wait(co, child);
			}
		}

		static void Wait(Coroutine co, Coroutine child)
		{
			if (child.m_Done)
				return;
			co.m_Kind = Coroutine.Wait.Child;
			child.m_Waiters.Add(co);
		}

		// Ends a coroutine; one that ran to its end resumes the coroutines that waited for it.
		static void Finish(Coroutine co, bool completed)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			Coroutine[] waiters = co.m_Waiters.ToArray();
			co.m_Waiters.Clear();
			if (completed)
				foreach (Coroutine w in waiters)
					if (!w.m_Done && w.m_Kind == Coroutine.Wait.Child)
						Step(w);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			List<Coroutine> stopped = s_Coroutines.FindAll(co => co.m_Owner == (object)owner && match(co));
			foreach (Coroutine co in stopped)
				co.m_Done = true;
			foreach (Coroutine co in stopped)
				Finish(co, false);
		}

		// ----- Invoke -----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.s_Time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_Invokes.Exists(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray()) {
				if (!s_Invokes.Contains(e) || Time.s_Time + 1e-5 < e.due)
					continue;
				if (e.repeat < 0f)
					s_Invokes.Remove(e);
				else
					e.due += Math.Max(e.repeat, 1e-4f);
				object result;
				if (!e.owner.m_Destroyed && !CallMethod(e.owner, e.name, false, null, out result))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
			}
		}

		// ----- destruction -----

		internal static void QueueDestroy(Object obj, double due)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, due));
		}

		static void RunDestroyQueue()
		{
			for (;;) {
				int i = s_DestroyQueue.FindIndex(p => Time.s_Time + 1e-5 >= p.Value);
				if (i < 0)
					return;
				Object obj = s_DestroyQueue[i].Key;
				s_DestroyQueue.RemoveAt(i);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject) {
				DestroyGameObject((GameObject)obj);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
			} else if (obj is Component) {
				Component c = (Component)obj;
				if (c.m_Dying)
					return;
				c.m_Dying = true;
				Retire(c);
				c.m_GameObject.m_Components.Remove(c);
			} else {
				obj.m_Destroyed = true;
			}
		}

		// OnDisable for every live component below and at go, then OnDestroy, then all is gone.
		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Dying)
				return;
			var all = new List<GameObject>();
			go.transform.CollectHierarchy(all);
			foreach (GameObject g in all) {
				g.m_Dying = true;
				foreach (Component c in g.m_Components)
					c.m_Dying = true;
			}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_EnabledSent) {
						c.m_EnabledSent = false;
						c.OnLive(false);
						Send(c, "OnDisable");
					}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					Retire(c);
			foreach (GameObject g in all) {
				g.m_Destroyed = true;
				s_Objects.Remove(g);
			}
			go.transform.AttachRaw(null);
		}

		static void Retire(Component c)
		{
			if (c.m_Destroyed)
				return;
			if (c.m_EnabledSent) {
				c.m_EnabledSent = false;
				c.OnLive(false);
				Send(c, "OnDisable");
			}
			if (c.m_Awoken)
				Send(c, "OnDestroy");
			c.m_Destroyed = true;
			Forget(c);
		}

		// Drops a component from the loop: no more messages, coroutines or invokes.
		static void Forget(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
				s_Behaviours.Remove(b);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopCoroutines(mb, co => true);
				CancelInvokes(mb, null);
			}
		}
	}
}
