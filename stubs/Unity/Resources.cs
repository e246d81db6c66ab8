// Stand-in for UnityEngine.Resources and the assets it loads: a registered prefab, else a file
// under the Resources folder (text as TextAsset, .png as a blank Texture of the image's size,
// .wav as an AudioClip), else null.
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(Engine.resourcesPath, path);
			if (File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
			if (File.Exists(file + ".png"))
			{
				byte[] b = File.ReadAllBytes(file + ".png");
				int w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				int h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				return new Texture(w, h) { name = Path.GetFileName(path) };
			}
			if (File.Exists(file + ".wav")) return new AudioClip { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public Texture(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	/// <summary>A dynamic font: the characters asked for are packed into its texture, which grows
	/// by powers of two as Unity's font atlas does.</summary>
	public class Font : Object
	{
		readonly HashSet<char> glyphs = new HashSet<char>();
		public int fontSize = 16;
		public Material material = new Material { mainTexture = new Texture(256, 256) };

		public void RequestCharactersInTexture(string characters)
		{
			foreach (char c in characters) if (!char.IsWhiteSpace(c)) glyphs.Add(c);
			int cell = fontSize + 2, size = 256;
			while ((size / cell) * (size / cell) < glyphs.Count) size *= 2;
			material.mainTexture.width = material.mainTexture.height = size;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>There is no sound device here: the clip is taken and not heard.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
