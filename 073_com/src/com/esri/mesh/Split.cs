/*
 * Cuts a mesh with a plane and keeps only the part in front of it, or behind it when reverse is
 * set. apply runs PlaneSplit to split faces along the plane, then drops faces on the far side and
 * removes faces left with fewer than three vertices. It then rebuilds halfedge pairing, caps and
 * the center, and returns the dividing edges PlaneSplit made.
 */
using System;
using global::System;
using global::System.Collections.Generic;
using global::System.Runtime.CompilerServices;

namespace com.esri.mesh
{
	[global::IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 125, 108, 148, 101, 23, 131, 134, 61, 111,
		101
	})]
	internal sealed class Split : global::java.lang.Object
	{
		private Plane P;

		// When true, apply flips the plane's normal first, so the back side is the one kept.
		private bool reverse;

		private Mesh cut;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal Split()
		{
			reverse = false;
		}

		[global::IKVM.Attributes.LineNumberTable(70)]
		internal Split setPlane(Plane P)
		{
			this.P = P;
			return this;
		}

		[global::IKVM.Attributes.LineNumberTable(new byte[] { 161, 67, 104 })]
		internal Split setReverse(bool b)
		{
			reverse = b;
			return this;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Mesh apply(Mesh mesh)
		{
			cut = new Mesh(mesh);
			// These early exits return the input mesh itself rather than an edge set.
			if (P == null)
			{
				return mesh;
			}
			if (mesh.numberOfVertices() == 0)
			{
				return mesh;
			}
			Plane value = P.get();
			if (reverse)
			{
				value.flipNormal();
			}
			value.set(value.getNormal(), value.d());
			PlaneSplit planeSplit = new PlaneSplit().setPlane(value);
			planeSplit.apply(mesh);
			cut = planeSplit.cut;
			Mesh mesh2 = new Mesh(mesh);
			java.util.Iterator iterator = mesh.fItr();
			while (iterator.hasNext())
			{
				Face face = (Face)iterator.next();
				// Faces ON the plane are kept with the FRONT ones; any other face is dropped and
				// also taken out of cut.
				Utils.Relation relation = value.relation(face.toPolygon());
				if (relation == Utils.Relation.FRONT || relation == Utils.Relation.ON)
				{
					mesh2.add(face);
				}
				else if (cut.contains(face))
				{
					cut.remove(face);
				}
			}
			mesh.replaceFaces(mesh2.getFacesAsArray());
			cut.cleanSelection();
			mesh.cleanUnusedElementsByFace();
			java.util.ArrayList list = new java.util.ArrayList();
			iterator = mesh.fItr();
			while (iterator.hasNext())
			{
				Face face2 = (Face)iterator.next();
				// A face order below 3 cannot form a polygon, so such faces are removed and the
				// mesh cleaned again before halfedges are rebuilt.
				if (face2.getFaceOrder() < 3)
				{
					list.add(face2);
				}
			}
			mesh.removeFaces(list);
			mesh.cleanUnusedElementsByFace();
			mesh.pairHalfedges();
			mesh.capHalfedges();
			mesh.resetCenter();
			return planeSplit.newEdges;
		}
	}
}
