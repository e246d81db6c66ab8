// Stand-in for UnityEngine.GameObject: components, activity and the scene it lives in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (inScene && !Engine.prefabMode) Engine.AddRoot(this);
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelf) return false;
				Transform p = transform.parent;
				return p != null ? p.gameObject.activeInHierarchy : Engine.roots.Contains(this);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.Deactivate();
			components.Remove(c);
			c.destroyed = true;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				m?.Invoke(c, null);
			}
		}

		internal void DestroyTree()
		{
			bool wasActive = activeInHierarchy;
			activeSelf = false;
			if (wasActive) Engine.Refresh(this);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			transform.parent = null;
			Engine.roots.Remove(this);
			foreach (Component c in components)
			{
				if (c is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
		}

		/// <summary>Finds an active object by its path from a scene root, as "UI Root/x".</summary>
		public static GameObject Find(string name)
		{
			// A name without a slash matches only scene roots here, unlike Unity, whose Find
			// returns an active object of that name anywhere in the hierarchy.
			string[] parts = name.Split(new[] { '/' }, 2);
			foreach (GameObject root in Engine.roots.ToArray())
			{
				if (root.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool IsDead => destroyed || gameObject == null || gameObject.destroyed;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform root => _parent == null ? this : _parent.root;

		public Transform parent
		{
			get => _parent;
			set => SetParent(value);
		}

		public void SetParent(Transform value)
		{
			// Keeps localPosition and localRotation, so the world position moves with the new
			// parent; Unity's SetParent keeps the world position by default.
			if (_parent == value) return;
			_parent?.children.Remove(this);
			_parent = value;
			if (value != null)
			{
				value.children.Add(this);
				Engine.roots.Remove(gameObject);
			}
			Engine.Refresh(gameObject);
		}

		/// <summary>
		/// Has no scale, unlike Unity, whose world position also applies the parents' scale.
		/// </summary>
		public Vector3 position => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;

		public Quaternion rotation => _parent == null ? localRotation : _parent.rotation * localRotation;

		/// <summary>Walks child names along a path such as "a/b/c"; null when a step is missing.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string step in path.Split('/'))
			{
				t = t.children.Find(c => c.name == step);
				if (t == null) return null;
			}
			return t;
		}
	}
}
