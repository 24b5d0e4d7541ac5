// Stand-in for the Unity engine (Component, MonoBehaviour, renderers, colliders, audio, particles, camera, assets): only the members the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		internal virtual void Attach(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider2D collider2D { get { return owner.collider2D; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			awoken = false;
			started = false;
		}

		// Runs to the first yield now; the rest runs in the frames that follow, while this behaviour lives.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartRoutine(this, routine);
		}
	}

	public class Renderer : Component
	{
		Material material;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return material ?? (material = new Material(Shader.Find("Sprites/Default"))); }
			set { material = value; }
		}

		// A unit sprite at the object's world position, sized by its world scale.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.whiteColor;
		public Sprite sprite { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.whiteColor;
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class PolygonCollider2D : Collider2D
	{
	}

	public class AudioSource : Behaviour
	{
		float playedTime;
		System.DateTime playedSince;

		// Seconds played: they run on while the source plays, so a paused track is resumed (GamePlace.PauseOff).
		public float time
		{
			get { return isPlaying ? playedTime + (float)(System.DateTime.Now - playedSince).TotalSeconds : playedTime; }
			set { playedTime = value; playedSince = System.DateTime.Now; }
		}
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		/// <summary>
		/// Stays true until Pause or Stop, since no clip is kept, where in Unity it turns false
		/// once a clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (!isPlaying)
				playedSince = System.DateTime.Now;
			isPlaying = true;
		}
		/// <summary>
		/// The delay is ignored and playing starts at once.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void Pause()
		{
			playedTime = time;
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
			playedTime = 0f;
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
		}

		internal Particle[] particles = new Particle[0];

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		public void SetParticles(Particle[] particles, int size)
		{
			int n = System.Math.Min(System.Math.Max(size, 0), particles.Length);
			this.particles = new Particle[n];
			System.Array.Copy(particles, this.particles, n);
		}
	}

	public class Camera : Behaviour
	{
		float? aspectOverride;

		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public float aspect
		{
			get { return aspectOverride ?? Screen.width * rect.width / (Screen.height * rect.height); }
			set { aspectOverride = value; }
		}

		// The camera on "Main Camera"; one is made at (0, 0, -10) when the scene has none.
		public static Camera main
		{
			get
			{
				// Looks up an object named "Main Camera" and makes one if missing, where Unity
				// returns the first enabled camera tagged MainCamera, or null when there is none.
				GameObject go = Host.FindPath("Main Camera");
				if (go == null)
				{
					go = new GameObject("Main Camera");
					go.transform.position = new Vector3(0f, 0f, -10f);
				}
				return go.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Orthographic only: the view spans orthographicSize above and below the camera and that
		/// times aspect to each side, and no perspective projection is done.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfH = orthographicSize, halfW = halfH * aspect;
			Rect r = PixelRect();
			return new Vector3(
				r.x + (p.x - c.x + halfW) / (2f * halfW) * r.width,
				r.y + (p.y - c.y + halfH) / (2f * halfH) * r.height,
				p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			float halfH = orthographicSize, halfW = halfH * aspect;
			Rect r = PixelRect();
			return new Vector3(
				c.x + ((s.x - r.x) / r.width * 2f - 1f) * halfW,
				c.y + ((s.y - r.y) / r.height * 2f - 1f) * halfH,
				c.z + s.z);
		}

		// Orthographic: from the camera plane straight ahead.
		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), new Vector3(0f, 0f, 1f));
		}

		Rect PixelRect()
		{
			Rect r = rect;
			return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			// Any name gives a shader, made on first request and cached, where Unity returns null
			// for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Shader shader { get; set; }

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		internal string content;

		public string text { get { return content; } }
	}
}
