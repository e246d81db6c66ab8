/*
 * Destroys every child of an object, going from the last child to the first.
 */
using UnityEngine;

public static class TransformUtils
{
	public static void removeAllChilds (GameObject go)
	{
		for (int i = go.transform.childCount - 1; i >= 0; i--) {
			Object.Destroy (go.transform.GetChild (i).gameObject);
		}
	}
}
