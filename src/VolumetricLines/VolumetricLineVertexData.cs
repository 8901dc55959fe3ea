using UnityEngine;

namespace VolumetricLines
{
	/// <summary>
	/// A static class containing the vertex data for each vertex in the volumetric line.
	/// </summary>
	public static class VolumetricLineVertexData
	{
		/// <summary>
		/// Storage for the vertex texture coordinates
		/// </summary>
		public static readonly Vector2[] TexCoords = 
										{ new Vector2(1,1), new Vector2(1,0), new Vector2(0.5f,1), new Vector2(0.5f,0), 
										new Vector2(0.5f,0), new Vector2(0.5f,1), new Vector2(0,0), new Vector2(0,1) };

		/// <summary>
		/// Storage for the vertex offsets.
		/// </summary>
		public static readonly Vector2[] VertexOffsets = 
										{ new Vector2(1,1), new Vector2(1,-1), new Vector2(0,1), new Vector2(0,-1), 
										new Vector2(0,1), new Vector2(0,-1), new Vector2(1,1), new Vector2(1,-1) };

		/// <summary>
		/// Storage for the indices for generating the triangles of the volumetric line
		/// </summary>
		/// <remarks>These are indices into the vertices in VertexData</remarks>
		public static readonly int[] Indices = 
										{ 2, 1, 0, 3, 1, 2, // first quad
										4, 3, 2, 5, 4, 2, // second quad
										4, 5, 6, 6, 5, 7, // third quad
										}; 
	}
}
