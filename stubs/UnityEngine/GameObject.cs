// Stands in for UnityEngine.GameObject: activation, components, messages and the static Find family.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;
		internal bool m_DontDestroyOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			m_ActiveSelf = active;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			HeadlessEngine.Register(this);
		}

		/// <summary>
		/// Any string is accepted as a tag here. Unity throws an exception for a tag that is not
		/// defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity only takes layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get {
				if (!m_ActiveSelf || m_IsPrefab || m_Destroyed)
					return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		[Obsolete("GameObject.active is obsolete. Use SetActive, activeSelf or activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			HeadlessEngine.ActivationChanged(this);
		}

		[Obsolete("SetActiveRecursively is obsolete. Use SetActive.")]
		public void SetActiveRecursively(bool state)
		{
			var all = new List<GameObject>();
			m_Transform.CollectHierarchy(all);
			foreach (GameObject go in all)
				go.m_ActiveSelf = state;
			HeadlessEngine.ActivationChanged(this);
		}

		// ----- components -----

		public Component AddComponent(Type componentType)
		{
			return AttachNew(componentType, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AttachNew(typeof(T), true);
		}

		internal Component AttachNew(Type type, bool required)
		{
			if (required)
				foreach (Attribute a in type.GetCustomAttributes(true))
					if (a.GetType().Name == "RequireComponent")
						foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							if (f.FieldType == typeof(Type) && f.GetValue(a) != null && GetComponent((Type)f.GetValue(a)) == null)
								AttachNew((Type)f.GetValue(a), true);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			HeadlessEngine.Attach(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type || t.FullName == type)
						return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return m_Components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			for (int i = 0; i < m_Transform.childCount; i++) {
				c = m_Transform.GetChild(i).gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var all = new List<GameObject>();
			m_Transform.CollectHierarchy(all);
			var found = new List<T>();
			foreach (GameObject go in all)
				if (includeInactive || go.activeInHierarchy)
					found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		// The old shortcut properties.
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ----- messages -----

		public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options, false); }

		public void BroadcastMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options, true); }

		void Send(string methodName, bool hasValue, object value, SendMessageOptions options, bool children)
		{
			var targets = new List<GameObject>();
			if (children)
				m_Transform.CollectHierarchy(targets);
			else
				targets.Add(this);
			bool received = false;
			foreach (GameObject go in targets) {
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && HeadlessEngine.CallByName(c, methodName, hasValue, value))
						received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ----- finding -----

		// By name among active objects; "a/b" walks children by name (a leading '/' asks for a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in HeadlessEngine.SceneObjects()) {
				if (go.name != parts[first] || !go.activeInHierarchy || (rooted && go.transform.parent != null))
					continue;
				Transform t = go.transform;
				for (int i = first + 1; i < parts.Length && t != null; i++)
					t = t.Find(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object has, or that is not defined, gives null in this stub. Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in HeadlessEngine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
