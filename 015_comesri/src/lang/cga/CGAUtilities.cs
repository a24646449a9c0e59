/*
 * Static helpers: one collects ToolShape objects near a bounding box, and the other pulls the mesh
 * out of each PRT result in the same order.
 */
using System.Collections.Generic;

namespace com.esri.lang.cga
{


	using C3DBoundingBox = com.esri.lib3d.C3DBoundingBox;
	using Editor3DState = com.esri.tool.impl.Editor3DState;
	using ToolShape = com.esri.shape.ToolShape;
	using MeshWrapper = com.esri.prt.MeshWrapper;
	using PRTResult = com.esri.prt.PRTResult;

	internal sealed class CGAUtilities
	{
		internal static ISet<ToolShape> findDerivablesInBoundingbox(Editor3DState est, C3DBoundingBox bb, float distance)
		{
			ISet<ToolShape> recognizedShapes = new com.esri.collections.IdentityHashSet<ToolShape>();

			// Points offset outward by distance on every axis are added to the caller's box object
			// itself. For minX 0, maxX 10 and distance 2, the points use x -2 and 12. Only
			// ToolShape candidates are kept.
			bb.add(bb.getMinX() - distance, bb.getMinY() - distance, bb.getMinZ() - distance);
			bb.add(bb.getMaxX() + distance, bb.getMaxY() + distance, bb.getMaxZ() + distance);

			var objs = est.getC3DObjectSet().getPotentialIntersection(bb);
			foreach (var curObj in objs)
			{
				if (curObj is ToolShape)
				{
					recognizedShapes.Add((ToolShape) curObj);
				}
			}

			return recognizedShapes;
		}

		internal static MeshWrapper[] getGeometry(PRTResult[] prtResult)
		{
			MeshWrapper[] geom = new MeshWrapper[prtResult.Length];
			for (int i=0; i<prtResult.Length; i++)
			{
				PRTResult prtRes = prtResult[i];
				geom[i] = prtRes.mesh;
			}
			return geom;
		}
	}

}
