// Stand-in for the Unity engine (UnityEngine), which cannot be had here and is not rebuilt:
// objects, components and the scene, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's objects, components and transforms; FindChild and GetComponent on blank
	/// children create what is asked for where Unity gives null.
	/// </summary>
	public enum HideFlags { None, NotEditable }

	public class Object
	{
		internal bool destroyed;
		string objname = string.Empty;

		public virtual string name { get { return objname; } set { objname = value; } }
		public HideFlags hideFlags { get; set; }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !isNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && isNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives only the name, where Unity appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		// Clones the object with its children and components, runs Awake at once; Start comes before its first Update.
		public static Object Instantiate(Object original)
		{
			GameObject src = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = src.cloneTree(null, map);
			clone.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component from) copyFields(from, (Component)pair.Value, map);
			}
			clone.awakeTree();
			return original is Component ? map[original] as Object : clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// The public fields, as Unity's serialization copies them.
		static void copyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Only public fields are copied, unlike Unity, which also copies serialized private
			// ones; lists and other values outside the cloned tree stay shared with the original.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				f.SetValue(to, copyValue(f.GetValue(from), map));
			}
		}

		static object copyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Events.UnityEvent e) return e.copy(x => copyValue(x, map));
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(copyValue(a.GetValue(i), map), i);
				return copy;
			}
			return v;
		}

		// Marks the object for destruction at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (isNull(obj)) return;
			Host.destroyQueue.Add(obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool isBlank;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return inScene && activeAll; } }
		bool activeAll { get { return active && (transform.parent == null || transform.parent.gameObject.activeAll); } }
		internal bool inScene { get { return !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene); } }

		public GUIText guiText { get { return transform.guiText; } }
		public GUITexture guiTexture { get { return transform.guiTexture; } }

		public void SetActive(bool value)
		{
			active = value;
			if (value) awakeTree();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject o in Host.objects.ToArray())
			{
				if (o.name == name && o.activeInHierarchy) return o;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) (c as MonoBehaviour)?.awake();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			// a child that only shows something and that the plain scene lacks gets blank display parts
			if (isBlank && Host.displayTypes.Contains(type)) return AddComponent(type);
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				// No error arises when no component has the method, unlike Unity's default.
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) Host.call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}

		internal GameObject cloneTree(Transform parent, Dictionary<object, object> map)
		{
			GameObject o = new GameObject(name) { active = active, tag = tag, isBlank = isBlank };
			map[this] = o;
			map[transform] = o.transform;
			o.transform.localPosition = transform.localPosition;
			o.transform.localScale = transform.localScale;
			if (parent != null) o.transform.setParent(parent, false);
			for (int i = 1; i < components.Count; i++)
			{
				if (components[i].destroyed) continue;
				Component c = (Component)Activator.CreateInstance(components[i].GetType());
				c.gameObject = o;
				o.components.Add(c);
				map[components[i]] = c;
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.cloneTree(o.transform, map);
			}
			return o;
		}

		internal void awakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				(c as MonoBehaviour)?.awake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.awakeTree();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		/// <summary>
		/// Adds a missing part, where Unity's shortcut gives null.
		/// </summary>
		public GUIText guiText { get { return GetComponent<GUIText>() ?? gameObject.AddComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>() ?? gameObject.AddComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal void awake()
		{
			if (awoken) return;
			awoken = true;
			Host.message(this, "Awake");
		}

	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set { setParent(value, true); }
		}

		internal void setParent(Transform value, bool keepWorld)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			if (keepWorld) position = world;
		}

		public Vector3 position
		{
			// Parent rotation and scale are ignored, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles;

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		/// <summary>
		/// Angles and moves are added in world terms, where Unity works on local axes.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
		public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// The named child; one that the plain scene lacks is given blank, as it only shows something.
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
			{
				if (child.gameObject.name == name && !child.destroyed) return child;
			}
			GameObject blank = new GameObject(name) { isBlank = true };
			blank.transform.setParent(this, false);
			return blank.transform;
		}
	}
}
