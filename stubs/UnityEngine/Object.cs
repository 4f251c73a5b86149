// Stands in for UnityEngine.Object: names, instance ids, null semantics of destroyed objects, Instantiate, Destroy and the Find family.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each object takes the next number of a running counter as its instance id, which also serves
	/// as its hash, and a component's name reads and writes its GameObject's name. A destroyed
	/// object compares equal to null and converts to false. Instantiate of a GameObject or
	/// component rebuilds the whole hierarchy under HeadlessEngine's deferral, copies fields with
	/// references into the copy remapped, calls AfterClone, and returns the copy of the object
	/// passed. Any other object gets a MemberwiseClone, so, unlike Unity, which copies its
	/// serialized data, its arrays and objects stay shared with the source. Nested plain
	/// serializable class instances in component fields are likewise shared, where Unity gives each
	/// clone its own.
	/// </summary>
	public class Object
	{
		static int s_NextId = 1;

		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_Dying;

		public Object()
		{
			m_InstanceID = s_NextId++;
		}

		public string name
		{
			get { Component c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { Component c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
				return false;
			return Compare(this, o);
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		// Unity's rule: a destroyed object equals null; two live objects are equal only when they are the same.
		static bool Compare(Object a, Object b)
		{
			bool aNull = (object)a == null, bNull = (object)b == null;
			if (aNull && bNull)
				return true;
			if (bNull)
				return a.m_Destroyed;
			if (aNull)
				return b.m_Destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Compare(a, b); }
		public static bool operator !=(Object a, Object b) { return !Compare(a, b); }
		public static implicit operator bool(Object o) { return !Compare(o, null); }

		// ----- creation -----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component comp = original as Component;
			if (comp != null)
				source = comp.gameObject;
			if (source == null) {
				Object copy = (Object)original.MemberwiseClone();
				copy.m_InstanceID = s_NextId++;
				copy.m_Name = original.m_Name + "(Clone)";
				copy.AfterClone();
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var components = new List<KeyValuePair<Component, Component>>();
			HeadlessEngine.BeginDefer();
			try {
				GameObject root = CloneHierarchy(source, null, map, components);
				root.name = source.name + "(Clone)";
				foreach (var pair in components)
					CopyFields(pair.Key, pair.Value, map);
				foreach (var pair in components)
					pair.Value.AfterClone();
				if (place) {
					root.transform.position = position;
					root.transform.rotation = rotation;
				}
				return map[original];
			} finally {
				HeadlessEngine.EndDefer();
			}
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> components)
		{
			GameObject go = new GameObject(src.name, src.activeSelf);
			go.tag = src.tag;
			go.layer = src.layer;
			Transform t = go.transform, st = src.transform;
			if (parent != null)
				t.AttachRaw(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components) {
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = go.AttachNew(c.GetType(), false);
				map[c] = copy;
				components.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			for (int i = 0; i < st.childCount; i++)
				CloneHierarchy(st.GetChild(i).gameObject, t, map, components);
			return go;
		}

		// Copies what Unity's serializer would: public and [SerializeField] fields of game types (all fields of the engine's own
		// holders), with references into the cloned hierarchy remapped and arrays/lists copied.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour)
				((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			Array a = value as Array;
			if (a != null) {
				Array copy = (Array)a.Clone();
				if (a.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		// Called on a fresh copy after its fields were copied, so a holder can copy what it must not share.
		internal virtual void AfterClone()
		{
		}

		// ----- destruction -----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			HeadlessEngine.QueueDestroy(obj, Time.s_Time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null)
				return;
			HeadlessEngine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go == null)
				return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// ----- finding -----

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Components (or GameObjects) of active scene objects; the array's element type is `type`, so callers may cast it to T[].
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in HeadlessEngine.SceneObjects()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
