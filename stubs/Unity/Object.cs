// Stand-in for UnityEngine.Object: names, destruction, the null and bool tests of a destroyed
// object, and Instantiate as a deep copy of a GameObject tree.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool IsDead => destroyed;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDead;

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && IsNull(this));
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>
		/// Destroys at once, unlike Unity, which waits until the current frame's update loop ends.
		/// </summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			// A Transform is only marked destroyed here, while its object stays; Unity refuses to
			// destroy a Transform and logs an error.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) Engine.keep.Add(go.transform.root.gameObject);
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (var pair in map)
				if (pair.Value is Component comp && !(comp is Transform))
					Remap(comp, map);
			copy.transform.localPosition = source.transform.localPosition;
			Engine.AddRoot(copy);
			Engine.Refresh(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, unlike Unity, which appends "(Clone)" to the
			// instantiated root.
			var go = new GameObject(source.name, false);
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			if (parent != null) go.transform.parent = parent;
			foreach (Component comp in source.components)
			{
				if (comp is Transform) continue;
				var clone = (Component)Activator.CreateInstance(comp.GetType(), true);
				CopyFields(comp, clone);
				go.Attach(clone);
				map[comp] = clone;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// Unity copies the serialized state: every field of the engine's own types and the public
		// fields of the game's scripts; events and engine bookkeeping start afresh.
		static void CopyFields(Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(MonoBehaviour) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine || f.IsPublic) f.SetValue(to, f.GetValue(from));
				}
			}
		}

		static void Remap(Component comp, Dictionary<Object, Object> map)
		{
			for (Type t = comp.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(comp);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(comp, mapped);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(comp, copy);
					}
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
