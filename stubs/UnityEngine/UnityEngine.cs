// A stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts in src/
// call, and what the example needs to do the engine's part. The world is static; times are wall-clock.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o)
		{
			// Only null gives false here, whereas Unity also gives false for a destroyed object.
			return o != null;
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> roots = new List<GameObject>();
		public GameObject parent;
		public List<GameObject> children = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			this.parent = parent;
			(parent == null ? roots : parent.children).Add(this);
			transform = AddComponent<Transform>();
		}

		/// <summary>The object itself, then its children in order, depth first.</summary>
		internal IEnumerable<GameObject> Tree()
		{
			return children.SelectMany(c => c.Tree()).Prepend(this);
		}

		/// <summary>By name anywhere, or by a path such as "dog/glava/l oko ob" from a root object.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			if (path.Length == 1)
			{
				return roots.SelectMany(r => r.Tree()).FirstOrDefault(g => g.name == name);
			}
			GameObject found = roots.FirstOrDefault(g => g.name == path[0]);
			for (int i = 1; found != null && i < path.Length; i++)
			{
				found = found.children.FirstOrDefault(g => g.name == path[i]);
			}
			return found;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (GameObject g = gameObject; g != null; g = g.parent)
			{
				T c = g.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		/// <summary>
		/// Plain fields with no parent link, unlike Unity, where a child's position moves with its
		/// parent and eulerAngles reads back in the range 0 to 360.
		/// </summary>
		public Vector3 position, eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public void Rotate(float x, float y, float z)
		{
			// Adds the angles without wrapping them into 0 to 360, unlike Unity.
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
	}

	public class Sprite : Object
	{
		public Bounds bounds;

		public Sprite(string name, int widthPixels, int heightPixels)
		{
			this.name = name;
			bounds.size = new Vector3(widthPixels / 100f, heightPixels / 100f);
		}
	}

	public class Renderer : Component
	{
		/// <summary>The sprite's size times the local scale, centred on the position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = GetComponent<SpriteRenderer>().sprite.bounds.size, scale = transform.localScale;
				return new Bounds { center = transform.position, size = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) };
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public class Camera : Component
	{
		public static Camera main;
		public float orthographicSize;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unitsPerPixel = orthographicSize * 2 / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}
	}

	/// <summary>No clips: the state's normalizedTime grows one unit a second from Play, with no transitions.</summary>
	public class Animator : Component
	{
		public string state;
		private DateTime started = DateTime.Now;

		public void Play(string stateName)
		{
			state = stateName;
			started = DateTime.Now;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = (float)(DateTime.Now - started).TotalSeconds };
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;

		public bool IsName(string name)
		{
			return name == state;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		private DateTime? end;
		public bool isPlaying => end > DateTime.Now;

		public void Play()
		{
			end = DateTime.Now.AddSeconds(clip.length);
		}

		public void Pause()
		{
			end = null;
		}
	}

	/// <summary>One stand-in device that records silence.</summary>
	public static class Microphone
	{
		private static DateTime end;
		public static string[] devices = { "stand-in microphone" };

		public static void GetDeviceCaps(string device, out int minFreq, out int maxFreq)
		{
			minFreq = maxFreq = 0;
		}

		public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
		{
			end = DateTime.Now.AddSeconds(lengthSec);
			return new AudioClip { name = "recording", length = lengthSec };
		}

		public static bool IsRecording(string device)
		{
			return DateTime.Now < end;
		}

		public static void End(string device)
		{
			end = DateTime.Now;
		}
	}

	public static class Resources
	{
		/// <summary>One sprite for each PNG file in Resources/path beside the program, named after its file.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).Order().Select(f =>
			{
				byte[] png = File.ReadAllBytes(f);
				// Always builds a Sprite whatever T is, and the cast throws for any other T,
				// unlike Unity.
				return (T)(Object)new Sprite(Path.GetFileNameWithoutExtension(f), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
			}).ToArray();
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			// The result never reaches max, unlike Unity's float Range, which can return max.
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180 / PI;

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}
	}

	/// <summary>Fed by the example each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool held, pressed, released;

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && pressed;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && released;
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		public bool pointerOver;

		public bool IsPointerOverGameObject()
		{
			return pointerOver;
		}
	}
}
