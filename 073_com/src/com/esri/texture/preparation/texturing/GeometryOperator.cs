/*
 * Answers geometric questions about the faces of a wrapped shape: the midpoint and direction of an
 * edge, and which edge of a face sits lowest by the y-coordinate of its midpoint.
 * getLowestEdgeDirVect chains the lowest-edge search with the direction helper.
 */
using System;

using com.procedural.cemodel;
using IKVM.Attributes;

using Console = System.Console;
namespace com.esri.texture.preparation.texturing{
    [IKVM.Attributes.ModifiersAttribute(IKVM.Attributes.Modifiers.Super, true)]
    internal class GeometryOperator : java.lang.Object
    {
        /// <summary>
        /// Shape read by every instance query; it is set once in the constructor.
        /// </summary>
        internal IShape ceGeom;

        /// <summary> Returns the center of a given edge
        /// 
        /// </summary>
        /// <param name="edge">instance of C3DBufferGeometry.Edge
        /// </param>
        /// <returns> center of edge
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 138, 98, 111, 111 })]
        public static org.renleza.math.Vector3Df getCenter(org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge)
        {
            org.renleza.math.Vector3Df v0 = edge.getVertex(0).getPosition(null);
            org.renleza.math.Vector3Df v1 = edge.getVertex(1).getPosition(null);
            // Average of the two endpoints: (0,0,0) and (2,4,0) give (1,2,0).
            return v0.add(v1).mul(0.5f);
        }

        /// <summary> Returns the edge of the given face with the lowest y-coordinate 
        /// 
        /// </summary>
        /// <param name="iFace">index of the face
        /// </param>
        /// <returns> edge
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 135, 98, 104, 110, 103, 99, 105, 108, 106, 
                109, 107, 228, 59, 233, 72 })]
        public virtual org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge getLowestEdge(int iFace)
        {
            IShape g = ceGeom;
            int numEdges = g.getFace(iFace).getEdgeCount();
            // Starting at the largest float means any finite midpoint height replaces it on the
            // first edge.
            float lowestValue = 3.40282347E+38f;
            int lowestEdgeIndex = 0;
            
            for (int i = 0; i < numEdges; i++)
            {
                org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = g.getEdge(iFace, i);
                org.renleza.math.Vector3Df edgeCenter = getCenter(edge);
                // Strict comparison keeps the earliest edge on ties; with midpoint heights 3, 1
                // and 1, the edge at index 1 wins.
                if (edgeCenter.c[1] < lowestValue)
                {
                    lowestValue = edgeCenter.c[1];
                    lowestEdgeIndex = i;
                }
            }
            // The edge is fetched again by its stored index rather than kept from the loop.
            return g.getEdge(iFace, lowestEdgeIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 137, 162, 111, 111 })]
        public static org.renleza.math.Vector3Df getDirVect(org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge)
        {
            org.renleza.math.Vector3Df v0 = edge.getVertex(0).getPosition(null);
            org.renleza.math.Vector3Df v1 = edge.getVertex(1).getPosition(null);
            // Runs from vertex 0 to vertex 1 and is not normalized, so its length equals the edge
            // length; swapping the vertex order flips it.
            return v1.sub(v0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 139, 66, 105, 104 })]
        public GeometryOperator(IShape ceGeom)
        {
            this.ceGeom = ceGeom;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(45)]
        public virtual org.renleza.math.Vector3Df getLowestEdgeDirVect(int iFace)
        {
            // Direction of the edge found by getLowestEdge, with its orientation following that
            // edge's vertex order.
            return getDirVect(getLowestEdge(iFace));
        }
    }
}
