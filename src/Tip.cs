/*
 * Each tip is an instance of the prefab placed under the "UI Root" object, closed by Invoke after
 * two seconds. The static list lets removeAllTips destroy the tips still open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short-lived message from the prefab panles/Tip.
/// </summary>
public class Tip : MonoBehaviour
{
	private static List<Tip> tips = new List<Tip> ();

	public static void show (string text)
	{
		Tip tip = ToolKit.loadPrefab<Tip> ("panles/Tip", GameObject.Find ("UI Root").transform, "Tip");
		tip.transform.Find ("txt").GetComponent<UILabel> ().text = text;
		tips.Add (tip);
		tip.Invoke ("close", 2f);
	}

	void close ()
	{
		tips.Remove (this);
		Destroy (gameObject);
	}

	public static void removeAllTips ()
	{
		foreach (Tip tip in tips) {
			// Skips tips whose objects are already destroyed.
			if (tip) {
				Destroy (tip.gameObject);
			}
		}
		tips.Clear ();
	}
}
