/*
 * Gives per-edge and per-face views over the flat buffers of a buffer geometry, so that tools can
 * read, move, hit-test and texture single components. Neither view copies data: each Edge and Face
 * keeps only its owner and a few integer indices, and reads the container's arrays on demand.
 * Vertex attribute 0 holds xyz triplets and attribute 1 holds uv pairs; index list 0 maps face
 * corners to positions and index list 1 maps them to texture coordinates; faces[0] holds each
 * face's corner count. Queries flow downward: a face asks its edges and an edge asks its two
 * vertices. Writes through updateVertices clear the owner's cached bounding box and then call
 * container.update(). Several methods write into shared scratch vectors, so their results are
 * overwritten by the next call.
 */
using System;
using System.Runtime.CompilerServices;

using org.renleza.math;
using org.renleza.lib3d2.tesselator;

namespace org
{
namespace renleza
{
namespace lib3d2
{
namespace buffers
{
    /// Simple buffer geometry implementation which uses exisiting buffers as vertex, uv and index data.
    sealed public partial class C3DBufferGeometry : java.lang.Object
    {
        /// <summary>
        /// One edge of a face. It runs from the face's corner at relativePositionInFace to the
        /// corner after it. It holds only vertex indices and reaches positions, texture coordinates
        /// and sibling components through its owner.
        /// </summary>
        sealed public class Edge
            : org.renleza.lib3d2.buffers.C3DBufferGeometry.Component
            , org.renleza.lib3d2.IC3DCompositeObject
            , com.esri.tool.IEdge
        {
            /// <summary>
            /// Owning geometry; every lookup of vertices, faces, edges, buffers and the shared
            /// bounding-box cache goes through it.
            /// </summary>
            private C3DBufferGeometry owner;
            /// <summary>
            /// Any i other than 0 selects the second endpoint, so getVertex(1), getVertex(5) and
            /// getVertex(-1) all return the same vertex.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex getVertex(int i)
            {
                return owner.getComponents().vertices[((i == 0) ? vertex0Index : vertex1Index)];
            }
            /// <summary>
            /// Indices into the owner's vertex component list. They also index position buffer
            /// attribute 0, where vertex k starts at float 3*k.
            /// </summary>
            public int vertex0Index;
            public int vertex1Index;
            /// <summary>
            /// Position of this edge within its face, counted from the face's first edge. Edge r
            /// starts at corner r and ends at corner r+1 of that face.
            /// </summary>
            public int relativePositionInFace;
            /// <summary>
            /// Index of the face that produced this edge, used to reach it through
            /// owner.getComponents().faces.
            /// </summary>
            public int faceIndex;
            public int getVertexIndex(int i) => ((i == 0) ? vertex0Index : vertex1Index);
            /// <summary>
            /// Computes the vector from the first endpoint to the second, written into r, or into a
            /// new vector when r is null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getDirection(org.renleza.math.Vector3Df r)
            {
                if (r == null)
                {
                    r = new org.renleza.math.Vector3Df();
                }
                // The second endpoint is read into r first, and the first endpoint is then
                // subtracted into r. The first endpoint goes into a new vector so that it does not
                // overwrite r before the subtraction.
                return (getVertex(1).getPosition(r)).sub(getVertex(0).getPosition(null), r);
            }
            /// <summary>
            /// Returns the position inside the face, not an index into the owner's edge list;
            /// getAbsoluteIndex gives that.
            /// </summary>
            public override int getIndex() => relativePositionInFace;
            /// <summary>
            /// Adds the face's first edge index to the relative position. Example: a face whose
            /// edges start at 8, with relativePositionInFace 2, gives absolute index 10.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int getAbsoluteIndex() => owner.getComponents().faces[faceIndex].getFirstEdgeIndex() + relativePositionInFace;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.lib3d2.buffers.C3DBufferGeometry.Face getFace()
            {
                return owner.getComponents().faces[faceIndex];
            }
            public int getFaceIndex() => faceIndex;
            public int getRelativePositionInFace() => relativePositionInFace;
            /// <summary>
            /// Finds the texture-coordinate index for one endpoint by reading index list 1 at the
            /// corner that endpoint occupies. The end corner wraps around the face, because the
            /// last edge closes back onto corner 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int getTexcoordIndex(int i)
            {
                int[] texIndices = getContainer().getIndices()[1];
                int faceStart = getFace().getFirstEdgeIndex();
                int edgeRelPosition = getRelativePositionInFace();
                int edgeRelOfs = (i == 0 ? 0 : 1);
                // Example: faceStart 8, edge count 4, relative position 3 and i=1 give 3+1=4,
                // which wraps to 4%4=0, so texIndices[8] is read. With i=0 the result is 3, so
                // texIndices[11] is read.
                int edgeAbsVIndex = edgeRelPosition + edgeRelOfs;
                int faceEdgeCount = getFace().getEdgeCount();
                // An edge count of -1 maps to corner offset 0 rather than being used as a modulus.
                int edgeFaceRelIndex = (faceEdgeCount == -1 ? 0 : edgeAbsVIndex % faceEdgeCount);
                return texIndices[faceStart + edgeFaceRelIndex];
            }
            /// <summary>
            /// Linearly blends the two endpoint texture coordinates by how far p lies along the
            /// edge. The result goes into interpolated, or into a new vector when that is null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df interpolateTexcoords(org.renleza.math.Vector3Df p, org.renleza.math.Vector3Df interpolated)
            {
                org.renleza.math.Vector3Df v0 = getVertex(0).getPosition(tmp1);
                org.renleza.math.Vector3Df v1 = getVertex(1).getPosition(tmp2);
                float edgelen = v0.distance(v1);
                org.renleza.math.Vector3Df e = (v1.sub(v0, tmp3)).normalize();
                // Dividing by the edge length turns the offset from v0 into a fraction of the
                // edge. Example: v0=(0,0,0), v1=(4,0,0), p=(1,0,0) give x=(0.25,0,0) and xe=0.25,
                // so the result is 0.75*tc0 + 0.25*tc1.
                org.renleza.math.Vector3Df x = (p.sub(v0, tmp4)).mul(1 / edgelen);
                float xe = e.dot(x);
                // tmp1 and tmp2 held the positions but are reused for texture coordinates. This
                // order is only valid because v0, v1 and edgelen are no longer needed after xe is
                // computed.
                org.renleza.math.Vector3Df texCoord0 = getTexcoord(0, tmp1);
                org.renleza.math.Vector3Df texCoord1 = getTexcoord(1, tmp2);
                if (interpolated == null)
                {
                    interpolated = new org.renleza.math.Vector3Df();
                }
                // Both scaled texture coordinates are written back into their own scratch vectors
                // before being summed into interpolated.
                interpolated = (texCoord1.mul(xe, texCoord1)).add((texCoord0.mul(1.0f - xe, texCoord0)), interpolated);
                return interpolated;
            }
            /** check the indices only, no vertices involved in here. **/
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool compareIndices(org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge e2)
            {
                // Two edges match when they come from the same container and have the same vertex
                // index pair in either order. Example: (3,7) matches both (3,7) and (7,3).
                return this.getContainer() == e2.getContainer() && ((e2.getVertexIndex(0) == getVertexIndex(0) && e2.getVertexIndex(1) == getVertexIndex(1)) || (e2.getVertexIndex(1) == getVertexIndex(0) && e2.getVertexIndex(0) == getVertexIndex(1)));
            }
            /// <summary>
            /// Returns a fresh position vector for the endpoint that is not idx. Any idx that
            /// differs from vertex0Index, including one matching neither end, yields vertex 0's
            /// position.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getOtherVertexPosition(int idx)
            {
                return owner.getComponents().vertices[(idx == vertex0Index) ? vertex1Index : vertex0Index].getPosition(null);
            }
            /// <summary>
            /// Same choice as getOtherVertexPosition, but returns the vertex component: idx equal
            /// to vertex0Index gives vertex 1, and any other idx gives vertex 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex getOtherVertex(int idx)
            {
                return owner.getComponents().vertices[(idx == vertex0Index) ? vertex1Index : vertex0Index];
            }
            /// <summary>
            /// Reports true when another edge of the same face has the same endpoint positions,
            /// within comparePositions' tolerance, in either direction. The loop runs over the
            /// face's corner count, which equals its edge count.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool isDegenerate()
            {
                for (int i = 0; i < getContainer().getFaces()[0][faceIndex]; i++)
                {
                    org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge other = owner.getEdge(faceIndex, i);
                    if (other != this && other.comparePositions(this))
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// In OBJECT mode, builds a basis from the normalized edge direction, with the sign
            /// fixed for shared edges as noted below. Every other mode returns the plain Cartesian
            /// basis.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override org.renleza.math.Matrix4x4f getBasisTransformation(org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode mode)
            {
                if (mode == org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.OBJECT)
                {
                    // Endpoint coordinates are read straight from the xyz triplets in attribute 0,
                    // at offset 3*index.
                    float[] vAttr0 = owner.container.getVertexAttr()[0];
                    org.renleza.math.Vector3Df dir = new org.renleza.math.Vector3Df(
                        vAttr0[3 * vertex1Index] - vAttr0[3 * vertex0Index],
                        vAttr0[3 * vertex1Index + 1] - vAttr0[3 * vertex0Index + 1],
                        vAttr0[3 * vertex1Index + 2] - vAttr0[3 * vertex0Index + 2]);
                    dir.normalize();
                    // For an edge shared by more than one face, the direction is flipped whenever
                    // its first non-zero component is negative. This makes the basis the same no
                    // matter which face's winding produced the edge.
                    if (C3DBufferGeometry.findFacesFromEdge(owner, this).size() > 1 && (dir.x() < 0f || (dir.x() == 0f && (dir.y() < 0f || (dir.y() == 0f && dir.z() < 0f)))))
                    {
                        dir.scale(-1f);
                    }
                    return org.renleza.math.BasisUtilities.createBasis(dir);
                }
                return org.renleza.math.BasisUtilities.CARTESIAN_BASIS;
            }
            /// <summary>
            /// Stores only indices, so an edge stays valid as long as the owner's buffers keep the
            /// same layout. The bufferIndex argument is not stored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Edge(C3DBufferGeometry geometry, int faceIndex, int vertex0, int vertex1, int bufferIndex, int relativePositionInFace) : base(geometry)
            {
                owner = geometry;
                this.faceIndex = faceIndex;
                vertex0Index = vertex0;
                vertex1Index = vertex1;
                this.relativePositionInFace = relativePositionInFace;
            }
            /** check the positions of the vertices of both edges. **/
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool comparePositions(org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge e2)
            {
                // Edges from different containers never match. Within a container, the edges match
                // when both endpoints coincide in the same order or swapped, each pair closer than
                // 0.00001. The positions go into the owner's four scratch vectors.
                if (this.getContainer() == e2.getContainer())
                {
                    org.renleza.math.Vector3Df p00 = getVertex(0).getPosition(owner.tmpVec_comparePositions[0]);
                    org.renleza.math.Vector3Df p01 = getVertex(1).getPosition(owner.tmpVec_comparePositions[1]);
                    org.renleza.math.Vector3Df p10 = e2.getVertex(0).getPosition(owner.tmpVec_comparePositions[2]);
                    org.renleza.math.Vector3Df p11 = e2.getVertex(1).getPosition(owner.tmpVec_comparePositions[3]);

                    // x00/x01 test the same orientation (p00≈p10 and p01≈p11). yx00/yx01 test the
                    // reversed one (p01≈p10 and p00≈p11).
                    int x00 = p00.distance(p10) < 0.00001f ? 1 : 0;
                    int x01 = p01.distance(p11) < 0.00001f ? 1 : 0;

                    int yx00 = p01.distance(p10) < 0.00001f ? 1 : 0;
                    int yx01 = p00.distance(p11) < 0.00001f ? 1 : 0;
                    if ((x00 != 0 && x01 != 0) || (yx00 != 0 && yx01 != 0))
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Transforms the endpoints by matrix and tests them against the box in boxcenter and
            /// halfsizes. INTERSECTS_OBJECT checks the segment against the box; CONTAINS_COMPONENTS
            /// needs both endpoints inside, or otherwise reports whichever vertices are inside.
            /// Other modes return false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool getIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode mode, java.util.Collection result)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                float[][] triv = trivertices;
                if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT)
                {
                    // Each endpoint is transformed from attribute 0 at offset 3*index into its own
                    // row of trivertices before the segment–box test.
                    org.renleza.math.Utilities3D.applyMatrix(matrix, vAttr0, 3 * vertex0Index, triv[0]);
                    org.renleza.math.Utilities3D.applyMatrix(matrix, vAttr0, 3 * vertex1Index, triv[1]);
                    if (OverlapUtilities.lineBox3D(boxcenter, halfsizes, triv[0], triv[1]))
                    {
                        if (result != null)
                        {
                            result.add(this);
                        }
                        return true;
                    }
                }
                else if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS)
                {
                    // Only triv[0] is used here: the first endpoint is tested, then overwritten
                    // with the second, because each check needs only one point at a time.
                    org.renleza.math.Utilities3D.applyMatrix(matrix, vAttr0, 3 * vertex0Index, triv[0]);
                    if (OverlapUtilities.pointBox3D(boxcenter, halfsizes, triv[0]))
                    {
                        org.renleza.math.Utilities3D.applyMatrix(matrix, vAttr0, 3 * vertex1Index, triv[0]);
                        if (OverlapUtilities.pointBox3D(boxcenter, halfsizes, triv[0]))
                        {
                            if (result != null)
                            {
                                result.add(this);
                            }
                            return true;
                        }
                    }
                    {
                        // This is reached when either endpoint is outside the box.
                        // Non-short-circuit | makes both vertex tests run, so each vertex inside
                        // the box can add itself to result.
                        int r = 0;
                        r = ((owner.getComponents().vertices[vertex0Index].getIntersection(matrix, mode, result)) ? 1 : (0))
                            | ((owner.getComponents().vertices[vertex1Index].getIntersection(matrix, mode, result)) ? 1 : (0));
                        return (0 != r) ? true : false;
                    }
                }
                return false;
            }
            /// <summary>
            /// Reads the uv pair for endpoint i from attribute 1 into t, or into a new vector when
            /// t is null. When the index is -1 or attribute 1 is absent, t is returned unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getTexcoord(int i, org.renleza.math.Vector3Df t)
            {
                if (t == null)
                {
                    t = new org.renleza.math.Vector3Df();
                }
                int tCIdx = getTexcoordIndex(i);
                // The uv for texture index k sits at floats 2*k and 2*k+1; the third component is
                // set to 0.
                if (tCIdx != -1 && getContainer().getVertexAttr().Length > 1)
                {
                    float[] texCoords = getContainer().getVertexAttr()[1];
                    t.set(texCoords[(tCIdx * 2) + 0], texCoords[(tCIdx * 2) + 1], 0.0f);
                }
                return t;
            }
            /// <summary>
            /// Like compareIndices, but the direction must match: (3,7) matches (3,7) and not
            /// (7,3).
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool compareIndicesOrdered(org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge e2)
            {
                return this.getContainer() == e2.getContainer() && (e2.getVertexIndex(0) == getVertexIndex(0) && e2.getVertexIndex(1) == getVertexIndex(1));
            }
            /// <summary>
            /// Writes the uv of endpoint 0 to result[offset..offset+1] and of endpoint 1 to
            /// result[offset+2..offset+3]. A slot whose texture index is -1 is left as the caller
            /// filled it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public void copyTexcoords(float[] result, int offset)
            {
                if (getContainer().getVertexAttr().Length > 1)
                {
                    int local;
                    local = getTexcoordIndex(0);
                    if (local != -1)
                    {
                        float[] texCoords = getContainer().getVertexAttr()[1];
                        result[offset + 0] = texCoords[(local * 2) + 0];
                        result[offset + 1] = texCoords[(local * 2) + 1];
                    }
                    local = getTexcoordIndex(1);
                    if (local != -1)
                    {
                        float[] texCoords = getContainer().getVertexAttr()[1];
                        result[offset + 2] = texCoords[(local * 2) + 0];
                        result[offset + 3] = texCoords[(local * 2) + 1];
                    }
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public C3DBoundingBox getBoundingBox()
            {
                // The bounding box cache belongs to the owning geometry, not to this edge. When it
                // is null, a new box holding only this edge's points is returned without storing
                // it in the owner.
                if (owner.bb == null)
                {
                    float[] vAttr0 = owner.container.getVertexAttr()[0];
                    C3DBoundingBox edgeBox = new C3DBoundingBox();
                    edgeBox.add(vAttr0[(3 * vertex0Index)], vAttr0[(3 * vertex0Index) + 1], vAttr0[(3 * vertex0Index) + 2]);
                    edgeBox.add(vAttr0[(3 * vertex1Index)], vAttr0[(3 * vertex1Index) + 1], vAttr0[(3 * vertex1Index) + 2]);
                    return edgeBox;
                }
                return owner.bb;
            }
            /// <summary>
            /// An edge reports no faces. It has two vertices (getVertexCount) and two sub-objects,
            /// which are its endpoint vertices.
            /// </summary>
            override public int getFaceCount() => 0;

            /// <summary>
            /// Only COMPONENTS mode can hit. The endpoint vertices are tried first, and both are
            /// always tried. If neither hits but the edge overlaps the box, the edge itself is
            /// reported at the point lineLine3D computes between the ray and the edge line.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool getRayIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay mode, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult result)
            {
                if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS)
                {
                    int r = 0;
                    r |= owner.getComponents().vertices[vertex0Index].getRayIntersection(matrix, mode, rayOrig, rayDir, result) ? 1 : 0;
                    r |= owner.getComponents().vertices[vertex1Index].getRayIntersection(matrix, mode, rayOrig, rayDir, result) ? 1 : 0;
                    if (r != 0)
                    {
                        return true;
                    }
                    else if (getIntersection(matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT, null))
                    {
                        // The box test above is called with a null result, so it only decides
                        // whether the edge counts and adds nothing itself.
                        float[] vAttr0 = owner.container.getVertexAttr()[0];
                        trivectors[0].set(vAttr0, 3 * vertex0Index);
                        trivectors[1].set(vAttr0, 3 * vertex1Index);
                        // trivectors[2] becomes the edge direction v1 - v0, which lineLine3D takes
                        // along with the start point trivectors[0].
                        trivectors[1].sub(trivectors[0], trivectors[2]);
                        IntersectionUtilities.lineLine3D(rayOrig, rayDir, trivectors[0], trivectors[2], tmpResult);
                        // The hit is stored as a new copy of tmpResult.p1, so later calls that
                        // reuse tmpResult do not change it.
                        result.add(this, new Vector3Df(tmpResult.p1), 0.1f);
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Sub-object 0 is the first endpoint vertex; any other index returns the second.
            /// </summary>
            public int getSubObjectCount() => 2;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.lib3d2.IC3DMutableObject getSubObject(int index)
            {
                return owner.getComponents().vertices[(index == 0) ? vertex0Index : vertex1Index];
            }
            override public int getVertexCount() => 2;
            /// <summary>
            /// Writes six floats: the first endpoint's xyz at offset and the second's at offset+3,
            /// each via the vertex component.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public void copyVertices(float[] vertices, int offset)
            {
                owner.getComponents().vertices[vertex0Index].copyVertices(vertices, offset);
                owner.getComponents().vertices[vertex1Index].copyVertices(vertices, offset + 3);
            }
            /// <summary>
            /// Takes six floats, in the same layout copyVertices writes, and applies them to both
            /// endpoint vertices.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void updateVertices(float[] vertices, int offset)
            {
                // Clearing the shared box first means later getBoundingBox calls on any component
                // do not return bounds from before the move.
                owner.bb = null;
                owner.getComponents().vertices[vertex0Index].updateVertices(vertices, offset);
                owner.getComponents().vertices[vertex1Index].updateVertices(vertices, offset + 3);
                // The container is told about the change only after both endpoints are written.
                owner.container.update();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public string toString()
            {
                return String.Concat("Edge:", (relativePositionInFace), ": Face:", (faceIndex), " (", (getContainer()), ")");
            }
            /// <summary>
            /// Interface bridge that returns the same vertex as the typed getVertex.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            com.esri.tool.IVertex com.esri.tool.IComponent.getVertex(int i)
            {
                return getVertex(i);
            }
        }

        /// <summary>
        /// One polygon of the geometry. Its corners occupy a contiguous run of the index lists,
        /// starting at edgeIndex, with length faces[0][faceIndex]. Edge i of the face starts at
        /// corner i.
        /// </summary>
        sealed public class Face
            : org.renleza.lib3d2.buffers.C3DBufferGeometry.Component
            , org.renleza.lib3d2.IC3DCompositeObject
            , com.esri.tool.IFace
        {
            /// <summary>
            /// Owning geometry, used for buffers, the component lists, normals, tessellation data
            /// and the shared bounding box.
            /// </summary>
            private C3DBufferGeometry owner;
            /// <summary>
            /// Position of this face in faces[0] and in the owner's per-face normal and
            /// tessellation arrays.
            /// </summary>
            public int faceIndex;
            /// <summary>
            /// Offset of the first corner in index lists 0 and 1. It is also the absolute index of
            /// the face's first edge, so corner i and edge edgeIndex+i line up.
            /// </summary>
            public int edgeIndex;

            /// <summary>
            /// Converts the hole face indices from the owner's hole helper into Face components.
            /// The result is an empty set when the helper returns null for this face.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public java.util.Set getHoles()
            {
                com.esri.collections.IntList l = owner.getHoleHelper().getHoles(faceIndex);
                java.util.HashSet result = new java.util.HashSet();
                if (l != null)
                {
                    for (int i = 0; i < l.size(); i++)
                    {
                        result.add(owner.getComponents().getFaces()[l.get(i)]);
                    }
                }
                return result;
            }
            public override int getAbsoluteIndex() => faceIndex;
            /// <summary>
            /// The corner count comes straight from faces[0]; unlike getEdgeCount, an out-of-range
            /// faceIndex is not guarded here.
            /// </summary>
            override public int getVertexCount() => owner.container.getFaces()[0][faceIndex];

            /// <summary>
            /// Writes 3 floats per corner in corner order. A quad fills 12 floats starting at
            /// offset.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public void copyVertices(float[] vertices, int offset)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                int[] indices = owner.container.getIndices()[0];
                int[] faces = owner.container.getFaces()[0];
                for (int i = 0; i < faces[faceIndex]; i++)
                {
                    int idx = 3 * indices[edgeIndex + i];
                    vertices[offset++] = vAttr0[idx];
                    vertices[offset++] = vAttr0[idx + 1];
                    vertices[offset++] = vAttr0[idx + 2];
                }
            }
            /// <summary>
            /// Writes 2 floats per corner, but only when both attribute 1 and index list 1 exist;
            /// otherwise the array is left untouched.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public void copyTexcoords(float[] texCoords, int offset)
            {
                if (owner.container.getVertexAttr().Length > 1 && owner.container.getIndices().Length > 1)
                {
                    float[] vAttr1 = owner.container.getVertexAttr()[1];
                    int[] indices = owner.container.getIndices()[1];
                    int[] faces = owner.container.getFaces()[0];
                    for (int i = 0; i < faces[faceIndex]; i++)
                    {
                        int idx = 2 * indices[edgeIndex + i];
                        texCoords[offset++] = vAttr1[idx];
                        texCoords[offset++] = vAttr1[idx + 1];
                    }
                }
            }
            //
            //    the relIndex represents the relative index of the edge.
            //    So for a 4 edge square face the edge with the relative
            //    index 0 is top left, then in clockwise rotation the
            //    edge with relIndex 1 is the top right edge, 2 is the
            //    one on the bottom right and 3 is the bottom left.
            //    these index are one left relIndex = (relIndex-1)%4
            //    and right relIndex = (relIndex+1)%4.
            //
            [MethodImpl(MethodImplOptions.NoInlining)]
            public C3DBufferGeometry.Edge getEdge(int relIndex)
            {
                // The relative index is added directly, with no wrap, so the caller must keep it
                // in the range 0 to edge count − 1.
                return owner.getComponents().getEdges()[edgeIndex + relIndex];
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override org.renleza.math.Matrix4x4f getBasisTransformation(org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode mode)
            {
                if (mode == org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.OBJECT)
                {
                    // In OBJECT mode, the basis comes from the owner for this face and its first
                    // edge; other modes get the Cartesian basis.
                    return owner.getBasis(faceIndex, edgeIndex, edgeIndex);
                }
                return org.renleza.math.BasisUtilities.CARTESIAN_BASIS;
            }

            /// Calc Center of Triangle

            //https://de.wikipedia.org/wiki/Schwerpunkt#Schwerpunkt_eines_Dreiecks
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getCenterPosition()
            {
                // Averages all corner positions, not only three, so a quad's result is the mean of
                // four corners. Example: (0,0,0), (2,0,0), (2,2,0) and (0,2,0) give (1,1,0). With
                // no corners the result stays (0,0,0).
                java.util.ArrayList vertList = getVerticesList();
                org.renleza.math.Vector3Df centerpos = new org.renleza.math.Vector3Df(0, 0, 0);
                if (vertList.size() > 0)
                {
                    java.util.Iterator it = vertList.iterator();
                    while (it.hasNext())
                    {
                        org.renleza.math.Vector3Df v = (org.renleza.math.Vector3Df)(it.next());
                        centerpos.add(v, centerpos);
                    }
                    // The sum is scaled in place by 1/count.
                    centerpos.mul(1f / vertList.size(), centerpos);
                }
                return centerpos;
            }
            /**
             * Every edge has always one vertex (the second vertex belongs to the
             * next edge) so the edge count is the vertex count of a face.
             * @return the edge/vertex count of the face.
             */
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int getEdgeCount()
            {
                int[] faces;
                faces = owner.container.getFaces()[0];
                // A faceIndex past the end of faces[0] yields 0 edges, so loops driven by
                // getEdgeCount run no times.
                return (faceIndex >= faces.Length) ? 0 : faces[faceIndex];
            }
            /// <summary>
            /// Here the face's index and absolute index are the same value, faceIndex.
            /// </summary>
            public override int getIndex() => faceIndex;

            /**
             * Make sure that abs(relIndex) is really smaller
             * equal getEdgeCount()-1.
             */
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override C3DBufferGeometry.Vertex getVertex(int relIndex)
            {
                // Corner relIndex is mapped through index list 0 to the vertex component. As in
                // getEdge, no wrapping is applied.
                return owner.getComponents().getVertices()[owner.container.getIndices()[0][edgeIndex + relIndex]];
            }

            /// <summary>
            /// Finds the texture coordinate for pos on this face. When pos lies along one of the
            /// two edges at startVertex, that edge interpolates it. Otherwise a ray is cast along
            /// the negated face normal to pick a triangle of the face, and pos's barycentric
            /// weights blend that triangle's uvs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df extrapolateTexcoord(org.renleza.math.Vector3Df pos, org.renleza.math.Vector3Df startPos, int startVertex)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                float[] vAttr1 = owner.container.getVertexAttr()[1];
                int[] indices0 = owner.container.getIndices()[0];
                int[] indices1 = owner.container.getIndices()[1];
                int[] faces = owner.container.getFaces()[0];
                int[][] tessIndices = owner.getTessIndices();
                int[][] tessTexCoordIndices = owner.getTessTexCoordIndices();
                float[][] addVertices = owner.getAddVertices();
                float[][] addTexCoords = owner.getAddTexCoords();

                // The edge shortcut is used only when both a start position and a start corner are
                // given; interpolateTexcoord passes neither.
                if (startPos != null && startVertex != -1)
                {
                    // v is the unit direction from corner startVertex to pos.
                    org.renleza.math.Vector3Df v = (pos.sub(getVertex(startVertex).getPosition(trivectors2[1]), trivectors2[0])).normalize();

                    // Have to check both of the edges at each corner.
                    for (int h = 0; h < 2; ++h)
                    {
                        // h=0 takes the edge leaving the corner and h=1 the edge entering it,
                        // wrapped with moduloSymmetric. Example: in a quad with startVertex 0, the
                        // second edge is 3.
                        C3DBufferGeometry.Edge edge = (h == 0) ? getEdge(startVertex) : getEdge(org.renleza.math.MathUtilities.moduloSymmetric(startVertex - 1, getEdgeCount()));

                        org.renleza.math.Vector3Df p0 = edge.getVertex(0).getPosition(trivectors[0]);
                        org.renleza.math.Vector3Df p1 = edge.getVertex(1).getPosition(trivectors[1]);

                        org.renleza.math.Vector3Df edgeDir = (p1.sub(p0, trivectors[2])).normalize();
                        // An absolute cosine above 0.9999 means pos lies on the line of that edge,
                        // in either direction.
                        if (System.Math.Abs(v.dot(edgeDir)) > 0.9999f)
                        {
                            return edge.interpolateTexcoords(pos, null);
                        }
                    }
                }

                org.renleza.math.Vector3Df faceNormal = getNormal();
                if (startPos == null)
                {
                    // Without a start position, the corner nearest to pos is used. Its coordinates
                    // are written into a scratch vector.
                    startPos = findNearestVertex(pos, extrapolateTexcoordTmp[0]);
                }
                // The ray starts one normal length above startPos and points back down through the
                // face plane. Note that this ray passes through startPos, not through pos.
                org.renleza.math.Vector3Df rayOrig = startPos.add(faceNormal);
                org.renleza.math.Vector3Df rayDir = faceNormal.negate(null);

                org.renleza.math.Vector3Df ret = new org.renleza.math.Vector3Df();

                const float rayEpsilon = 0.01f;

                // Concave faces are tested against their tessellated triangles; convex faces are
                // tested as a fan.
                if (owner.isConcave(faceIndex))
                {

                    int j = tessIndices[faceIndex].Length;
                    // Tessellation indices come in groups of three, one group per triangle.
                    for (int t = 0; t < j; t += 3)
                    {
                        // Get the three points of the current triangle.
                        for (int o = 0; o < 3; ++o)
                        {
                            // Tessellated corners may be original vertices or vertices the
                            // tessellator added, so each is resolved with getTessVertex against
                            // both arrays.
                            C3DGLUTessellator.getTessVertex(tessIndices[faceIndex][t + o], vAttr0, addVertices[faceIndex], trivectors[o].c);
                        }
                        org.renleza.math.IntersectionUtilities.RayTriangle3DResult raytriresult = (org.renleza.math.IntersectionUtilities.rayTriangle3D(rayOrig, rayDir, trivectors[0], trivectors[1], trivectors[2], rayEpsilon, tmpIsect));
                        if (raytriresult.type == org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING)
                        {
                            // Reject degenerate triangles, maybe we should have a more
                            // generic way of preventing these malformed triangles from
                            // fouling things up.
                            if (org.renleza.math.GeometryUtilities.areaTriangle(trivectors[0], trivectors[1], trivectors[2], null) < 0.001f)
                            {
                                continue;
                            }
                            // The three uvs are resolved the same way, from the tessellated
                            // texture indices, into trivectors2.
                            C3DGLUTessellator.getTessTexCoord(tessTexCoordIndices[faceIndex][t + 0], vAttr1, addTexCoords[faceIndex], trivectors2[0].c);
                            C3DGLUTessellator.getTessTexCoord(tessTexCoordIndices[faceIndex][t + 1], vAttr1, addTexCoords[faceIndex], trivectors2[1].c);
                            C3DGLUTessellator.getTessTexCoord(tessTexCoordIndices[faceIndex][t + 2], vAttr1, addTexCoords[faceIndex], trivectors2[2].c);
                            // Weight c[k] belongs to corner k, so the blend below pairs weights
                            // and uvs in the same corner order.
                            org.renleza.math.Vector3Df bc = calcBarycentricCoords(trivectors, pos, extrapolateTexcoordTmp[1]);
                            // uv = c0*uv0 + c1*uv1 + c2*uv2, built in scratch vectors and copied
                            // into a new vector. The first triangle the ray hits and that passes
                            // the area check wins.
                            ret = new org.renleza.math.Vector3Df(((trivectors2[0].mul(bc.c[0], extrapolateTexcoordTmp[6]).add((trivectors2[1].mul(bc.c[1], extrapolateTexcoordTmp[5])), extrapolateTexcoordTmp[4])).add((trivectors2[2].mul(bc.c[2], extrapolateTexcoordTmp[3])), extrapolateTexcoordTmp[2])));
                            return ret;
                        }
                    }
                }
                else
                {
                    // A convex face with n corners is split into n−2 fan triangles around corner
                    // 0. Example: a pentagon gives (0,1,2), (0,2,3) and (0,3,4).
                    int j = faces[faceIndex] - 2;
                    for (int t = 0; t < j; ++t)
                    {
                        for (int o = 0; o < 3; ++o)
                        {
                            // 1 2
                            // | /
                            // |/
                            // 0
                            int v = 3 * indices0[edgeIndex + ((o == 0) ? (0) : (t + o))];
                            // Corner o of fan triangle t is corner 0 when o is 0, and corner t+o
                            // otherwise, read from attribute 0.
                            trivectors[o].set(vAttr0, v);
                        }
                        // Triangles with an area below 0.001 are skipped even when the ray hits
                        // them.
                        if (org.renleza.math.IntersectionUtilities.rayTriangle3D(rayOrig, rayDir, trivectors[0], trivectors[1], trivectors[2], rayEpsilon, tmpIsect).type == org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING)
                        {
                            if (org.renleza.math.GeometryUtilities.areaTriangle(trivectors[0], trivectors[1], trivectors[2], null) < 0.001f)
                            {
                                continue;
                            }
                            // The weights are computed before the uvs are loaded, because
                            // calcBarycentricCoords reads trivectors while the uvs go into
                            // trivectors2.
                            org.renleza.math.Vector3Df bc = calcBarycentricCoords(trivectors, pos, extrapolateTexcoordTmp[1]);

                            for (int o = 0; o < 3; ++o)
                            {
                                // The uvs come from index list 1 at the same fan corners, 2 floats
                                // per entry.
                                int m = 2 * indices1[edgeIndex + ((o == 0) ? (0) : (t + o))];
                                trivectors2[o].set2D(vAttr1, m);
                            }

                            ret = new org.renleza.math.Vector3Df(((trivectors2[0].mul(bc.c[0], extrapolateTexcoordTmp[6]).add((trivectors2[1].mul(bc.c[1], extrapolateTexcoordTmp[5])), extrapolateTexcoordTmp[4])).add((trivectors2[2].mul(bc.c[2], extrapolateTexcoordTmp[3])), extrapolateTexcoordTmp[2])));
                            return ret;
                        }
                    }
                }
                // When no triangle is hit, the default-constructed vector from before the test is
                // returned.
                return ret;
            }
            public int getFirstEdgeIndex() => edgeIndex;
            /// <summary>
            /// Two faces count as coplanar when their normals differ by at most normalTolerance,
            /// measured as the distance between the normal vectors. The center-to-center vector's
            /// directionalComponent along this face's normal must also stay within
            /// centerNDirOffsetTolerance.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool isCoplanar(C3DBufferGeometry.Face other, float normalTolerance, float centerNDirOffsetTolerance)
            {
                // Check if directions are similar
                org.renleza.math.Vector3Df n1 = (getNormal());
                org.renleza.math.Vector3Df n2 = (other.getNormal());
                if (n1.distance(n2) > normalTolerance)
                {
                    return false;
                }


                // Centers are vertex averages from getCenterPosition.
                org.renleza.math.Vector3Df p1 = getCenterPosition();
                org.renleza.math.Vector3Df p2 = other.getCenterPosition();


                // Vector from one center
                org.renleza.math.Vector3Df pd = (p2.sub(p1));

                float offset = pd.directionalComponent(n1);

                // The absolute value is taken, so the offset tolerance applies equally on either
                // side of this face.
                return System.Math.Abs(offset) <= centerNDirOffsetTolerance;
            }
            /// <summary>
            /// Normals are stored one xyz triplet per face; this returns a new copy of triplet
            /// faceIndex, so callers may change it freely.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getNormal()
            {
                int idx = this.getIndex();
                float[] normals = owner.getNormals();
                return new org.renleza.math.Vector3Df(global::java.util.Arrays.copyOfRange(normals, idx * 3, idx * 3 + 3));
            }
            /// <summary>
            /// Builds a new list with one new position vector per corner, in corner order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public java.util.ArrayList getVerticesList()
            {
                java.util.ArrayList v = new java.util.ArrayList();
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                int[] indices = owner.container.getIndices()[0];
                int[] faces = owner.container.getFaces()[0];
                for (int i = 0; i < faces[faceIndex]; i++)
                {
                    int idx = 3 * indices[edgeIndex + i];
                    v.add(new org.renleza.math.Vector3Df(vAttr0[idx], vAttr0[idx + 1], vAttr0[idx + 2]));
                }
                return v;
            }
            /**
             * Helper function, checks if the face is planar
             * with a tolerance of 0.1.
             *
             * @return true if planar, false if not.
             */
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool isPlanar()
            {
                // Uses a fixed tolerance of 0.1 for the plane-distance test in isPlanar(eps).
                return this.isPlanar(0.1f);
            }
            /**
             * Helper function, checks if a given edge belongs to the face.
             *
             * @return true if the edge belongs to the face.
             */
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool hasEdgeIdx(int edgeIdx)
            {
                // The face's edges form the half-open range [first, first + count). Example: first
                // 8 and count 4 accept 8 to 11.
                return (edgeIdx >= getFirstEdgeIndex() && edgeIdx < getFirstEdgeIndex() + getEdgeCount()) ? true : false;
            }

            /// <summary>
            /// For each corner, measures the change in uv per unit of distance toward the next
            /// corner, and returns the largest change found in u and in v. Corner 0 also probes
            /// unit steps along x, y and z through extrapolateTexcoord. The smallest corner uvs are
            /// written into returnMinTexcoords.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df calcMaxTexcoordDerivatives(org.renleza.math.Vector3Df returnMinTexcoords)
            {
                float maxTX = float.MinValue;
                float maxTY = float.MinValue;

                // The minimum starts at float.MaxValue so that the first corner always replaces
                // it; the maxima start at float.MinValue for the same reason.
                returnMinTexcoords.set(float.MaxValue, float.MaxValue, 0.0f);
                org.renleza.math.Vector3Df vtc0 = new org.renleza.math.Vector3Df();
                org.renleza.math.Vector3Df vp0 = new org.renleza.math.Vector3Df();

                org.renleza.math.Vector3Df vtc1 = new org.renleza.math.Vector3Df();
                org.renleza.math.Vector3Df vp1 = new org.renleza.math.Vector3Df();

                for (int i = 0; i < this.getEdgeCount(); ++i)
                {
                    org.renleza.math.Vector3Df v0Tc = this.getTexcoord(i, vtc0);
                    org.renleza.math.Vector3Df v0Pos = this.getVertex(i).getPosition(vp0);
                    if (v0Tc.c[0] < returnMinTexcoords.c[0])
                    {
                        returnMinTexcoords.c[0] = v0Tc.c[0];
                    }
                    if (v0Tc.c[1] < returnMinTexcoords.c[1])
                    {
                        returnMinTexcoords.c[1] = v0Tc.c[1];
                    }

                    // Corner 0 runs four probes: its neighbor, then +x, +y and +z. Every other
                    // corner runs only the neighbor probe.
                    for (int j = 0; j < ((i == 0) ? (4) : (1)); ++j)
                    {
                        org.renleza.math.Vector3Df v1Tc;
                        org.renleza.math.Vector3Df v1Pos;

                        if (j == 0)
                        {
                            // The last corner pairs with corner 0. Example: in a quad, corner 3
                            // pairs with corner 0.
                            int nextI = (i + 1) % this.getEdgeCount();
                            v1Tc = this.getTexcoord(nextI, vtc1);
                            v1Pos = this.getVertex(nextI).getPosition(vp1);
                        }
                        else
                        {
                            org.renleza.math.Vector3Df offsetx = new org.renleza.math.Vector3Df(1, 0, 0);
                            if (j == 2)
                            {
                                offsetx.set(0, 1, 0);
                            }
                            else if (j == 3)
                            {
                                offsetx.set(0, 0, 1);
                            }
                            v1Pos = v0Pos.add(offsetx, vp1);
                            // The offset point is handed to extrapolateTexcoord with corner i as
                            // the start, so points on one of that corner's edges are taken from
                            // the edge directly.
                            v1Tc = this.extrapolateTexcoord(v1Pos, v0Pos, i);
                        }

                        // The distance is read before vp1, which holds v1Pos, is reused as the
                        // output of the mul below.
                        float dist = v0Pos.distance(v1Pos);
                        // Change in uv divided by distance. Example: uvs 0 and 0.5 over a distance
                        // of 2 give 0.25 per unit.
                        org.renleza.math.Vector3Df tcDif = (v1Tc.sub(v0Tc, vtc1)).mul(1.0f / dist, vp1);

                        if (tcDif.c[0] > maxTX)
                        {
                            maxTX = tcDif.c[0];
                        }

                        if (tcDif.c[1] > maxTY)
                        {
                            maxTY = tcDif.c[1];
                        }
                    }
                }

                return new org.renleza.math.Vector3Df(maxTX, maxTY, 0.0f);
            }
            /// <summary>
            /// Finds the texture coordinate for pos with no start hint, so the ray starts from the
            /// corner nearest pos.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df interpolateTexcoord(org.renleza.math.Vector3Df pos)
            {
                return this.extrapolateTexcoord(pos, null, -1);
            }
            /// <summary>
            /// Reads corner i's uv through index list 1 into t, or into a new vector. When
            /// attribute 1 is absent, t is returned unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.math.Vector3Df getTexcoord(int i, org.renleza.math.Vector3Df t)
            {
                if (t == null)
                {
                    t = new org.renleza.math.Vector3Df();
                }
                if (getContainer().getVertexAttr().Length > 1)
                {
                    float[] texCoords = getContainer().getVertexAttr()[1];
                    int[] tIndices;
                    tIndices = getContainer().getIndices()[1];
                    // Corner i's entry sits at the face's first edge index plus i in index list 1.
                    int tCIdx = tIndices[getFirstEdgeIndex() + i];
                    t.set(texCoords[(tCIdx * 2) + 0], texCoords[(tCIdx * 2) + 1], 0.0f);
                }
                return t;
            }
            /**
             * @return true if planar, false if not.
             */
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool isPlanar(float eps)
            {
                // Measures each corner's dot product with the face normal and compares it to
                // corner 0's. Every difference must stay within eps. Example: normal (0,0,1),
                // corners at z 0, 0, 0 and 0.2, with eps 0.1, give false.
                org.renleza.math.Vector3Df normal = getNormal();
                java.util.ArrayList pVerts = getVerticesList();
                // Two or fewer corners count as not planar, and exactly three always count as
                // planar.
                if (pVerts.size() <= 2)
                {
                    return false;
                }
                else if (pVerts.size() == 3)
                {
                    return true;
                }
                else
                {
                    float testDist = ((org.renleza.math.Vector3Df)(pVerts.get(0))).dot(normal);
                    for (int i = 1; i < pVerts.size(); ++i)
                    {
                        float curDist = ((org.renleza.math.Vector3Df)(pVerts.get(i))).dot(normal);
                        if (System.Math.Abs(curDist - testDist) > eps)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            /// <summary>
            /// Returns the relative position of the first edge whose start vertex has getIndex()
            /// equal to vertexIdx, or -1. Only start vertices are checked, which covers every
            /// corner once.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int findVertexIdxPosition(int vertexIdx)
            {
                for (int i = 0; i < getEdgeCount(); ++i)
                {
                    C3DBufferGeometry.Edge e = owner.getComponents().edges[i + getFirstEdgeIndex()];
                    if ((e.getVertex(0).getIndex() == vertexIdx))
                        return i;
                }
                return -1;
            }
            /// <summary>
            /// Like findVertexIdxPosition, but checks both ends of each edge and returns only
            /// whether there is a match.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool hasVertexIdx(int vertexIdx)
            {
                for (int i = 0; i < getEdgeCount(); ++i)
                {
                    C3DBufferGeometry.Edge e = owner.getComponents().edges[i + getFirstEdgeIndex()];
                    if ((e.getVertex(0).getIndex() == vertexIdx || e.getVertex(1).getIndex() == (vertexIdx)))
                    {
                        return (true);
                    }
                }

                return (false);
            }
            /// <summary>
            /// In COMPONENTS mode, tests every edge first and collects their hits. In COMPONENTS
            /// and OBJECT modes, then casts the ray against the face's triangles and reports the
            /// first hit triangle. An unfilled hole returns false at that point, and entries
            /// already added by the edge tests stay in result.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool getRayIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay mode, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult result)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                int[] indices = owner.container.getIndices()[0];
                int[] faces = owner.container.getFaces()[0];
                int[][] tessIndices = owner.getTessIndices();
                float[][] addVertices = owner.getAddVertices();
                object os;
                // A hit on the surface is credited to the whole container when the owner has only
                // one face or the mode is OBJECT; otherwise it is credited to this face.
                os = (((owner.getFaceCount() == 1) || (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.OBJECT))) ? (object)owner.container : (object)this;
                int r = 0;
                // Edge hits are ORed into r so that every edge gets tested. r decides the result
                // only when no triangle hit returns earlier.
                if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS)
                {
                    for (int i = 0; i < faces[faceIndex]; i++)
                    {
                        r |= owner.getComponents().edges[edgeIndex + i].getRayIntersection(matrix, mode, rayOrig, rayDir, result) ? 1 : 0;
                    }
                }
                if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS
                    || mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.OBJECT)
                {
                    if (owner.getHoleHelper().isUnfilledHole(getIndex()))
                    {
                        return false;
                    }
                    // Concave faces use the tessellated triangles and convex faces a fan around
                    // corner 0, as in extrapolateTexcoord, but with no area filter.
                    if (owner.isConcave(faceIndex))
                    {
                        int j = tessIndices[faceIndex].Length;
                        for (int t = 0; t < j; t += 3)
                        {
                            for (int o = 0; o < 3; ++o)
                            {
                                C3DGLUTessellator.getTessVertex(tessIndices[faceIndex][t + o], vAttr0, addVertices[faceIndex], trivectors[o].c);
                            }
                            org.renleza.math.IntersectionUtilities.RayTriangle3DResult raytriresult = (org.renleza.math.IntersectionUtilities.rayTriangle3D(rayOrig, rayDir, trivectors[0], trivectors[1], trivectors[2], tmpIsect));
                            if (raytriresult.type == org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING)
                            {
                                // The hit point is rayOrig plus rayDir scaled by tmpIsect.tuv[0].
                                // It is built in a new vector, so rayOrig is not modified.
                                org.renleza.math.Vector3Df ind = rayDir.mul(tmpIsect.tuv[0]);
                                rayOrig.add(ind, ind);
                                result.add(os as org.renleza.lib3d2.IC3DIntersectableObject, ind);
                                return true;
                            }
                        }
                    }
                    else
                    {
                        int j = faces[faceIndex] - 2;
                        for (int t = 0; t < j; ++t)
                        {
                            for (int o = 0; o < 3; ++o)
                            {
                                // 1 2
                                // | /
                                // |/
                                // 0
                                int v = 3 * indices[edgeIndex + ((o == 0) ? (0) : (t + o))];
                                trivectors[o].set(vAttr0, v);
                            }
                            org.renleza.math.IntersectionUtilities.RayTriangle3DResult raytriresult = org.renleza.math.IntersectionUtilities.rayTriangle3D(rayOrig, rayDir, trivectors[0], trivectors[1], trivectors[2], tmpIsect);
                            if (raytriresult.type == org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING)
                            {
                                org.renleza.math.Vector3Df ind = rayDir.mul(tmpIsect.tuv[0]);
                                rayOrig.add(ind, ind);
                                result.add(os as org.renleza.lib3d2.IC3DIntersectableObject, ind);
                                return true;
                            }
                        }
                    }
                }
                // Reached when no triangle is hit, or in modes other than COMPONENTS and OBJECT.
                // In those other modes r is still 0, so the result is false.
                return (0 != r) ? true : false;
            }

            /// <summary>
            /// Stores only the face index and the first-corner offset; the bufferIndex argument is
            /// not stored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Face(C3DBufferGeometry geometry, int faceIndex, int edgeIndex, int bufferIndex) : base(geometry)
            {
                owner = geometry;
                this.faceIndex = faceIndex;
                this.edgeIndex = edgeIndex;
            }
            /// <summary>
            /// Only CONTAINS_COMPONENTS is handled; every other mode returns false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool getIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode mode, java.util.Collection result)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                int[] indices = owner.container.getIndices()[0];
                int[] faces = owner.container.getFaces()[0];
                float[][] triv = trivertices;
                // Every transformed corner must lie in the box for the whole face to be added; the
                // first corner outside stops the scan.
                if (mode == org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS)
                {
                    int ok = 1;
                    for (int i = 0; i < faces[faceIndex]; i++)
                    {
                        int idx = 3 * indices[edgeIndex + i];
                        org.renleza.math.Utilities3D.applyMatrix(matrix, vAttr0, idx, triv[0]);
                        if (!(OverlapUtilities.pointBox3D(boxcenter, halfsizes, triv[0])))
                        {
                            ok = 0;
                            break;
                        }
                    }
                    if (ok != 0)
                    {
                        result.add(this);
                        return true;
                    }
                    else
                    {
                        // When the face is not fully inside, each edge is still tested and any
                        // edge hit counts as true. Non-short-circuit | makes every edge run.
                        int f = 0;
                        for (int i = 0; i < faces[faceIndex]; i++)
                        {
                            f |= ((owner.getComponents().edges[edgeIndex + i].getIntersection(matrix, mode, result))) ? 1 : 0;
                        }
                        return (0 != f) ? true : false;
                    }
                }

                return false;
            }

            /// <summary>
            /// Copies the position of the corner closest to v into dest and returns dest. Ties keep
            /// the earlier corner, and a face with no corners leaves dest unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal org.renleza.math.Vector3Df findNearestVertex(org.renleza.math.Vector3Df v, org.renleza.math.Vector3Df dest)
            {

                float ret = float.MaxValue;
                org.renleza.math.Vector3Df retV = (dest);
                for (int i = 0; i < getEdgeCount(); ++i)
                {
                    org.renleza.math.Vector3Df nv = getVertex(i).getPosition(findNearestVertexTmp);
                    float dist = nv.distance(v);
                    // A strict less-than is used, so an equally near later corner does not replace
                    // the first one.
                    if (dist < ret)
                    {
                        ret = dist;
                        retV.set(nv);
                    }
                }
                return retV;
            }

            /**
              Calc Barycentric Coordinates.
            */
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal org.renleza.math.Vector3Df calcBarycentricCoords(org.renleza.math.Vector3Df[] trivectors,
                org.renleza.math.Vector3Df p, org.renleza.math.Vector3Df ret)
            {
                // Computes the weights of p relative to corners a, b and c as ratios of areas: u
                // for a, v for b, w for c. The weights are written into ret and ret is returned.
                org.renleza.math.Vector3Df a = (trivectors[0]);
                org.renleza.math.Vector3Df b = (trivectors[1]);
                org.renleza.math.Vector3Df c = (trivectors[2]);

                // The unit normal of the triangle is passed to every areaTriangle call below, so
                // all four areas are measured against the same orientation.
                org.renleza.math.Vector3Df n = (((b.sub(a, calcBarycentricCoordsTmp[2])).cross(c.sub(a, calcBarycentricCoordsTmp[1]), calcBarycentricCoordsTmp[0]))).normalize();

                // area of triangle
                float area = org.renleza.math.GeometryUtilities.areaTriangle(a, b, c, n);

                float areaPbc = org.renleza.math.GeometryUtilities.areaTriangle(p, b, c, n);
                // u is the area opposite a divided by the full area. Example: p equal to a makes
                // the area of p, b, c the full area, so u=1, and v and w come out 0.
                float u = (float)(areaPbc / area);

                float areaPca = org.renleza.math.GeometryUtilities.areaTriangle(p, c, a, n);
                float v = (float)(areaPca / area);

                float areaPab = org.renleza.math.GeometryUtilities.areaTriangle(p, a, b, n);
                float w = (float)(areaPab / area);

                ret.set(u, v, w);
                return ret;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            override public C3DBoundingBox getBoundingBox()
            {
                if (owner.bb == null)
                {
                    float[] vAttr0 = owner.container.getVertexAttr()[0];
                    int[] indices = owner.container.getIndices()[0];
                    int[] faces = owner.container.getFaces()[0];
                    // Only this face's corners, not stored in the owner's shared box.
                    C3DBoundingBox faceBox = new C3DBoundingBox();
                    for (int i = 0; i < faces[faceIndex]; i++)
                    {
                        int idx = 3 * indices[edgeIndex + i];
                        faceBox.add(vAttr0[idx], vAttr0[idx + 1], vAttr0[idx + 2]);
                    }
                    return faceBox;
                }
                return owner.bb;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public int getFaceCount() => 1;
            /// <summary>
            /// Sub-objects are the face's edges, one per corner, taken from the owner's edge list
            /// starting at edgeIndex.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int getSubObjectCount() => owner.container.getFaces()[0][faceIndex];
            [MethodImpl(MethodImplOptions.NoInlining)]
            public org.renleza.lib3d2.IC3DMutableObject getSubObject(int index)
            {
                return owner.getComponents().edges[edgeIndex + index];
            }
            /// <summary>
            /// Reads 3 floats per corner from vertices, in the order copyVertices writes them, and
            /// stores them into attribute 0 at each corner's position index.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public void updateVertices(float[] vertices, int offset)
            {
                float[] vAttr0 = owner.container.getVertexAttr()[0];
                int[] indices = owner.container.getIndices()[0];
                int[] faces = owner.container.getFaces()[0];
                // The shared box is cleared before any corner moves, so later bounding-box queries
                // see the new shape.
                owner.bb = null;
                for (int i = 0; i < faces[faceIndex]; i++)
                {
                    int idx = 3 * indices[edgeIndex + i];
                    vAttr0[idx] = vertices[offset++];
                    vAttr0[idx + 1] = vertices[offset++];
                    vAttr0[idx + 2] = vertices[offset++];
                }
                // The container is notified once, after all corners are written.
                owner.container.update();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            override public string toString()
            {
                return String.Concat("Face:", (faceIndex), " (", (getContainer()), ")");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            com.esri.tool.IVertex com.esri.tool.IComponent.getVertex(int i)
            {
                return getVertex(i);
            }
            /// <summary>
            /// Interface bridge that returns the same edge as the typed getEdge, with the same lack
            /// of index wrapping.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            com.esri.tool.IEdge com.esri.tool.IFace.getEdge(int i)
            {
                return getEdge(i);
            }
        }
    }
}
}
}
}
