// Stand-in for the Unity engine (Application, Screen, Input, Resources, Debug, enums, attributes): the device is an Android phone of 1280 x 800.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public class Application
	{
		internal static bool loading;
		internal static string levelName = "";

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return loading; } }
		public static string loadedLevelName { get { return levelName; } }

		// The scene changes at the end of this frame.
		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
			loading = true;
		}

		public static void Quit()
		{
			// Only a flag is set here, where Unity closes the player.
			Host.QuitRequested = true;
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
		}

		// PERSISTENT_DATA_PATH, else <working folder>/userdata/files; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "userdata", "files");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public class Input
	{
		public static Vector3 mousePosition { get { return Host.MousePosition; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}
	}

	public class Resources
	{
		static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// Text from the output's Resources/ folder (<path>.xml, .txt or any extension); a sprite is blank, named after the path's last part.
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Sprite))
			{
				if (!sprites.TryGetValue(path, out Sprite s))
				{
					int slash = path.LastIndexOf('/');
					sprites[path] = s = new Sprite { name = path.Substring(slash + 1) };
				}
				return s;
			}
			// Any other type gives null here, where Unity loads textures, prefabs and other
			// assets.
			if (type != typeof(Object) && type != typeof(TextAsset))
				return null;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = null;
			foreach (string ext in new[] { ".xml", ".txt" })
				if (File.Exists(Path.Combine(folder, path + ext)))
				{
					file = Path.Combine(folder, path + ext);
					break;
				}
			if (file == null)
			{
				string dir = Path.GetDirectoryName(Path.Combine(folder, path));
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					{
						file = f;
						break;
					}
			}
			if (file == null)
				return null;
			return new TextAsset { name = Path.GetFileName(path), content = File.ReadAllText(file) };
		}
	}

	public class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			// Errors go to standard output just as plain logs do, with no error level or stack
			// trace.
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are not kept here, unlike Unity's RangeAttribute, which stores them as min
		/// and max.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
