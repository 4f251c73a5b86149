using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EvsarixHost
{
	// What Unity's scene files hold, made in code: objects built inactive, fields set as the inspector
	// would, then the roots switched on together so that Awake sees a finished scene.
	public class SceneKit
	{
		readonly List<GameObject> roots = new List<GameObject>();

		public GameObject Root(string name)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		public static GameObject Child(GameObject parent, string name, bool active = true)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.SetActive(active);
			return go;
		}

		public static UILabel Label(GameObject parent, string name, string text = "")
		{
			UILabel label = Child(parent, name).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		// Sets fields or properties by name, public or not, as Unity's inspector does.
		public static T Set<T>(T target, params object[] namesAndValues)
		{
			for (int i = 0; i < namesAndValues.Length; i += 2)
				SetMember(target, (string)namesAndValues[i], namesAndValues[i + 1]);
			return target;
		}

		public static void SetMember(object target, string name, object value)
		{
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, all | BindingFlags.DeclaredOnly);
				if (f != null) {
					f.SetValue(target, value);
					return;
				}
				PropertyInfo p = t.GetProperty(name, all | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) {
					p.SetValue(target, value);
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			build(go);
			HeadlessEngine.MakePrefab(go);
			go.SetActive(true);
			return go;
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip(name, 1f);
		}

		// Switches the roots on in the order they were made.
		public void Activate()
		{
			foreach (GameObject go in roots)
				go.SetActive(true);
		}
	}
}
