/*
 * Collects, in ascending order, the faces whose 3D polygon area is below tol and returns them.
 * Unless keepEmptyFacesAndVertices is set, it also deletes those faces and rebuilds the vertex
 * array from the remaining indices.
 */
using System.Collections.Generic;

using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.shape.algos.cleanup
{

	internal sealed class RemoveZeroFaces
	{
		internal static IntList removeFacesZero(IC3DGeometryContainer c, float tol, bool keepEmptyFacesAndVertices)
		{
			 IntList toRemove = new IntList(); // faces handed to this method do not have holes.

			 IList<Vector3Df> fPos = new List<Vector3Df>();

			 float[] vertices = c.getVertexAttr()[0];
			 int[] indices = c.getIndices()[0];
			 int[] counts = c.getFaces()[0];
			 int numFaces = counts.Length;
			 int firstIndexOfCurF = 0;
			 int firstIndexOfNextF = 0;
			 for(int cFace = 0; cFace < numFaces; cFace++)
			 {
				  firstIndexOfNextF += counts[cFace];
				  fPos.Clear();

				  for(; firstIndexOfCurF < firstIndexOfNextF; firstIndexOfCurF++)
				  {
						fPos.Add(C3DGeometryContainerUtils.getVertexPosition(indices[firstIndexOfCurF], vertices));
				  }

				  if(GeometryUtilities.areaPolygon3D(fPos) < tol)
				  {
						toRemove.add(cFace);
				  }
			 }

			 int numRem = toRemove.size();
			 if(!keepEmptyFacesAndVertices && numRem > 0)
			 {
				  // Deleting from the highest index down keeps the lower indices still to be
				  // removed valid.
				  for(int i = numRem - 1; i >= 0; i--)
				  {
						C3DGeometryContainerUtils.removeFace(toRemove.get(i), c);
				  }
				  c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(c.getVertexAttr()[0], c.getIndices()[0]);
			 }
			 return toRemove;
		}

	}

}
