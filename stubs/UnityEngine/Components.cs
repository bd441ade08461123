// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI, UnityEngine.Events): cameras, colliders,
// textures, sound and uGUI's RawImage and Button. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along +z; viewport points are relative to its rect on the Screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (var g in Host.Objects())
				{
					var c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.activeInHierarchy) list.Add(c);
				}
				return list.ToArray();
			}
		}

		float Aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * Aspect) + .5f, (w.y - p.y) / (2 * orthographicSize) + .5f, w.z - p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - .5f) * 2 * orthographicSize * Aspect, p.y + (v.y - .5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3((s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height, s.z));
		}

		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(v);
			o.z = transform.position.z;
			return new Ray(o, Vector3.forward);
		}
	}

	public class BoxCollider : Behaviour
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Whether a ray along z crosses the box, in the box's own coordinates.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			Vector3 l = transform.InverseTransformPoint(ray.origin);
			hit = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, transform.position.z) };
			return enabled && Mathf.Abs(l.x - center.x) <= size.x / 2 && Mathf.Abs(l.y - center.y) <= size.y / 2;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public void Play() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction a) { calls += a; }
		public void Invoke() { if (calls != null) calls(); }
	}
}

namespace UnityEngine.UI
{
	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
		/// <summary>A tap on the button, as the host delivers it.</summary>
		void OnClick() { onClick.Invoke(); }
	}
}
