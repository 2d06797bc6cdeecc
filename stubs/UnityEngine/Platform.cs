// Stand-in for the Unity engine: input, screen, GUI text fields, resources, saved preferences and
// the system it runs on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 position;
		static bool down, up;
		internal static string typed = string.Empty;

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void press(Vector3 at) { position = at; down = true; }
		internal static void nextFrame() { up = down; down = false; }
		internal static void clear() { down = up = false; typed = string.Empty; }
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		// The fields drawn in the last frame, for the host to print.
		internal static readonly List<string> fields = new List<string>();

		// The field shows text; what the player typed since is appended, up to maxLength.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			text = (text ?? string.Empty) + Input.typed;
			Input.typed = string.Empty;
			text = text.Length > maxLength ? text.Substring(0, maxLength) : text;
			fields.Add("[" + text + "]");
			return text;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// A blank image: nothing is drawn, but it keeps a size for the layout that reads it.
	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		// Resources/NAME.json beside the program as a TextAsset; images and sounds are blank assets.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
			if (path.StartsWith("Images/")) return new Texture2D { name = path };
			if (path.StartsWith("Sounds/")) return new AudioClip { name = path };
			return null;
		}

		public static T Load<T>(string path) where T : Object, new()
		{
			return Load(path) as T ?? (typeof(T) == typeof(TextAsset) ? null : new T { name = path });
		}
	}

	public static class PlayerPrefs
	{
		// The file that keeps the keys (a setting: the PLAYERPREFS environment variable, else beside the program).
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");

		static Dictionary<string, string> read()
		{
			return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		public static string GetString(string key)
		{
			return read().TryGetValue(key, out string value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> keys = read();
			keys[key] = value;
			File.WriteAllText(path, JsonConvert.SerializeObject(keys));
		}
	}

	public enum SystemLanguage { English, Japanese }

	public static class SystemInfo
	{
		// This machine's system; only a test's own call sets another (a phone's).
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}
}
