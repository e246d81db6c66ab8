// Stand-in for the Unity player loop, its scenes and its Resources folder. The host program (the
// player or a test) registers a builder for each scene and prefab, since scenes and prefabs are
// not written as files, and calls Frame to run the game.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static int building;
		internal static bool prefabMode;

		/// <summary>The folder that Resources.Load reads files from.</summary>
		public static string resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Called with every exception a script throws, as Unity's console shows them.</summary>
		public static Action<Exception> onException = e => Console.WriteLine("Exception: " + e);
		public static event Action<string> sceneLoaded;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		public static IEnumerable<GameObject> Roots => roots.ToArray();

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		public static void RegisterPrefab(string path, Func<GameObject> builder) => prefabBuilders[path] = builder;

		internal static void Report(Exception e) => onException(e);

		internal static void AddRoot(GameObject go)
		{
			if (!roots.Contains(go)) roots.Add(go);
		}

		internal static GameObject LoadPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject go)) return go;
			if (!prefabBuilders.TryGetValue(path, out Func<GameObject> builder)) return null;
			prefabMode = true;
			try { go = builder(); }
			finally { prefabMode = false; }
			return prefabs[path] = go;
		}

		internal static void LoadScene(string name)
		{
			foreach (GameObject root in roots.ToArray())
				if (!keep.Contains(root)) Object.Destroy(root);
			building++;
			try { scenes[name](); }
			finally { building--; }
			foreach (GameObject root in roots.ToArray()) Refresh(root);
			sceneLoaded?.Invoke(name);
		}

		/// <summary>Runs Awake, OnEnable and OnDisable for the behaviours under go whose activity changed.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go == null) return;
			bool live = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (live && go.activeInHierarchy) mb.Activate();
				else if (!go.activeInHierarchy) mb.Deactivate();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.parent == go.transform) Refresh(child.gameObject);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });

		static IEnumerable<MonoBehaviour> Live(GameObject go)
		{
			if (!go.activeInHierarchy) yield break;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.active) yield return mb;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (MonoBehaviour mb in Live(child.gameObject)) yield return mb;
		}

		/// <summary>One frame: due invokes, Start for new behaviours, then Update and LateUpdate.</summary>
		public static void Frame()
		{
			Time.Tick();
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (!i.target) { invokes.Remove(i); continue; }
				if (!i.target.gameObject.activeInHierarchy) continue;
				if (i.rate < 0) invokes.Remove(i);
				else i.due += Math.Max(i.rate, 0.001f);
				i.target.Call(i.method);
			}
			List<MonoBehaviour> live = roots.ToArray().SelectMany(Live).ToList();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && mb.active)
				{
					mb.started = true;
					mb.Call("Start");
				}
			foreach (MonoBehaviour mb in live) if (mb.active) mb.Call("Update");
			foreach (MonoBehaviour mb in live) if (mb.active) mb.Call("LateUpdate");
		}

		/// <summary>The active objects under the scene roots, each with its path from its root.</summary>
		public static IEnumerable<(string path, GameObject go)> Walk()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (var e in Walk(root, root.name)) yield return e;
		}

		static IEnumerable<(string, GameObject)> Walk(GameObject go, string path)
		{
			if (!go.activeInHierarchy) yield break;
			yield return (path, go);
			foreach (Transform child in go.transform.children.ToArray())
				foreach (var e in Walk(child.gameObject, path + "/" + child.name)) yield return e;
		}
	}
}
