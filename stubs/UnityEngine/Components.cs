// Stand-in for the Unity engine (UnityEngine): cameras, animators, sound, renderers, meshes and textures.
// Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>Maps screen pixels to the world orthographically, looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float depth;

		/// <summary>
		/// Unity gives the first enabled camera tagged MainCamera, or null when none exists; this
		/// stub then falls back to any enabled camera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera[] all = (Camera[])FindObjectsOfType(typeof(Camera));
				return all.FirstOrDefault(c => c.tag == "MainCamera" && c.enabled) ?? all.FirstOrDefault(c => c.enabled);
			}
		}

		float Aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Every camera maps orthographically here, with orthographicSize as half the view height;
		/// a Unity camera is perspective unless set otherwise.
		/// </summary>
		Vector3 Offset(Vector3 screen)
		{
			float h = orthographicSize, w = h * Aspect;
			return transform.rotation * new Vector3((screen.x / Screen.width - 0.5f) * 2 * w, (screen.y / Screen.height - 0.5f) * 2 * h, 0);
		}

		public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position + Offset(screen), transform.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + Offset(screen) + transform.forward * screen.z; }
		public Vector3 ScreenToViewportPoint(Vector3 screen) { return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z); }
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float h = orthographicSize, w = h * Aspect;
			return new Vector3((local.x / (2 * w) + 0.5f) * Screen.width, (local.y / (2 * h) + 0.5f) * Screen.height, local.z);
		}
	}

	/// <summary>Keeps triggers, speed and enabled; the events its clips would send come from StandIn.AnimatorEvent.</summary>
	public class Animator : Behaviour
	{
		internal class ClipEvent { public string trigger; public float delay; public string method; }
		internal class Due { public Animator animator; public float time; public string method; }
		internal static readonly List<Due> pending = new List<Due>();

		public float speed = 1f;
		[NonSerialized] internal List<string> triggers = new List<string>();
		internal List<ClipEvent> events = new List<ClipEvent>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (isActiveAndEnabled) Schedule(name);
		}

		void Schedule(string trigger)
		{
			foreach (ClipEvent e in events.Where(e => e.trigger == trigger))
				pending.Add(new Due { animator = this, time = Time.time + e.delay, method = e.method });
		}

		internal override void OnActivated() { Schedule(null); }
		internal override void OnDeactivated() { pending.RemoveAll(d => d.animator == (object)this); }

		internal static void Fire()
		{
			foreach (Due d in pending.Where(d => Time.time >= d.time - 1e-5f).ToList())
			{
				pending.Remove(d);
				if (d.animator.isActiveAndEnabled) d.animator.gameObject.SendMessage(d.method, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		[NonSerialized] float playedAt = -1;
		public void Play() { playedAt = Time.time; }
		public void Stop() { playedAt = -1; }
		public bool isPlaying { get { return isActiveAndEnabled && playedAt >= 0 && (loop || clip == null || Time.time - playedAt < clip.length); } }
		internal override void OnActivated() { if (playOnAwake) Play(); }
	}

	public class AudioListener : Behaviour { }

	public class Renderer : Component
	{
		[NonSerialized] bool isOn = true;
		public bool enabled { get { return isOn; } set { isOn = value; } }
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Bounds bounds;
		/// <summary>
		/// Unity derives normals from the triangles, but this stub has none and points every normal
		/// up.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.up).ToArray(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>Like Unity, reading it gives this filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh();
				else if (!owned) sharedMesh = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), bounds = sharedMesh.bounds };
				owned = true;
				return sharedMesh;
			}
			set { sharedMesh = value; owned = true; }
		}
		[NonSerialized] bool owned;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	/// <summary>A blank texture of its size; EncodeToPNG writes a real PNG of it.</summary>
	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }

		/// <summary>
		/// The format is ignored and the output is always 8-bit RGB with every pixel black, whereas
		/// Unity encodes the texture's real pixels, with alpha for RGBA32.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			BigEndian(crc, 0, Crc(body));
			s.Write(len, 0, 4); s.Write(body, 0, body.Length); s.Write(crc, 0, 4);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}
}
