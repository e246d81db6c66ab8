using UnityEngine;

public static class ToolKit
{
	/// <summary>
	/// Makes a copy of the prefab at path under parent, named name.
	/// </summary>
	public static T loadPrefab<T> (string path, Transform parent, string name) where T : class
	{
		GameObject go = NGUITools.AddChild (parent.gameObject, Resources.Load (path) as GameObject);
		go.name = name;
		return go.GetComponent<T> ();
	}
}
