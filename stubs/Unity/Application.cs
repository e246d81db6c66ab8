// Stand-in for UnityEngine.Application, Debug and SceneManager. The host sets version,
// identifier, platform and persistentDataPath, as the build settings and the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static string version = "1.0";
		public static string identifier = "com.example.game";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
		/// <summary>
		/// Always reports a local area network here, unlike Unity, which reports the device's
		/// actual connection.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static event Action<string> logMessageReceived;

		/// <summary>
		/// Only logs the address here; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Debug.Log("Application.Quit");

		internal static void Log(string message)
		{
			Console.WriteLine("log: " + message);
			logMessageReceived?.Invoke(message);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Application.Log(message + "");
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
