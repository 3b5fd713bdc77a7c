// Stand-in for Unity's renderers, orthographic Camera, 2D box colliders with Physics2D.Raycast, and AudioSource.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public bool orthographic { get; set; } = true;
		public Color backgroundColor { get; set; } = Color.black;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var cam in FindObjectsOfType<Camera>())
					if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		// Screen pixels (origin bottom-left) to world units, for an orthographic camera.
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 cam = transform.position;
			return new Vector3(
				cam.x + (screen.x / Screen.width * 2 - 1) * HalfWidth,
				cam.y + (screen.y / Screen.height * 2 - 1) * orthographicSize,
				cam.z + screen.z);
		}

		// World units to screen pixels; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 cam = transform.position;
			return new Vector3(
				((world.x - cam.x) / HalfWidth + 1) / 2 * Screen.width,
				((world.y - cam.y) / orthographicSize + 1) / 2 * Screen.height,
				world.z - cam.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal virtual bool ContainsPoint(Vector2 p) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		// The box in world space: offset and size scaled by the transform's world scale (no rotation).
		internal override bool ContainsPoint(Vector2 p)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 pos = transform.position;
			float cx = pos.x + offset.x * scale.x, cy = pos.y + offset.y * scale.y;
			float hw = Math.Abs(size.x * scale.x) / 2, hh = Math.Abs(size.y * scale.y) / 2;
			return p.x >= cx - hw && p.x <= cx + hw && p.y >= cy - hh && p.y <= cy + hh;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

		// Only rays that start inside a collider are modelled (the game casts along z from a touch
		// point): the hit is the enabled box on an active object in the mask that contains the origin;
		// among several, the one with the smallest world z, then the most recently created.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			BoxCollider2D best = null;
			foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				if (!box.ContainsPoint(origin)) continue;
				if (best == null) { best = box; continue; }
				float z = box.transform.position.z, bz = best.transform.position.z;
				if (z < bz || (z == bz && box.gameObject.m_order > best.gameObject.m_order)) best = box;
			}
			var hit = new RaycastHit2D();
			if (best != null) { hit.collider = best; hit.point = origin; hit.distance = 0; }
			return hit;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }

		// There is no audio device: playing prints what plays.
		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			Report(clip, volume);
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			Report(clip, volume * volumeScale);
		}

		void Report(AudioClip c, float v)
		{
			if (mute) return;
			Debug.Report("Sound: " + c.name + " volume " + v.ToString("0.##", CultureInfo.InvariantCulture));
		}
	}
}
