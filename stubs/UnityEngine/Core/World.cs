// Stand-in for Unity's Camera, Physics2D, BoxCollider2D and Canvas: an orthographic main camera and point hits.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float aspect => Screen.width / (float)Screen.height;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.all)
					if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		float UnitsPerPixel => orthographicSize * 2 / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Assumes an orthographic camera with no rotation; Unity applies the camera's rotation
			// and projection.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Canvas : Behaviour { }

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal bool Holds(Vector2 p)
		{
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(size.x * s.x) / 2 && Mathf.Abs(p.y - c.y) <= Mathf.Abs(size.y * s.y) / 2;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// A zero-length ray: the last made active collider whose world box holds origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			var hit = new RaycastHit2D();
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
						if (box.Holds(origin)) hit = new RaycastHit2D { collider = box };
			return hit;
		}
	}
}
