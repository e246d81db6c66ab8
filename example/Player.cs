using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part of the game: it starts the server stand-ins, sets what the build and the
/// device would, loads the Login scene and runs frames, acting as a player's hands on commands
/// (click, press, release, type, send, wait) and printing what the screen shows anew.
/// </summary>
public class Player
{
	static bool booted;
	readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
	string tooltip;

	/// <summary>Starts the servers and sets the build's and the device's settings, once a process.</summary>
	public static void Boot(string dataFolder)
	{
		Application.persistentDataPath = dataFolder;
		if (booted) return;
		booted = true;
		Environment.SetEnvironmentVariable("http_proxy", GameServer.Servers.Start());
		Application.version = "1.20261201";
		Application.identifier = "com.game.client";
		Scenes.Register();
		Engine.sceneLoaded += name => Console.WriteLine("scene: " + name);
	}

	public void Start() => SceneManager.LoadScene("Login");

	/// <summary>Runs frames for the given real time.</summary>
	public void RunFor(float seconds)
	{
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			Engine.Frame();
			Thread.Sleep(15);
		}
	}

	/// <summary>The object at a hierarchy path from a scene root, shown or not; "NAME#N" is the
	/// Nth of the children that share a name.</summary>
	public static GameObject Find(string path)
	{
		string[] steps = path.Split('/');
		foreach (GameObject root in Engine.Roots)
		{
			if (root.name != steps[0]) continue;
			Transform t = root.transform;
			for (int i = 1; i < steps.Length && t != null; i++)
			{
				string[] step = steps[i].Split('#');
				int n = step.Length > 1 && int.TryParse(step[1], out int k) ? k : 1;
				Transform parent = t;
				t = null;
				for (int c = 0; c < parent.childCount && n > 0; c++)
					if (parent.GetChild(c).name == step[0] && --n == 0) t = parent.GetChild(c);
			}
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>Carries out one command line, runs frames for about a second and prints the changes.</summary>
	public void Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		string command = words[0];
		if (command == "wait")
		{
			RunFor(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			PrintChanges();
			return;
		}
		// Names may hold spaces: the path is the longest run of words that names an object.
		GameObject go = null;
		string rest = "";
		for (int k = words.Length - 1; k >= 1 && go == null; k--)
		{
			go = Find(string.Join(" ", words, 1, k));
			rest = string.Join(" ", words.Skip(k + 1));
		}
		if (go == null) Console.WriteLine("no such object: " + line);
		else
		{
			try { Act(command, go, rest); }
			catch (Exception e) { Engine.onException(e); }
		}
		RunFor(1f);
		PrintChanges();
	}

	public void Act(string command, GameObject go, string rest)
	{
		if (command == "type") go.GetComponent<UIInput>().value = rest;
		else if (command == "send") go.SendMessage(rest);
		else if (!go.activeInHierarchy) Console.WriteLine("not shown: " + go.name);
		else if (go.GetComponent<UIButton>() != null && !go.GetComponent<UIButton>().isEnabled) Console.WriteLine("disabled: " + go.name);
		else
		{
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (command == "click") listener?.onClick?.Invoke(go);
			else if (command == "press" || command == "release") listener?.onPress?.Invoke(go, command == "press");
			else Console.WriteLine("unknown command: " + command);
		}
	}

	/// <summary>Prints every shown label or input whose text changed, and the tooltip when it changed.</summary>
	public void PrintChanges()
	{
		foreach (var (path, go) in Engine.Walk())
		{
			UILabel label = go.GetComponent<UILabel>();
			UIInput input = go.GetComponent<UIInput>();
			if (label == null && input == null) continue;
			Component widget = (Component)label ?? input;
			string text = label != null ? label.text : input.value;
			bool known = shown.TryGetValue(widget, out string old);
			if (known ? old != text : text != "") Console.WriteLine(path + ": " + text);
			shown[widget] = text;
		}
		if (UITooltip.text != tooltip)
		{
			tooltip = UITooltip.text;
			Console.WriteLine(tooltip == null ? "tooltip hidden" : "tooltip: " + tooltip);
		}
	}
}
