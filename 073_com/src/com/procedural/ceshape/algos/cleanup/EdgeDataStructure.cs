/*
 * Builds edge adjacency for a polygon mesh from the container's first index array, its first
 * vertex attribute array (read as xyz triples) and its per-face index counts. The constructor
 * walks each face's consecutive index pairs, wrapping the last index back to the first, and merges
 * undirected duplicates through a hash map keyed by Edge. Edge ids are handed out in first-seen
 * order. Faces are recorded per edge and edges per vertex, and a final pass lays the edges out by
 * id. The accessors then answer lookups by id and return null or -1 for ids out of range.
 */
using System;

using org.renleza.lib3d2.buffers;
using org.renleza.collections;

namespace com.procedural.ceshape.algos.cleanup
{
    internal sealed class EdgeDataStructure : java.lang.Object
    {
        /// <summary>
        /// Indexed by edge id; each entry lists the faces that use that edge.
        /// </summary>
        private java.util.ArrayList edges2faces;
        /// <summary>
        /// Indexed by edge id; each entry is the Edge with its vertex pair in ascending order.
        /// </summary>
        private java.util.ArrayList edges;
        /// <summary>
        /// Indexed by vertex number, with one entry per xyz triple; each entry lists the edge ids
        /// that touch that vertex.
        /// </summary>
        private java.util.ArrayList vertices2edges;

        public EdgeDataStructure(IC3DGeometryContainer c)
        {
            int[] indices = c.getIndices()[0];
            float[] vertices = c.getVertexAttr()[0];
            int[] numIndicesPerFace = c.getFaces()[0];
            int idxOffset = 0;
            // Every vertex is assumed to take three floats, so the number of vertex slots in
            // vertices2edges is the attribute length divided by three.
            int numVertices = vertices.Length / 3;
            this.edges2faces = new java.util.ArrayList();
            this.vertices2edges = new java.util.ArrayList(numVertices);
            for (int z = 0; z < numVertices; z++)
            {
                this.vertices2edges.add(new com.esri.collections.IntList());
            }
            java.util.HashMap edgesToId = new java.util.HashMap();
            int numFaces = numIndicesPerFace.Length;
            for (int f = 0; f < numFaces; f++)
            {
                for (int i = 0; i < numIndicesPerFace[f]; i++)
                {
                    int va = indices[idxOffset + i];
                    // The modulo closes the loop. For a quad with indices 0,1,2,3, the last step
                    // pairs 3 with 0, and Edge stores that pair as (0,3).
                    int vb = indices[idxOffset + ((i + 1) % numIndicesPerFace[f])];
                    EdgeDataStructure.Edge e = new EdgeDataStructure.Edge(this, va, vb);
                    // A new edge's id is the map size before insertion. With four edges already
                    // known, the next new edge gets id 4, which keeps ids dense and matching
                    // edges2faces positions.
                    int edgeId = edgesToId.size();
                    if (edgesToId.containsKey(e))
                    {
                        edgeId = ((java.lang.Integer)edgesToId.get(e)).intValue();
                    }
                    else
                    {
                        edgesToId.put((java.lang.Object)e, (java.lang.Object)java.lang.Integer.valueOf(edgeId));
                        edges2faces.add(new com.esri.collections.IntList());
                    }
                    ((com.esri.collections.IntList)edges2faces.get(edgeId)).addIfUnique(f);
                    ((com.esri.collections.IntList)vertices2edges.get(va)).addIfUnique(edgeId);
                    ((com.esri.collections.IntList)vertices2edges.get(vb)).addIfUnique(edgeId);
                }
                idxOffset += numIndicesPerFace[f];
            }
            edges = new java.util.ArrayList(edgesToId.size());
            for (int i = 0; i < edgesToId.size(); i++)
            {
                // The list is filled with one entry per id so that set can place each map key at
                // its id below; every entry is then overwritten, because the ids run from 0 to
                // size minus 1.
                edges.add((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)new EdgeDataStructure.Edge(this, -1, 1));
            }
            // HashMap iteration order is arbitrary, so position comes from the stored id, not from
            // the order of traversal.
            java.util.Iterator itr = edgesToId.entrySet().iterator();
            while (itr.hasNext())
            {
                java.util.Map.Entry en = (java.util.Map.Entry)itr.next();
                edges.set(((java.lang.Integer)en.getValue()).intValue(), (com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)en.getKey());
            }
        }
        public IntList getFacesAdjacentToEdge(int edgeId)
        {
            if (edgeId < 0 || edgeId >= edges2faces.size())
            {
                return null;
            }
            return (com.esri.collections.IntList)edges2faces.get(edgeId);
        }
        public IntList getEdgesAdjacentToVertex(int vertId)
        {
            if (vertId < 0 || vertId >= vertices2edges.size())
            {
                return null;
            }
            return (com.esri.collections.IntList)vertices2edges.get(vertId);
        }
        public int getNumEdges()
        {
            return edges.size();
        }
        public int getNumVerts()
        {
            return vertices2edges.size();
        }
        /// <summary>
        /// This returns the internal list itself, so any change to it also changes what getEdge and
        /// getEdgeVerts report.
        /// </summary>
        public java.util.ArrayList getEdges()
        {
            return edges;
        }
        public int[] getEdgeVerts(int edgeId)
        {
            if (edgeId < 0 || edgeId >= edges.size())
            {
                return null;
            }
            return new int[] { ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId)).getV0(), ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId)).getV1() };
        }
        public int getOtherEndOfEdge(int edgeId, int vertId)
        {
            if (edgeId < 0 || edgeId >= edges.size())
            {
                return -1;
            }
            // The result is v0 whenever vertId differs from v0, and v1 when vertId equals v0. For
            // edge (2,5), vertex 5 gives 2 and vertex 2 gives 5.
            return (vertId != ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId)).getV0()) ? ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId)).getV0() : ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId)).getV1();
        }
        public EdgeDataStructure.Edge getEdge(int edgeId)
        {
            if (edgeId < 0 || edgeId >= edges.size())
            {
                return null;
            }
            return (com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)edges.get(edgeId);
        }

        /// <summary>
        /// An undirected edge: the constructor sorts the two vertices, so (5,2) and (2,5) become
        /// equal map keys.
        /// </summary>
        internal sealed class Edge : java.lang.Object
        {
            internal EdgeDataStructure owner;
            private int v0;
            private int v1;

            internal Edge(EdgeDataStructure owner, int v0, int v1)
            {
                this.owner = owner;
                if (v0 < v1)
                {
                    this.v0 = v0;
                    this.v1 = v1;
                }
                else
                {
                    this.v0 = v1;
                    this.v1 = v0;
                }
            }
            /// <summary>
            /// The hash uses the sorted pair, which is consistent with equals and lets edges
            /// gathered from both windings of a shared side land on the same map entry.
            /// </summary>
            public override int hashCode()
            {
                return java.util.Objects.hash(new object[] { java.lang.Integer.valueOf(v0), java.lang.Integer.valueOf(v1) });
            }
            public override bool equals(object otherEdge)
            {
                if (!(otherEdge is com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge))
                {
                    return false;
                }
                if ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)otherEdge == this)
                {
                    return true;
                }
                // Two edges are equal only when both of their sorted endpoints match; the owner is
                // not compared.
                return (!(v0 == ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)otherEdge).v0 && v1 == ((com.procedural.ceshape.algos.cleanup.EdgeDataStructure.Edge)otherEdge).v1)) ? false : true;
            }
            public int getV0()
            {
                return v0;
            }
            public int getV1()
            {
                return v1;
            }
        }
    }
}
