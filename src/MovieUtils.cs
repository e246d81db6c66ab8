using UnityEngine;

public static class MovieUtils
{
	// The component on go, added when it is missing.
	public static T getComponent<T> (GameObject go) where T : Component
	{
		T component = go.GetComponent<T> ();
		if (component == null) {
			component = go.AddComponent<T> ();
		}
		return component;
	}
}
