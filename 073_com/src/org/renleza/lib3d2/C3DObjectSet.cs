/*
 * Holds a collection of intersectable objects in an object octree and answers spatial queries
 * against it. Visibility and picking queries first ask the octree for the indices of nodes
 * touching a frustum, then walk each node's slot array, skip empty slots, apply the optional
 * filter and let each object test itself. Ray picks are then culled to the frustum and sorted;
 * getRayIntersectionMap also keys each hit by its distance along the ray. addAll extends the tree
 * to the union box of the new objects before inserting any of them, and the static frustum buffer
 * is shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.util;
using org.renleza.collections;
using org.renleza.math;
using org.renleza.util;

namespace org.renleza.lib3d2
{
	[Modifiers(Modifiers.Final | Modifiers.Super, true)]
	public sealed class C3DObjectSet : global::java.lang.Object
	{
		private C3DObjectOctree octree;
		/// <summary>
		/// Bounding box of the contents: addAll only extends it when it already exists, and every
		/// removal sets it to null.
		/// </summary>
		private C3DBoundingBox bb;
		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static float[] flatFrustum;
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static void ou()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 137, 162, 105, 114 })]
		public C3DObjectSet()
		{
			octree = new C3DObjectOctree(7, 4096f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(59)]
		public IC3DIntersectableObject[] getAll()
		{
			return octree.getAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
			{
				159, 111, 130, 103, 127, 2, 127, 22, 137, 99,
				110
			})]
		public static void checkAgainstFrustum(float[][] frustum, IC3DIntersectableObject.RayIntersectionResult result)
		{
			// Entries to drop are gathered first and removed afterwards, so result.data is not
			// changed while it is being iterated.
			ArrayList arrayList = new ArrayList();
			global::java.util.Iterator iterator = result.data.iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject.RayIntersectionResult.Entry entry = (IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
				// Treats each hit point as a sphere of radius 1e-5 and drops the entry when that
				// sphere does not overlap the frustum.
				if (!OverlapUtilities.sphereFrustum3D(entry.isect.c[0], entry.isect.c[1], entry.isect.c[2], 1E-05f, frustum))
				{
					((global::java.util.Collection)arrayList).add(entry);
				}
			}
			result.data.removeAll(arrayList);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(50)]
		public bool contains(IC3DIntersectableObject o)
		{
			return octree.contains(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Ljava/util/Collection<+Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)V")]
		[LineNumberTable(new byte[] { 159, 135, 66, 138, 103, 124, 111, 105, 141, 110, 125, 112 })]
		public void addAll(global::java.util.Collection objects)
		{
			// An empty collection returns early, so validateGrow is never called with a box that
			// has had nothing added to it.
			if (objects.isEmpty()) return;
			C3DBoundingBox c3DBoundingBox = new C3DBoundingBox();
			global::java.util.Iterator iterator = objects.iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject iC3DIntersectableObject = (IC3DIntersectableObject)iterator.next();
				c3DBoundingBox.add(iC3DIntersectableObject.getBoundingBox());
			}
			// The union box extends the stored box only while one exists; after a removal it stays
			// null here.
			if (bb != null)
			{
				bb.add(c3DBoundingBox);
			}
			// The tree is grown to the union box before any insert, so no single object has to
			// trigger growth on its own; the collection is iterated twice and must yield the same
			// objects both times.
			octree.validateGrow(c3DBoundingBox);
			iterator = objects.iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject iC3DIntersectableObject2 = (IC3DIntersectableObject)iterator.next();
				octree.add(iC3DIntersectableObject2);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Ljava/util/Collection<+Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)V")]
		[LineNumberTable(new byte[] { 159, 132, 130, 138, 104, 124, 112 })]
		public void removeAll(global::java.util.Collection objects)
		{
			if (objects.isEmpty()) return;
			// Removing objects can only shrink the true bounds, so the stored box is discarded
			// instead of being recomputed.
			bb = (C3DBoundingBox)null;
			global::java.util.Iterator iterator = objects.iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject iC3DIntersectableObject = (IC3DIntersectableObject)iterator.next();
				octree.remove(iC3DIntersectableObject);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/C3DBoundingBox;)Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;")]
		[LineNumberTable(new byte[]
			{
				159, 99, 66, 135, 142, 103, 112, 174, 105, 122,
				103, 106, 111, 234, 60, 233, 59, 240, 77
			})]
		public global::java.util.Collection getPotentialIntersection(C3DBoundingBox bb)
		{
			BitSet bitSet = new BitSet();
			octree.findIntersectingNodes(bb, bitSet);
			ArrayList arrayList = new ArrayList();
			// Walks the set bits in ascending node index order; no de-duplication happens across
			// nodes, so an object found in more than one node is listed once per node.
			for (int i = bitSet.nextSetBit(0); i >= 0; i = bitSet.nextSetBit(i + 1))
			{
				C3DObjectOctreeNode node = octree.getNode(i);
				IC3DIntersectableObject[] objects = node.getObjects();
			    if (objects != null)
			    {
                    foreach (IC3DIntersectableObject c3DIntersectableObject in objects)
                    {
                        if (c3DIntersectableObject == null)
                        {
                            continue;
                        }
                        C3DBoundingBox boundingBox = c3DIntersectableObject.getBoundingBox();
                        // An object without a bounding box cannot be excluded by the box test, so
                        // it is always reported as a possible hit.
                        if (boundingBox == null || bb.intersects(boundingBox))
                        {
                            ((global::java.util.List)arrayList).add(c3DIntersectableObject);
                        }
                    }
			    }

			}
			return arrayList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 127, 162, 103, 110 })]
		public BitSet getVisibleNodes(float[][] frustum)
		{
			BitSet bitSet = new BitSet();
			octree.findVisibleNodes(frustum, bitSet);
			return bitSet;
		}

		[LineNumberTable(new byte[]
			{
				159, 108, 66, 109, 109, 109, 109, 109, 109, 109,
				109, 109, 110, 110, 110, 110, 110, 110, 110, 110,
				110, 110, 110, 110, 110, 110, 110
			})]
		private static void setFrustum(float[][] frustum)
		{
			// frustum needs at least eight rows with at least three floats each; only the first
			// three components of each row are copied.
			C3DObjectSet.flatFrustum[0] = frustum[0][0];
			C3DObjectSet.flatFrustum[1] = frustum[0][1];
			C3DObjectSet.flatFrustum[2] = frustum[0][2];
			C3DObjectSet.flatFrustum[3] = frustum[1][0];
			C3DObjectSet.flatFrustum[4] = frustum[1][1];
			C3DObjectSet.flatFrustum[5] = frustum[1][2];
			C3DObjectSet.flatFrustum[6] = frustum[2][0];
			C3DObjectSet.flatFrustum[7] = frustum[2][1];
			C3DObjectSet.flatFrustum[8] = frustum[2][2];
			C3DObjectSet.flatFrustum[9] = frustum[3][0];
			C3DObjectSet.flatFrustum[10] = frustum[3][1];
			C3DObjectSet.flatFrustum[11] = frustum[3][2];
			C3DObjectSet.flatFrustum[12] = frustum[4][0];
			C3DObjectSet.flatFrustum[13] = frustum[4][1];
			C3DObjectSet.flatFrustum[14] = frustum[4][2];
			C3DObjectSet.flatFrustum[15] = frustum[5][0];
			C3DObjectSet.flatFrustum[16] = frustum[5][1];
			C3DObjectSet.flatFrustum[17] = frustum[5][2];
			C3DObjectSet.flatFrustum[18] = frustum[6][0];
			C3DObjectSet.flatFrustum[19] = frustum[6][1];
			C3DObjectSet.flatFrustum[20] = frustum[6][2];
			C3DObjectSet.flatFrustum[21] = frustum[7][0];
			C3DObjectSet.flatFrustum[22] = frustum[7][1];
			C3DObjectSet.flatFrustum[23] = frustum[7][2];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("([[F[FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionModeRay;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/Vector3Df;Lorg/renleza/lib3d2/IC3DIntersectionFilter;ZLjava/util/Set<Ljava/lang/Object;>;)Lorg/renleza/collections/SortedFloatMultiMap<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;")]
		[LineNumberTable(new byte[]
			{
				159, 119, 65, 68, 103, 116, 103, 127, 6, 113,
				127, 1, 99
			})]
		public SortedFloatMultiMap getRayIntersectionMap(float[][] frustum, float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectionFilter filter, bool forceComponentmodeIfSelected, Set currentlySelectedObjects)
		{
			// currentlySelectedObjects is only read when this flag is set, so it may be null when
			// the flag is false, as the shorter overload passes.
			int num = (forceComponentmodeIfSelected ? 1 : 0);
			SortedFloatMultiMap sortedFloatMultiMap = new SortedFloatMultiMap();
			IC3DIntersectableObject.RayIntersectionResult rayIntersection = this.getRayIntersection(frustum, matrix, mode, rayOrig, rayDir, filter, num != 0, currentlySelectedObjects);
			Vector3Df vector3Df = new Vector3Df();
			global::java.util.Iterator iterator = rayIntersection.data.iterator();
			while (iterator.hasNext())
			{
				IC3DIntersectableObject.RayIntersectionResult.Entry entry = (IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
				// Puts the vector from the ray origin to the hit point into vector3Df.
				entry.isect.sub(rayOrig, vector3Df);
				// The key is the hit's projection onto rayDir minus its preference. For example,
				// origin (0,0,0), direction (0,0,1), hit (1,2,5) and preference 0.5 give 5 − 0.5 =
				// 4.5. A larger preference lowers the key, and a direction that is not of unit
				// length scales the distance part.
				sortedFloatMultiMap.put((float)(rayDir.dot(vector3Df) - entry.preference), entry.@object);
			}
			return sortedFloatMultiMap;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("([[F[FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionModeRay;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/Vector3Df;Lorg/renleza/lib3d2/IC3DIntersectionFilter;ZLjava/util/Set<Ljava/lang/Object;>;)Lorg/renleza/lib3d2/IC3DIntersectableObject$RayIntersectionResult;")]
		[LineNumberTable(new byte[]
			{
				159, 117, 161, 68, 103, 105, 103, 112, 111, 106,
				104, 125, 116, 100, 111, 136, 241, 58, 236, 60,
				240, 78, 104, 108
			})]
		public IC3DIntersectableObject.RayIntersectionResult getRayIntersection(float[][] frustum, float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectionFilter filter, bool forceComponentmodeIfSelected, Set currentlySelectedObjects)
		{
			int num = (forceComponentmodeIfSelected ? 1 : 0);
			IC3DIntersectableObject.RayIntersectionResult rayIntersectionResult = new IC3DIntersectableObject.RayIntersectionResult();
			// Node indices come from the octree's frustum test; the frustum is also copied into
			// the static buffer before any object is tested.
			BitSet visibleNodes = this.getVisibleNodes(frustum);
			C3DObjectSet.setFrustum(frustum);
			for (int i = visibleNodes.nextSetBit(0); i >= 0; i = visibleNodes.nextSetBit(i + 1))
			{
				C3DObjectOctreeNode node = octree.getNode(i);
				IC3DIntersectableObject[] objects = node.getObjects();
				if (objects != null)
				{
					foreach (IC3DIntersectableObject c3DIntersectableObject in objects)
                    {
						if (c3DIntersectableObject == null)
						{
							continue;
						}
						if (filter == null || filter.include(c3DIntersectableObject))
						{
							IC3DIntersectableObject.IntersectionModeRay mode2 = mode;
							// Selected objects are tested with COMPONENTS mode in place of the
							// requested mode, but only when forcing is enabled.
							if (num != 0 && currentlySelectedObjects.contains(c3DIntersectableObject))
							{
								mode2 = IC3DIntersectableObject.IntersectionModeRay.COMPONENTS;
							}
							// Each object appends its own hits into the shared result.
							c3DIntersectableObject.getRayIntersection(matrix, mode2, rayOrig, rayDir, rayIntersectionResult);
						}
					}
				}
			}
			// Hits are culled to the frustum before sorting, so the sort never orders entries that
			// would be dropped.
			C3DObjectSet.checkAgainstFrustum(frustum, rayIntersectionResult);
			rayIntersectionResult.sortEntries(rayOrig, rayDir, true);
			return rayIntersectionResult;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 129, 130, 104, 109 })]
		public void removeAll()
		{
			bb = null;
			octree.removeAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("([[F[FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionMode;Lorg/renleza/lib3d2/IC3DIntersectionFilter;)Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;")]
		[LineNumberTable(new byte[]
			{
				159, 125, 162, 105, 103, 103, 112, 110, 105, 101,
				122, 116, 12, 233, 60, 240, 74
			})]
		public global::java.util.Collection getIntersection(float[][] frustum, float[] matrix, IC3DIntersectableObject.IntersectionMode mode, IC3DIntersectionFilter filter)
		{
			BitSet visibleNodes = this.getVisibleNodes(frustum);
			C3DObjectSet.setFrustum(frustum);
			// Results from all nodes go into one set that is shared by every object's
			// getIntersection call.
			IdentityHashSet identityHashSet = new IdentityHashSet();
			for (int i = visibleNodes.nextSetBit(0); i >= 0; i = visibleNodes.nextSetBit(i + 1))
			{
				C3DObjectOctreeNode node = octree.getNode(i);
				IC3DIntersectableObject[] objects = node.getObjects();
				if (objects != null)
				{
					foreach (IC3DIntersectableObject c3DIntersectableObject in objects)
                    {
						if (c3DIntersectableObject == null)
						{
							continue;
						}
						if (filter == null || filter.include(c3DIntersectableObject))
						{
							c3DIntersectableObject.getIntersection(matrix, mode, (Collection)identityHashSet);
						}
					}
				}
			}
			return identityHashSet;
		}

		[LineNumberTable(88)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("([[F[FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionModeRay;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/Vector3Df;Lorg/renleza/lib3d2/IC3DIntersectionFilter;)Lorg/renleza/collections/SortedFloatMultiMap<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;")]
		public SortedFloatMultiMap getRayIntersectionMap(float[][] frustum, float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectionFilter filter)
		{
			// Picks without forcing component mode, which is why no selection set is needed.
			return this.getRayIntersectionMap(frustum, matrix, mode, rayOrig, rayDir, filter, false, (Set)null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(195)]
		public override string toString()
		{
			IC3DIntersectableObject[] all = getAll();
			return TextUtilities.toString((object)all);
		}

		[LineNumberTable(68)]
		static C3DObjectSet()
		{
			// 24 floats, enough for eight rows of three components as written by setFrustum.
			C3DObjectSet.flatFrustum = new float[24];
		}
	}
}
