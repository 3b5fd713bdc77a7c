// Stand-in for Unity's renderers, orthographic Camera, 2D box colliders with Physics2D.Raycast, and AudioSource.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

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

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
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
			return new RaycastHit2D { collider = best };
		}
	}

	public class AudioSource : Behaviour
	{
		// There is no audio device: playing prints what plays.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			Debug.Report("Sound: " + clip.name + " volume " + volumeScale.ToString("0.##", CultureInfo.InvariantCulture));
		}
	}
}
