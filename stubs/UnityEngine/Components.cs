// Stand-in for the engine's rendering, audio, particle, camera and platform types; not the real engine.
// They only keep state: nothing is drawn, heard or run on Java.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		private string _text;

		public TextAsset(string text) { _text = text; }

		public string text { get { return _text; } }
	}

	public class Material : Object
	{
		internal Renderer owner;
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		// The shader source is not compiled here.
		public Material(string contents) { }

		public Material(Material source)
		{
			name = source.name;
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { _scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return _scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}
	}

	public class Renderer : Component
	{
		private Material _shared, _own;

		// Nothing is drawn, so no camera ever sees a renderer.
		public bool isVisible { get { return false; } }

		public Material sharedMaterial
		{
			get { return _shared; }
			set { _shared = value; _own = null; }
		}

		// The renderer's own copy of the material is made on the first read after it is set.
		public Material material
		{
			get
			{
				if (_own == null && _shared != null)
					_own = _shared.owner == this ? _shared : new Material(_shared) { name = _shared.name + " (Instance)", owner = this };
				return _own;
			}
			set { sharedMaterial = value; }
		}

		internal override void AfterClone()
		{
			base.AfterClone();
			_own = null;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		private bool _playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		/// <summary>
		/// Kept but never acted on: nothing starts the source on awake here, while the engine plays
		/// its clip then when this is true.
		/// </summary>
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// Play starts even without a clip, and isPlaying stays true until Stop, even for a clip
		/// that does not loop; in the engine, it turns false when such a clip ends.
		/// </summary>
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }

		// A one-shot plays over the source's clip and leaves its state alone.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		private bool _playing;

		public float emissionRate { get; set; } = 10f;
		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// isPlaying stays true until Stop; nothing here ends a system that does not loop, as the
		/// engine does once its duration and particles run out.
		/// </summary>
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
		public void Clear() { }
	}

	// One fixed orthographic projection: orthographicSize is half the view height in world units.
	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.Find(typeof(Camera), false))
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		Rect PixelRect()
		{
			Rect r = rect;
			return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = PixelRect();
			float halfH = orthographicSize, halfW = orthographicSize * p.width / p.height;
			Vector3 d = position - transform.position;
			float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
			return new Vector3(p.x + (x / halfW + 1f) * p.width * 0.5f, p.y + (y / halfH + 1f) * p.height * 0.5f, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = PixelRect();
			float halfH = orthographicSize, halfW = orthographicSize * p.width / p.height;
			float x = ((position.x - p.x) / (p.width * 0.5f) - 1f) * halfW;
			float y = ((position.y - p.y) / (p.height * 0.5f) - 1f) * halfH;
			return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	// There is no Java here: calls do nothing and return defaults.
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		public T GetStatic<T>(string fieldName) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
	}
}
