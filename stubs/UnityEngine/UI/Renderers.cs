// Stand-in for Unity's SpriteRenderer and LineRenderer: values kept, nothing drawn.
namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Component
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		/// <summary>
		/// An index outside the vertex count throws here, unlike Unity, which logs an error
		/// instead.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
}
