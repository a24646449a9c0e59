/*
 * Holds two helpers around generation results and the editor scene. getGeometry copies the mesh
 * wrapper of each result into a parallel array. findDerivablesInBoundingbox widens a bounding box
 * by a margin on every side. It then asks the editor's object set for objects that may intersect
 * the box and keeps only those that are IShape. The shapes go into an identity-based set, so
 * membership depends on the object reference.
 */
using System;
using System.Runtime.CompilerServices;
using java.util;
using com.esri.prt.clients.ce;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.lib3d2;
using IKVM.Attributes;

namespace com.procedural.cga
{
    [Modifiers(Modifiers.Super, true)]
    internal class CGAUtilities : global::java.lang.Object
    {
        [LineNumberTable(new byte[]
		{
			159,
			135,
			98,
			105,
			104,
			44,
			135
		})]
        public static MeshWrapper[] getGeometry(PRTResult[] prtResult)
        {
            // Output index i always holds the mesh of prtResult[i]; an empty input gives an empty
            // array and a null element throws.
            MeshWrapper[] array = new MeshWrapper[prtResult.Length];
            for (int i = 0; i < prtResult.Length; i++)
            {
                array[i] = prtResult[i].meshWrapper;
            }
            return array;
        }

        [LineNumberTable(new byte[]
		{
			159,
			138,
			66,
			135,
			127,
			6,
			159,
			6,
			127,
			8,
			105,
			110,
			99
		})]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(Lcom/esri/tool/internal/Editor3DState;Lorg/renleza/lib3d2/C3DBoundingBox;F)Ljava/util/Set<Lcom/procedural/cemodel/IShape;>;")]
        public static global::java.util.Set findDerivablesInBoundingbox(Editor3DState est, C3DBoundingBox bb, float distance)
        {
            // Identity-based, so a shape returned twice is stored once, while two distinct but
            // equal shapes are both kept.
            global::org.renleza.collections.IdentityHashSet identityHashSet = new global::org.renleza.collections.IdentityHashSet();
            // The caller's box is grown in place and stays enlarged after the call. Example: x
            // from 0 to 10 with distance 2 becomes x from -2 to 12. The max corner is read after
            // the first add, which only pushes the minimums outward.
            bb.add(bb.getMinX() - distance, bb.getMinY() - distance, bb.getMinZ() - distance);
            bb.add(bb.getMaxX() + distance, bb.getMaxY() + distance, bb.getMaxZ() + distance);
            // Candidates come straight from the object set's potential-intersection query and are
            // not tested against the box again here.
            global::java.util.Iterator iterator = est.getC3DObjectSet().getPotentialIntersection(bb).iterator();
            while (iterator.hasNext())
            {
                global::org.renleza.lib3d2.IC3DIntersectableObject ic3DIntersectableObject = (global::org.renleza.lib3d2.IC3DIntersectableObject)iterator.next();
                if (ic3DIntersectableObject is IShape)
                {
                    ((global::java.util.Set)identityHashSet).add(ic3DIntersectableObject as IShape);
                }
            }
            return identityHashSet;
        }

        [LineNumberTable(14)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CGAUtilities()
        {
        }
    }
}
