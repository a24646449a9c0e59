/*
 * Cuts the faces of a mesh along a plane, changing the mesh in place. apply exits early when no
 * plane is set, when the mesh has no vertices or when its bounding box misses the plane. Otherwise
 * it gathers candidate faces from an AABB tree, labels their vertices by side of the plane, and
 * finds where the plane crosses each edge. Those points become vertices, splitting edges where
 * needed. Each face holding two of them is split between them, with touched faces collected in cut
 * and new dividing edges in newEdges for the caller to read after apply.
 */
using System;
using global::System;
using global::System.Collections.Generic;
using global::System.Runtime.CompilerServices;

namespace com.esri.mesh
{
	[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 125, 108, 148, 101, 23, 131, 135 })]
	internal sealed class PlaneSplit : global::java.lang.Object
	{
		// Set through setPlane; apply returns the mesh untouched while it is null.
		private Plane P;

		// Faces split by the last apply, holding both the original face and the new half from each
		// split; rebuilt at the start of every apply, even on an early exit.
		internal Mesh cut;

		// Dividing edges made by the last apply, one per split face.
		internal Mesh newEdges;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal PlaneSplit()
		{
		}

		[global::IKVM.Attributes.LineNumberTable(64)]
		internal PlaneSplit setPlane(Plane P)
		{
			this.P = P;
			return this;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Mesh apply(Mesh mesh)
		{
			cut = new Mesh(mesh);
			newEdges = new Mesh(mesh);
			if (P == null)
			{
				return mesh;
			}
			if (mesh.numberOfVertices() == 0)
			{
				return mesh;
			}
			Plane plane = new Plane(P.getOrigin(), P.getNormal());
			plane.set(P.getNormal(), P.d());
			if (!mesh.getBoundingBox().intersects(plane))
			{
				return mesh;
			}
			// The tree narrows the work to faces the plane may cross, so only their vertices and
			// edges are classified below.
			AABBTree aABBTree = new AABBTree(mesh, 4);
			Mesh mesh2 = new Mesh(mesh);
			mesh2.addFaces(aABBTree.getPotentialIntersectedFaces(plane));
			mesh2.collectVertices();
			mesh2.collectEdges();
			java.util.HashMap relations = new java.util.HashMap();
			java.util.Iterator iterator = mesh2.vItr();
			while (iterator.hasNext())
			{
				Vertex vertex = (Vertex)iterator.next();
				// Keyed by vertex key, so each edge test below is a map lookup rather than a fresh
				// plane test.
				Utils.Relation value = plane.relation(vertex);
				relations.put(vertex.key, value);
			}
			java.util.List list = new java.util.ArrayList();
			Mesh mesh3 = new Mesh(mesh);
			// Keyed by edge key, holding the position from start (0) to end (1) where the plane
			// meets the edge. It is 0 when only the start is ON, 1 when only the end is ON, and
			// the computed intersection when the ends lie on opposite sides. Edges with both ends
			// on one side, or both ON, get no entry.
			java.util.HashMap newVertexRatios = new java.util.HashMap();
			java.util.Iterator iterator2 = mesh2.eItr();
			while (iterator2.hasNext())
			{
				Edge edge = (Edge)iterator2.next();
				if (relations.get(edge.getStartVertex().key) == Utils.Relation.ON)
				{
					if (relations.get(edge.getEndVertex().key) != Utils.Relation.ON)
					{
						newVertexRatios.put(edge.key, java.lang.Double.valueOf(0.0));
					}
				}
				else if (relations.get(edge.getStartVertex().key) == Utils.Relation.BACK)
				{
					if (relations.get(edge.getEndVertex().key) == Utils.Relation.ON)
					{
						newVertexRatios.put(edge.key, java.lang.Double.valueOf(1.0));
					}
					else if (relations.get(edge.getEndVertex().key) == Utils.Relation.FRONT)
					{
						newVertexRatios.put(edge.key, global::java.lang.Double.valueOf(plane.getIntersection(edge)));
					}
				}
				else if (relations.get(edge.getEndVertex().key) == Utils.Relation.ON)
				{
					newVertexRatios.put(edge.key, java.lang.Double.valueOf(1.0));
				}
				else if (relations.get(edge.getEndVertex().key) == Utils.Relation.BACK)
				{
					newVertexRatios.put(edge.key, global::java.lang.Double.valueOf(plane.getIntersection(edge)));
				}
			}
			java.util.Iterator iterator3 = newVertexRatios.entrySet().iterator();
			while (iterator3.hasNext())
			{
				java.util.Map.Entry entry = (java.util.Map.Entry)iterator3.next();
				Edge edgeByKey = mesh.getEdgeByKey((java.lang.Integer)entry.getKey());
				double num = ((java.lang.Double)entry.getValue()).doubleValue();
				// Both faces beside the edge join mesh3 so the loop below considers them; the
				// contains checks add each face once.
				if (edgeByKey.getFirstFace() != null && !mesh3.contains(edgeByKey.getFirstFace()))
				{
					mesh3.add(edgeByKey.getFirstFace());
				}
				if (edgeByKey.getSecondFace() != null && !mesh3.contains(edgeByKey.getSecondFace()))
				{
					mesh3.add(edgeByKey.getSecondFace());
				}
				// A ratio of exactly 0 or 1 reuses an existing vertex; any other ratio splits the
				// edge and keeps the first vertex of the returned mesh as the cut point.
				if (num == 0.0)
				{
					if (!mesh3.contains(edgeByKey.getStartVertex()))
					{
						mesh3.add(edgeByKey.getStartVertex());
					}
				}
				else if (num == 1.0)
				{
					if (!mesh3.contains(edgeByKey.getEndVertex()))
					{
						mesh3.add(edgeByKey.getEndVertex());
					}
				}
				else
				{
					mesh3.add((Vertex)mesh.splitEdge(edgeByKey, num).vItr().next());
				}
			}
			// mesh3 now holds the cut vertices; for each face, the first two of its vertices found
			// in mesh3 mark the split.
			iterator = mesh3.fItr();
			while (iterator.hasNext())
			{
				Face face = (Face)iterator.next();
				list = face.getFaceVertices();
				int num2 = -1;
				int num3 = -1;
				int size = list.size();
				int num4 = 0;
				while (num4 < size)
				{
					Vertex value2 = (Vertex)list.get(num4);
					if (mesh3.contains(value2))
					{
						// After the first hit the index advances twice, skipping the next vertex,
						// so the second pick is at least two places later. In a four-vertex face
						// whose only cut vertices sit at positions 0 and 1, position 1 is skipped
						// and the face stays whole.
						if (num2 == -1)
						{
							num2 = num4;
							num4++;
						}
						else
						{
							num3 = num4;
							break;
						}
					}
					num4++;
				}
				if (num2 == -1 || num3 == -1)
				{
					continue;
				}
				cut.add(face);
				// The first face and first edge of the mesh returned by splitFace are taken as the
				// new half and the dividing edge.
				Mesh mesh4 = mesh.splitFace(face, (Vertex)list.get(num2), (Vertex)list.get(num3));
				Face face2 = (Face)mesh4.fItr().next();
				cut.add(face2);
				Edge value3 = (Edge)mesh4.eItr().next();
				newEdges.add(value3);
			}
			// The same mesh object that was passed in, now split.
			return mesh;
		}
	}
}
