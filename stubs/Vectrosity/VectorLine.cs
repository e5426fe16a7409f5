// Stands in for Vectrosity (the line-drawing plug-in): VectorLine keeps its points and owns a
// GameObject (vectorObject) the scripts show and hide; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		public static int vectorLayer3D;

		public Vector3[] points3;
		public GameObject vectorObject;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			points3 = points;
			vectorObject = new GameObject("Vector " + name);
			vectorObject.layer = vectorLayer3D;
		}

		/// <summary>There is no screen to draw on.</summary>
		public void Draw3D() { }

		public static void SetCamera3D(Camera cam) { }

		public static void SetLineParameters(Color color, Material material, float width, float capLength, int layer, LineType lineType, Joins joins) { }

		public static void Destroy(ref VectorLine line)
		{
			if (line == null) return;
			if (line.vectorObject != null) Object.Destroy(line.vectorObject);
			line.vectorObject = null;
			line = null;
		}
	}
}
