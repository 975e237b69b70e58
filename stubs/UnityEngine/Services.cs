// Stand-in for the Unity engine: time, input, preferences, resources, web requests, audio, physics
// contacts and the other engine services the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time;
		/// <summary>
		/// Frames advance Time.time by deltaTime alone, so timeScale changes nothing here, unlike
		/// Unity, where 0 stops time and WaitForSeconds.
		/// </summary>
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];
		static bool released;
		public static Vector3 mousePosition;

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
		public static bool GetMouseButtonUp(int button) => button == 0 && released;

		// Host side: what the player does in the next frame.
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouches(params Touch[] t) { touches = t; }
		public static void Release() { released = true; }
		internal static void EndFrame() { touches = new Touch[0]; released = false; }
	}

	/// <summary>Typed keys as in Unity: GetString on an int key answers the default. The host loads and saves the file.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> strings = new Dictionary<string, string>();
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		static string file;

		public static string GetString(string key) => strings.TryGetValue(key, out string v) ? v : "";
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static void SetString(string key, string value) { ints.Remove(key); strings[key] = value; }
		public static void SetInt(string key, int value) { strings.Remove(key); ints[key] = value; }
		public static bool HasKey(string key) => strings.ContainsKey(key) || ints.ContainsKey(key);
		public static void DeleteAll() { strings.Clear(); ints.Clear(); }

		public static void Load(string path)
		{
			file = path;
			DeleteAll();
			if (!File.Exists(path)) return;
			var saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
			strings = saved["strings"].Deserialize<Dictionary<string, string>>();
			ints = saved["ints"].Deserialize<Dictionary<string, int>>();
		}

		public static void Save()
		{
			// Writes nothing until Load has named a file, whereas Unity's Save always writes to
			// its own store.
			if (file != null)
				File.WriteAllText(file, JsonSerializer.Serialize(new { strings, ints }));
		}
	}

	public class TextAsset : Object { public string text; }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}

	/// <summary>Loads path.* from the Resources folder beside the build: text, sprites and materials.</summary>
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path));
				// Only the first file named path.* is tried, and its extension alone sets the
				// asset's kind; Unity's typed Load seeks an asset of the asked type.
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file == null) return null;
				string name = Path.GetFileName(path);
				switch (Path.GetExtension(file))
				{
					case ".png": asset = new Sprite { name = name }; break;
					case ".mat": asset = new Material { name = name }; break;
					default: asset = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
				}
				loaded[path] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class Application
	{
		public static void LoadLevel(string name) { SceneManager.Queue(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			op.scene = name;
			op.allowSceneActivation = true;
			return op;
		}
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	public sealed class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? "")); }
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
	}

	/// <summary>A real HTTP POST; error is null on a 2xx answer, else the status or the failure.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task request;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public bool isDone => request.IsCompleted;

		public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string>()) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			request = Send(url, postData, headers);
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
				message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				foreach (var h in headers)
					if (h.Key != "Content-Type") message.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage answer = await client.SendAsync(message);
				text = await answer.Content.ReadAsStringAsync();
				responseHeaders = answer.Headers.Concat(answer.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
				if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, never turning false when a clip ends as in Unity, and
		/// PlayOneShot does nothing.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect pixelRect;
		/// <summary>
		/// Picks the first active camera whatever its tag, where Unity's Camera.main requires an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectOfType<Camera>();

		/// <summary>Orthographic: the screen centre is the camera's position, orthographicSize is half the screen height.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width * 0.5f) * unit, (p.y - Screen.height * 0.5f) * unit, p.z);
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			// Ignores radius and falloff, giving every body full force, where Unity weakens it
			// with distance and skips bodies beyond the radius.
			velocity += (transform.position - position).normalized * force + new Vector3(0, upwardsModifier * force * 0.1f, 0);
		}
	}

	public class Collider : Component { }
	public class Collider2D : Behaviour { }

	public class Collision
	{
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Collision(GameObject other) { gameObject = other; }
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
	}
}
