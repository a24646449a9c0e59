using com.esri.math;
using com.esri.lib3d.buffers;
using com.esri.collections;
using System.Collections.Generic;

namespace com.esri.shape.algos
{
	using GeometryUtilities = com.esri.math.GeometryUtilities;
	using Utilities3D = com.esri.math.Utilities3D;

	/// <summary>
	/// An algorithm that removes faces from a geometry that have near zero areas.
	/// </summary>
	internal sealed class RemoveZeroFaces
	{
		/// <summary>
		/// Remove all faces which occupational area which is smaller than the specified tolerance.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="tol"> the tolerance value. </param>
		/// <param name="keepEmptyFacesAndVertices"> keep faces with 2 vertices or zero area face as empty faces, retain vertices </param>
		/// <returns> the removed faces. </returns>
		internal static IntList RemoveFacesZero(IC3DGeometryContainer c, float tol, bool keepEmptyFacesAndVertices)
		{
			IntList removedFaces = new IntList();
			List<Vector3Df> faceVerts = new List<Vector3Df>();
			float[] vertices = c.VertexAttr[0];
			int[] indices = c.Indices[0];
			int[] facesVertCount = c.Faces[0];
			int numFaces = facesVertCount.Length;
			int nextIndex = 0, curTotalEnd = 0;
			for (int i = 0; i < numFaces; i++)
			{
				curTotalEnd += facesVertCount[i];
				faceVerts.Clear();
				while (nextIndex < curTotalEnd)
				{
					faceVerts.Add(C3DGeometryContainerUtils.GetVertexPosition(indices[nextIndex], vertices));
					nextIndex++;
				}
				// Faces with fewer than three vertices give area zero and are removed whenever tol
				// is positive.
				if (GeometryUtilities.AreaPolygon3D(faceVerts) < tol)
				{
					removedFaces.Add(i);
				}
			}
			int removedSize = removedFaces.Count;
			if (!keepEmptyFacesAndVertices && removedSize > 0)
			{
				// If we remove more than 1 face, the sorting changes
				for (int i = removedSize - 1; i >= 0; i--)
				{
					C3DGeometryContainerUtils.RemoveFace(removedFaces[i], c);
				}
                c.VertexAttr[0] = Utilities3D.RemoveUnreferencedVertices(c.VertexAttr[0], c.Indices[0]);
			}
			return removedFaces;
		}
	}
}
