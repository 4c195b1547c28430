// Stand-in for the Unity engine's values, assets, audio, camera and helpers that this game calls.
// Written from the game's callers; nothing is drawn or heard.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public record struct Color(float r, float g, float b, float a);

	public record struct Rect(float x, float y, float width, float height);

	public static class Mathf {
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen {
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the height of its view in world units.
	/// </summary>
	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 WorldToScreenPoint(Vector3 position) {
			float height = rect.height * Screen.height;
			float pixelsPerUnit = height / (2 * orthographicSize);
			Vector3 offset = new Vector3(position.x - transform.position.x, position.y - transform.position.y, position.z - transform.position.z);
			return new Vector3((rect.x + rect.width / 2) * Screen.width + offset.x * pixelsPerUnit,
				(rect.y + rect.height / 2) * Screen.height + offset.y * pixelsPerUnit, offset.z);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		AudioClip mClip;
		public bool loop;
		public bool isPlaying { get; private set; }

		// A new clip stops the one playing, as in Unity.
		public AudioClip clip {
			get { return mClip; }
			set { mClip = value; isPlaying = false; }
		}

		public void Play() {
			isPlaying = clip != null;
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class TextAsset : Object {
		public string text { get; }

		public TextAsset(string text) {
			this.text = text;
		}
	}

	/// <summary>
	/// Loads from the Resources folder copied beside the program: a .txt file as a TextAsset, any other
	/// file as a Texture2D named by its path; null where there is no such file or type.
	/// </summary>
	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			Object asset = Path.GetExtension(file) == ".txt" ? new TextAsset(File.ReadAllText(file)) : new Texture2D();
			asset.name = path;
			return asset as T;
		}

		// Nothing is held in memory here, so there is nothing to free.
		public static void UnloadUnusedAssets() {
		}
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
