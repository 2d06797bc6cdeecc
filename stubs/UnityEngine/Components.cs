// Stand-in for the Unity engine: the display, sound, camera and 2D physics components that the
// scripts use. Nothing is drawn or played; the texts are kept for the host to print.
using System.Linq;

namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
		public int fontSize;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Play does nothing here, unlike Unity, which starts the named state.
		/// </summary>
		public void Play(string stateName) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		/// <summary>
		/// Play does nothing here, unlike Unity, which plays the clip.
		/// </summary>
		public void Play() { }
	}

	public enum DepthTextureMode { None }
	public enum RenderingPath { VertexLit }
	public enum CameraClearFlags { SolidColor }

	public class Camera : Behaviour
	{
		public Rect rect;
		public float depth;
		public float fieldOfView;
		public float farClipPlane;
		public float nearClipPlane;
		public int cullingMask;
		public DepthTextureMode depthTextureMode;
		public Color backgroundColor;
		public RenderingPath renderingPath;
		public CameraClearFlags clearFlags;
		public bool useOcclusionCulling;

		// The camera of the object tagged "MainCamera".
		public static Camera main
		{
			get { return Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		// Screen and world are one to one here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 center()
		{
			Vector3 p = transform.position;
			return new Vector2(p.x + offset.x, p.y + offset.y);
		}

		// The box in the world: its size scaled as its object and the object's parents are.
		internal bool contains(Vector2 point)
		{
			Vector2 c = center();
			float sx = size.x, sy = size.y;
			for (Transform t = transform; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
			sx = System.Math.Abs(sx);
			sy = System.Math.Abs(sy);
			return point.x >= c.x - sx / 2 && point.x <= c.x + sx / 2 && point.y >= c.y - sy / 2 && point.y <= c.y + sy / 2;
		}
	}

	public static class Physics2D
	{
		// The collider whose box holds the point; of several, the newest (it lies on top).
		public static Collider2D OverlapPoint(Vector2 point)
		{
			for (int i = Host.objects.Count - 1; i >= 0; i--)
			{
				GameObject o = Host.objects[i];
				if (!o.activeInHierarchy) continue;
				BoxCollider2D box = o.GetComponent<BoxCollider2D>();
				if (box != null && box.enabled && box.contains(point)) return box;
			}
			return null;
		}
	}
}
