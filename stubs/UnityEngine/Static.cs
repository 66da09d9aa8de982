// Stand-in for UnityEngine's player services: Application, Time, Input, Debug, PlayerPrefs, Resources, Screen,
// SystemInfo, GUILayout, colliders and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static string persistentDataPath { get { return Engine.DataPath; } }
		/// <summary>
		/// Always reports Android, whatever the host is, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Time
	{
		internal static int s_frame;
		public static float deltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Time is frame count times a fixed frame time, so it never follows the wall clock. For
		/// example, frame 30 at a frame time of 0.02 gives 0.6 seconds. realtimeSinceStartup
		/// returns the same value, unlike Unity's real elapsed time.
		/// </summary>
		public static float time { get { return s_frame * Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return s_frame; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32, Menu = 319, Home = 278 }

	public static class Input
	{
		/// <summary>
		/// All three key queries read the same set, so a held key reports down and up on every
		/// frame it is listed. In Unity, GetKeyDown and GetKeyUp are true only on the frame the key
		/// changes.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return Engine.s_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.s_keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return Engine.s_keys.Contains(key); }
	}

	public static class Debug
	{
		/// <summary>Everything logged goes to the console, and to this hook when a test sets it.</summary>
		public static Action<string> s_onLog;
		static void Write(string kind, object message)
		{
			string line = kind + message;
			Console.WriteLine(line);
			s_onLog?.Invoke(line);
		}
		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("[warning] ", message); }
		public static void LogError(object message) { Write("[error] ", message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogException(Exception e) { Write("[exception] ", e); }
	}

	/// <summary>Saved keys, kept in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }
		internal static void Reload() { s_values = null; }
		static Dictionary<string, string> Values()
		{
			if (s_values != null) { return s_values; }
			s_values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.IndexOf('=');
					if (i > 0) { s_values[line.Substring(0, i)] = line.Substring(i + 1); }
				}
			}
			return s_values;
		}
		static void Set(string key, string value) { Values()[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(FilePath, Values().Select(kv => kv.Key + "=" + kv.Value)); }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out string v) ? v : defaultValue; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>Missing art (atlases, textures, sounds) loads as this blank placeholder.</summary>
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
		public Texture2D() : this(0, 0) { }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) { for (int i = 0; i < blockWidth; i++) { block[j * blockWidth + i] = m_pixels[(y + j) * width + x + i]; } }
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) { for (int i = 0; i < blockWidth; i++) { m_pixels[(y + j) * width + x + i] = colors[j * blockWidth + i]; } }
		}
		public void Apply() { }
	}
	public class AudioClip : Object { }

	public static class Resources
	{
		/// <summary>A prefab (Prefabs.txt or a class name), a text or bytes asset under Resources/, else a blank placeholder.</summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null) { return prefab; }
			string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesPath, path));
			if (Directory.Exists(dir))
			{
				string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
				if (file != null) { return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) }; }
			}
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o == null && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip)))
			{
				o = (Object)Activator.CreateInstance(type);
				o.name = Path.GetFileName(path);
			}
			return o;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is a fixed 960 by 640 field here; in Unity it reflects the real display and
		/// cannot be assigned.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public static class GUILayout
	{
		/// <summary>OnGUI's labels are recorded on the object that drew them, and shown with it.</summary>
		public static void Label(string text) { Engine.GuiLabel(text); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	/// <summary>The UI camera: screen and world coordinates are the same plane here.</summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
