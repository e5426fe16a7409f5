// Stands in for Vectrosity (the line-drawing plug-in): VectorLine keeps its points, colour and
// parameters and owns a GameObject (vectorObject) the scripts show and hide; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		public static int vectorLayer3D;
		public static Camera camera3D;
		// The defaults SetLineParameters sets, kept for lines made without their own.
		public static Color defColor = Color.white;
		public static Material defMaterial;
		public static float defWidth = 1f;
		public static LineType defLineType = LineType.Discrete;
		public static Joins defJoins = Joins.None;

		public string name;
		public Vector3[] points3;
		public Color color;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public GameObject vectorObject;
		public int drawCount;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points3 = points;
			this.color = color;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
			vectorObject = new GameObject("Vector " + name);
			vectorObject.layer = vectorLayer3D;
		}

		/// <summary>Counts the redraws; there is no screen to draw on.</summary>
		public void Draw3D() { drawCount++; }

		public static void SetCamera3D(Camera cam) { camera3D = cam; }

		public static void SetLineParameters(Color color, Material material, float width, float capLength, int layer, LineType lineType, Joins joins)
		{
			defColor = color;
			defMaterial = material;
			defWidth = width;
			defLineType = lineType;
			defJoins = joins;
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line == null) return;
			if (line.vectorObject != null) Object.Destroy(line.vectorObject);
			line.vectorObject = null;
			line = null;
		}
	}
}
