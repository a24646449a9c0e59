/*
 * Converts between multipatch shape buffers and indexed triangle or ring geometry, in both
 * directions. MultipatchToGeometry reads parts, points, Zs, normals, texture coordinates and
 * material blocks from a MultiPatchShapeBufferJ. It turns each part into face counts and vertex
 * indices with CreateCountsAndIndices and rewinds faces whose geometric normal disagrees with the
 * supplied normals. It then passes the concatenated arrays to an IGeometryFactory, whose two
 * nested implementations build a ToolShape or a MeshWrapper. MultipartToShape handles polygon
 * multipart buffers and assigns inner rings to outer rings by point-in-polygon tests. ToMultipatch
 * writes every non-null face from GetTriangles as one part into a little-endian stream, mapping
 * the tool's y axis to z and its negated z axis to y.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.nio;
using com.esri.prt;
using com.esri.shape;
using com.esri.tool;
using com.esri.util;

namespace com.esri.filegdb
{
    /// <summary>
    /// Static utility methods to convert ArcGIS multipatch features to tool shapes, vv. 
    /// </summary>
    internal sealed class MultipatchUtilities
    {
        /// <summary>
        /// Slot positions in the 16-int array that CreateMultipatchMaterial fills from material
        /// properties. The value 10 of P_alphaOffset is also used on export as the edge-width
        /// property tag.
        /// </summary>
        internal const int P_materialType = 0;
        internal const int P_red = 1;
        internal const int P_green = 2;
        internal const int P_blue = 3;
        internal const int P_edgeRed = 4;
        internal const int P_edgeGreen = 5;
        internal const int P_edgeBlue = 6;
        internal const int P_bpp = 7;
        internal const int P_width = 8;
        internal const int P_height = 9;
        internal const int P_alphaOffset = 10;
        internal const int P_tcType = 11;
        internal const int P_transparency = 12;
        internal const int P_shininess = 13;
        internal const int P_materialIndex = 14;
        internal const int P_cullBackFaces = 15;

        /// <summary>
        /// Runs the generic conversion with a factory that forwards to the editor state's
        /// CreateShape.
        /// </summary>
        internal static ToolShape MultipatchToShape(Editor3DState est, ShapeBufferWrapper multipatch) =>
            MultipatchToGeometry(new GeometryFactoryToolShape(est), multipatch);

        /// <summary>
        /// Runs the generic conversion with a factory that constructs a MeshWrapper directly.
        /// </summary>
        internal static MeshWrapper MultipatchToMeshWrappr(ShapeBufferWrapper multipatch) =>
            MultipatchToGeometry(new GeometryFactoryMeshWrapper(), multipatch);

        /// <summary>
        /// Convert multipatch shape to a tool shape
        /// </summary>
        /// <param name="multipatch">multipatch shape to convert</param>
        /// <returns>tool shape</returns>
        internal static T MultipatchToGeometry<T>(IGeometryFactory<T> gf, ShapeBufferWrapper multipatch)
        {
            // The raw buffer is parsed once here, and parts, points, Zs, normals, textures and
            // materials are all read from this object. The two counters below feed the warning
            // summary written in the finally block.
            var mpsbj = new MultiPatchShapeBufferJ(multipatch.Buffer);
            int holeCtr = 0; // keep track of # encountered holes
            int ignoredDegenerateFacesCtr = 0; // keep track of # encountered degenerate faces
            try
            {
                bool simplifyEdges = true;
                int[] xyParts = mpsbj.Parts;
                double[] xyPoints = mpsbj.Points;
                double[] zPoints = mpsbj.Zs;
                int[] partTypes = mpsbj.PartDescriptors;

                // texture access
                int texCoordsz = 0, texLen = 0;
                // Holds one texture-coordinate start offset per geometry part, filled in by
                // GetTextures.
                int[] tcParts = new int[xyParts.Length];
                float[] texCoords = null;
                // GetTextures is called twice: first with texCoords still null to learn the
                // coordinate count, then again with an array of two floats per coordinate to
                // receive the values.
                if (simplifyEdges && MultiPatchShapeBufferJ.HasTextures(mpsbj.ShapeType))
                {
                    mpsbj.GetTextures(out texCoordsz, out texLen, tcParts, texCoords); // request # sizes
                    texCoords = new float[texCoordsz * 2];
                    mpsbj.GetTextures(out texCoordsz, out texLen, tcParts, texCoords);
                }
                // Texture coordinates are used only when the buffer reported both a nonzero count
                // and a nonzero length, so an empty texture block behaves like none.
                bool hasTextureCoordinates = texCoordsz > 0 && texLen > 0 && tcParts.Length > 0;

                // material access
                int matBlockSz = 0, matPartLen = 0;
                int[] materialParts = null;
                // Sized from the reported material block size before GetMaterials runs, so both
                // calls fill the same buffer.
                byte[] materialBuffer = new byte[mpsbj.MaterialBlockSize];
                // Same two-call pattern as for textures: the first call returns the block count,
                // which sizes materialParts as one more than the number of blocks before the
                // second call.
                if (simplifyEdges && MultiPatchShapeBufferJ.HasMaterials(mpsbj.ShapeType))
                {
                    mpsbj.GetMaterials(out matBlockSz, out matPartLen, materialParts, materialBuffer); // request sizes
                    materialParts = new int[matBlockSz + 1];
                    mpsbj.GetMaterials(out matBlockSz, out matPartLen, materialParts, materialBuffer);
                }
                bool hasMaterialCoordinates = matBlockSz > 0 && materialParts != null && materialParts.Length > 0;

                // data structures to be filled in: 
                var triangleCount = new IntList();
                // Despite its name, this list holds vertex positions, three floats per vertex in
                // tool coordinates; textureCoordinates2 holds the UV pairs.
                var textureCoordinates = new FloatList();
                var textureCoordinates2 = new FloatList();
                var triangleIndices = new IntList();
                var texCoordIndices = new IntList();
                C3DMaterial[] allmats = null;
                var perFaceMat = new List<C3DMaterial>();
                if (simplifyEdges && hasMaterialCoordinates)
                {
                    // One material is built per material block, in block order, so
                    // GetMaterialIndex(i) can later index this array directly.
                    allmats = new C3DMaterial[matBlockSz];
                    var matblocks = mpsbj.MaterialBlocks;
                    for (int j = 0; j < allmats.Length; j++)
                    {
                        var props = matblocks[j].Props;
                        allmats[j] = CreateMultipatchMaterial(multipatch, props.ToArray());
                    }
                }

                // Index of the most recent outer or first ring. Holes are registered against it,
                // so an inner ring that comes before any outer ring is registered with -1.
                int outerRing = -1;
                var holes = new C3DGeometryContainerUtils.HoleBuilder();
                for (int i = 0; i < xyParts.Length; i++)
                {
                    int startBuff = xyParts[i]; // index of partibuff[] for first point
                    // A part ends where the next one starts, and the last part ends at the total
                    // point count. For example, parts {0,4,10} with 14 points give the last part
                    // points 10 to 13.
                    int endBuff = (i + 1 < xyParts.Length ? xyParts[i + 1] : xyPoints.Length / 2);
                    var part = GetPartDescriptor(partTypes[i]);
                    // Only ring-type parts and triangle strips go through trailing closing-point
                    // removal in ToWorld; fans, triangle lists and unknown parts keep every point.
                    bool maybeClosed = part != PartType.unknown && part != PartType.triangleFan && part != PartType.triangles;
                    double[] curP = xyPoints.CopyOfRange(2 * startBuff, 2 * endBuff);
                    double[] curZ = zPoints == null ? null : zPoints.CopyOfRange(startBuff, endBuff);
                    float[] curPt = ToWorld(multipatch, curP, curZ, maybeClosed);
                    // Normals are used only when the array covers all of this part's points at
                    // three components each; otherwise the part is treated as having no normals.
                    float[] curN = mpsbj.Normals == null || 3 * endBuff > mpsbj.Normals.Length ? null : mpsbj.Normals.CopyOfRange(3 * startBuff, 3 * endBuff);

                    if (curN != null) // work around ArcGIS Pro 3D SDK issue, fake normals [S-036575] 
                    {
                        // Each normal is added to its point in source coordinates, the offset
                        // points are transformed like the real ones, and the transformed points
                        // are then subtracted, so the normals end up in tool coordinates. For xy,
                        // k reads nx and ny and skips nz; for z it starts at -1 and steps by 3,
                        // reading indices 2, 5, 8 and so on, which are the nz values.
                        double[] spikyP = new double[curP.Length];
                        double[] spikyZ = null;
                        int k = 0;
                        for (int j = 0; j < curP.Length; j += 2)
                        {
                            spikyP[j] = curP[j] + curN[k++];
                            spikyP[j + 1] = curP[j + 1] + curN[k++];
                            k++;
                        }
                        if (curZ != null)
                        {
                            spikyZ = new double[curZ.Length];
                            k = -1;
                            for (int j = 0; j < curZ.Length; j++)
                            {
                                spikyZ[j] = curZ[j] + curN[k += 3];
                            }
                        }
                        curN = ToWorld(multipatch, spikyP, spikyZ, maybeClosed);
                        for (int j = 0; j < curN.Length; j++)
                        {
                            curN[j] -= curPt[j];
                        }
                    }

                    // curPt holds three floats per point, so this is the point count after
                    // trailing closing points were dropped; parts with fewer than three are
                    // skipped and counted.
                    int numpts = curPt.Length / 3;
                    if (numpts < 3) // degenerate 
                    {
                        ignoredDegenerateFacesCtr++;
                        continue;
                    }
                    // Produces the face sizes and local, zero-based vertex indices for this part;
                    // later steps make them global and may rewind them.
                    CreateCountsAndIndices(part, numpts, out int[] cntsi, out int[] idxsi);

                    if (part == PartType.outerRing || part == PartType.firstRing)
                    {
                        outerRing = i; // remember outer ring index
                    }
                    // A part is a hole if it is an explicit inner ring, or if it is a plain ring
                    // in a feature whose first part is a first ring.
                    bool isHole = part == PartType.innerRing ||
                        (i > 0 && part == PartType.ring && GetPartDescriptor(partTypes[0]) == PartType.firstRing);
                    if (isHole)
                        holes.AddHole(outerRing, i);

                    //  fix ring orientation
                    int index = 0;
                    // Records one winding flag per face of this part, so the texture-index pass
                    // below can apply the same rewinding.
                    bool[] isCCW = new bool[cntsi.Length];
                    for (int j = 0; j < cntsi.Length; ++j)
                    {
                        int nextIdx = index + cntsi[j];
                        if (curN != null)
                        {
                            // get normal from geometry
                            var windingNormal = new Vector3D();
                            // For each face, the supplied normals of its corners are summed into
                            // windingNormal, and the face's own normal is computed from its corner
                            // positions. A positive dot product of the normalized pair counts as
                            // counter-clockwise.
                            var poly = new List<Vector3Df>(nextIdx - index);
                            for (int k = index; k < nextIdx; ++k)
                            {
                                var pind = 3 * idxsi[k];
                                windingNormal.AddAndSet(curN, pind);
                                poly.Add(new Vector3Df(curPt, pind));
                            }
                            var faceNormal = GeometryUtilities.CalculateNormal(poly, false);
                            
                            faceNormal.NormalizeAndSet();
                            windingNormal.NormalizeAndSet();

                            // and compare it to the provided normals 
                            isCCW[j] = faceNormal.Dot(windingNormal) > 0;
                        }
                        // Holes keep their winding. Without normals, isCCW keeps its default
                        // false, so every non-hole face is rewound. Reversing the range flips the
                        // winding, and the rotation chooses which corner ends up first.
                        if (!isHole && !isCCW[j])
                        {

                            idxsi.RotateArrayRange(index, nextIdx, 2); // correct orientation
                            idxsi.ReverseArrayRange(index, nextIdx);
                        }
                        index = nextIdx;
                    }

                    // construct triangle indexes
                    int shift = textureCoordinates.Count / 3; // indexes start at zero
                    textureCoordinates.AddRange(curPt);
                    triangleCount.AddRange(cntsi);
                    for (int j = 0; j < idxsi.Length; ++j)
                    {
                        idxsi[j] += shift;
                    }
                    triangleIndices.AddRange(idxsi);

                    // construct texture coordinate indexes
                    if (simplifyEdges)
                    {
                        float[] curTC = System.Array.Empty<float>();
                        // UV entries are stored as two floats, so this offset counts UV pairs
                        // already stored, not floats.
                        shift = textureCoordinates2.Count / 2;
                        if (hasTextureCoordinates)
                        {
                            // The texture range of a part is bounded the same way as its point
                            // range: it runs to the next part's offset, or to the end of the
                            // coordinate array for the last part.
                            int tcStart = tcParts[i], tcEnd = i + 1 < tcParts.Length ? tcParts[i + 1] : texCoords.Length / 2;
                            if (tcEnd > tcStart)
                            { // have texture coordinatess
                                // Only numpts UV pairs are copied, matching the point count left
                                // after closing-point removal, so dropped closing points also lose
                                // their UVs.
                                curTC = texCoords.CopyOfRange(tcStart * 2, tcStart * 2 + numpts * 2);
                                for (int j = 1; j < curTC.Length; j += 2)
                                {
                                    curTC[j] *= -1; // fix sign
                                }
                                // UV indices start as 0..n-1 and get the same per-face rewinding
                                // as the vertex indices, so each corner keeps its own UV.
                                var texIndexes = ArrayUtilities.CountUp(curTC.Length / 2);
                                index = 0;
                                for (int j = 0; j < cntsi.Length; ++j)
                                {
                                    int nextIdx = index + cntsi[j];
                                    if (!isHole && !isCCW[j])
                                    {
                                        texIndexes.RotateArrayRange(index, nextIdx, 2); // correct orientation
                                        texIndexes.ReverseArrayRange(index, nextIdx);
                                    }
                                    index = nextIdx;
                                }
                                for (int j = 0; j < texIndexes.Length; ++j)
                                {
                                    texIndexes[j] += shift;
                                }
                                textureCoordinates2.AddRange(curTC);
                                texCoordIndices.AddRange(texIndexes);
                            }
                        }
                        // A part without UVs gets a single (0,0) pair, and every one of its corner
                        // indices points at it. This keeps the UV index list as long as the vertex
                        // index list.
                        if (curTC.Length == 0)
                        { // no texture coordinates provided
                            curTC = new float[2];
                            var texIndexes = new int[idxsi.Length];
                            texIndexes.Fill(shift);
                            textureCoordinates2.AddRange(curTC);
                            texCoordIndices.AddRange(texIndexes);
                        }

                        // obtain rudimentary facewise material information
                        if (hasMaterialCoordinates)
                        {
                            // The part's material is added once per face, so perFaceMat stays
                            // parallel to triangleCount.
                            int mindx = mpsbj.GetMaterialIndex(i);
                            for (int j = 0; j < cntsi.Length; ++j)
                            {
                                perFaceMat.Add(allmats[mindx]);
                            }
                        }
                    }
                }

                string name = "FeatureID=" + multipatch.OID;

                if (simplifyEdges)
                {
                    // Runs of consecutive faces that share the same material instance, compared by
                    // reference, become one split. For example, perFaceMat [A,A,B,B,A] gives
                    // splits {0,2,4} and mats {A,B,A}.
                    var splits = new IntList(); // determine where to split meshes by material replacement
                    var mats = new List<C3DMaterial>();
                    if (perFaceMat.Count > 0)
                    {
                        splits.Add(0);
                        mats.Add(perFaceMat[0]);
                        var lastMat = mats[0];
                        for (int i = 1; i < perFaceMat.Count; i++)
                        {
                            if (!ReferenceEquals(perFaceMat[i], lastMat))
                            {
                                splits.Add(i);
                                mats.Add(perFaceMat[i]);
                                lastMat = perFaceMat[i];
                            }
                        }
                    }
                    // Attribute, index and count arrays are paired by position: positions with
                    // vertex indices, UVs with UV indices. The counts hold face sizes, material
                    // split starts ({0} when there are no splits) and the hole table from
                    // HoleBuilder.
                    var vertexAttributes = new float[][] { textureCoordinates.ToArray(), textureCoordinates2.ToArray() };
                    var indices = new int[][] { triangleIndices.ToArray(), texCoordIndices.ToArray() };
                    var counts = new int[][] { triangleCount.ToArray(), splits.IsEmpty ? new int[1] : splits.ToArray(), holes.CreateArray() };
                    // When no per-face materials were collected, the single default material
                    // covers the one split {0}.
                    var materials = new C3DMaterial[] { MultipatchMaterial.DEFAULT_MAT };
                    if (mats.Count > 0)
                        materials = mats.ToArray();
                    return gf.CreateGeometry(name, vertexAttributes, indices, counts, materials);
                }

                return gf.CreateGeometry(name, textureCoordinates.ToArray(), triangleIndices.ToArray(), triangleCount.ToArray(), null);
            }
            finally
            {
                // Because this runs in finally, the warning summary is emitted through the factory
                // even when the conversion throws.
                if (holeCtr > 0 || ignoredDegenerateFacesCtr > 0)
                {
                    var sb = new StringBuilder();
                    sb.Append("FileGDB Import: warning summary for FeatureID=").Append(multipatch.OID).Append(": ").Append('\n');
                    sb.Append("- ignored ").Append(holeCtr).Append(" holes").Append('\n');
                    sb.Append("- ignored ").Append(ignoredDegenerateFacesCtr).Append(" degenerate parts/faces");
                    gf.Warning(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Each property sets bit 1 &lt;&lt; materialType in bitmask and copies its values into the
        /// slots named by the P_ constants. For example, a base colour (type 1) and shininess (type
        /// 4) give bitmask 2 | 16 = 18. Types 2 and 10 both write the P_width slot, so the later
        /// one in props order wins. tb keeps the texture buffer of the last colour-map property.
        /// </summary>
        private static C3DMaterial CreateMultipatchMaterial(ShapeBufferWrapper multipatch, params MultiPatchShapeBufferJ.MaterialProperty[] props)
        {
            int bitmask = 0;
            int[] json = new int[16];
            ByteBuffer tb = null;
            foreach (var p in props)
            {
                bitmask |= 1 << p.materialType;
                switch (p.materialType)
                {
                    case 1: // base color
                        json[P_red] = p.red;
                        json[P_green] = p.green;
                        json[P_blue] = p.blue;
                        break;
                    case 2: // color map and alpha
                        json[P_bpp] = p.bpp;
                        json[P_width] = p.width;
                        json[P_height] = p.height;
                        json[P_alphaOffset] = p.alphaOffset;
                        json[P_tcType] = p.tcType;
                        tb = p.texBuff;
                        break;
                    case 3: // transparency
                        json[P_transparency] = p.transparency;
                        break;
                    case 4: // shininess
                        json[P_shininess] = p.shininess;
                        break;
                    case 5: // material index
                        json[P_materialIndex] = p.materialIndex;
                        break;
                    case 6: // back face culling
                        json[P_cullBackFaces] = p.cullBackFaces ? 1 : 0;
                        break;
                    case 9: // edge color
                        json[P_edgeRed] = p.red;
                        json[P_edgeGreen] = p.green;
                        json[P_edgeBlue] = p.blue;
                        break;
                    case 10: // edge width
                        json[P_width] = p.width;
                        break;
                    default:
                        break;
                }
            }

            return new MultipatchMaterial(multipatch, bitmask, json, tb).MaterialId;
        }

        /// <summary>
        /// Only the low byte of a part descriptor selects the part type; higher bits are dropped,
        /// and the export side stores the material index there, shifted by 16.
        /// </summary>
        private static PartType GetPartDescriptor(int desc)
        {
            try
            {
                return (PartType)(desc & 0xFF);
            }
            catch
            {
                return PartType.unknown;
            }
        }

        /// <summary>
        /// Builds zero-based counts and indices. A strip of 5 points gives counts {3,3,3} and
        /// indices {0,1,2, 1,3,2, 2,3,4}, where odd triangles swap their last two corners to keep a
        /// consistent winding. A fan of 4 gives {0,1,2, 0,2,3}. Rings give one face over all
        /// points. A triangle list gives num/3 triangles over 0..num-1. Other types yield null
        /// arrays.
        /// </summary>
        internal static void CreateCountsAndIndices(PartType type, int num, out int[] counts, out int[] inds)
        {
            switch (type)
            {
                case PartType.triangleStrip:
                    counts = new int[num - 2];
                    counts.Fill(3);
                    inds = new int[counts.Length * 3];
                    for (int i = 0; i < counts.Length; i++)
                    {
                        inds[3 * i] = i;
                        inds[3 * i + 1] = i % 2 == 0 ? i + 1 : i + 2;
                        inds[3 * i + 2] = i % 2 == 0 ? i + 2 : i + 1;
                    }
                    break;
                case PartType.triangleFan:
                    counts = new int[num - 2];
                    counts.Fill(3);
                    inds = new int[counts.Length * 3];
                    for (int i = 0; i < counts.Length; i++)
                    {
                        inds[3 * i] = 0;
                        inds[3 * i + 1] = i + 1;
                        inds[3 * i + 2] = i + 2;
                    }
                    break;
                case PartType.outerRing:
                case PartType.innerRing:
                case PartType.firstRing:
                case PartType.ring:
                    counts = new[] { num };
                    inds = ArrayUtilities.CountUp(num);
                    break;
                case PartType.triangles:
                    counts = new int[num / 3];
                    counts.Fill(3);
                    inds = ArrayUtilities.CountUp(num);
                    break;
                default:
                    counts = null;
                    inds = null;
                    break;
            }
        }

        // tool shape
        private static float[] ToWorld(ShapeBufferWrapper mw, double[] xy, double[] z, bool simplify)
        {
            // With simplify set and more than one point, trailing copies of the first point are
            // removed before the wrapper transforms the coordinates into tool space.
            if (simplify && xy.Length > 2) // correct for closed paths
                RemoveRedundandPointsAtEnd(ref xy, ref z, 0);
            return mw.Transform(xy, z);
        }

        /// <summary>
        /// Walks backwards while the last remaining point equals the first in x and y, and also in
        /// z when Zs are present and in range. For example, points A,B,C,A,A shrink to A,B,C. The
        /// loop stops at two points, so at least the first point and one other remain; empty input
        /// sets both arrays to null.
        /// </summary>
        internal static void RemoveRedundandPointsAtEnd(ref double[] xyCoords, ref double[] zCoords, int zIndex) // tool shape
        {
            int num = xyCoords.Length / 2;
            int last = num;
            while (last >= 2 && xyCoords[0] == xyCoords[2 * last - 2] // at least for edge
                && xyCoords[1] == xyCoords[2 * last - 1]               // quit for area
                && ((zCoords == null) || // no z shape
                    (zIndex + last - 1 == zCoords.Length) || // out of bounds
                    (zCoords[zIndex] == zCoords[zIndex + last - 1]))) // z values at start and end are the same
            {
                last--;
            }
            if (last < 1)
            {
                xyCoords = null;
                zCoords = null;
            }
            if (last != num)
            {
                xyCoords = xyCoords.CopyOf(2 * last);
                zCoords = zCoords.CopyOf(last);
            }
        }

        /// <summary>
        /// Convert multipart shape to a tool shape
        /// </summary>
        /// <param name="multipart">multipart shape to convert</param>
        /// <returns>tool shape</returns>
        internal static ToolShape MultipartToShape(Editor3DState est, ShapeBufferWrapper multipart)
        { // tool shape
            // Each part is expected to repeat its first point at its end, so each part contributes
            // end - start - 1 vertices. The total vertex count is therefore the point count minus
            // the part count.
            MultiPartShapeBufferJ mpsb = new MultiPartShapeBufferJ(multipart.Buffer);
            double[] xyPoints = mpsb.Points;
            int[] xyParts = mpsb.Parts;
            ShapeType t = mpsb.ShapeType;
            double[] zValues = t != null && MultiPartShapeBufferJ.HasZs(t) ? mpsb.Zs : null;

            int verticesSize = xyPoints.Length / 2 - xyParts.Length, indicesSize = verticesSize;
            float[] vertices = new float[verticesSize * 3];
            int[] indices = new int[indicesSize], cnts = new int[xyParts.Length];
            var partStates = new PartState[xyParts.Length];
            int outerPointCount = 0, innerRingCount = 0;
            for (int i = 0; i < xyParts.Length; i++)
            {
                int start = xyParts[i], end = i + 1 < xyParts.Length ? xyParts[i + 1] : xyPoints.Length / 2;
                // l counts both the distinct vertices and the edges of the closed ring. Parts with
                // fewer than three are skipped, leaving cnts[i] at 0 and partStates[i] at its
                // default.
                int l = end - start - 1; // remove duplicate at the end. 
                if (l < 3)
                {
                    // "degenerate part"
                    Editor3DState.Warning("removed shape with too few (" + l + ") edges");
                    continue; // not a valid shape
                }
                else
                    cnts[i] = l;
                float[] shape = ToWorld(multipart, xyPoints.CopyOfRange(2 * start, 2 * end - 1), zValues == null ? null : zValues.CopyOfRange(start, end), false);
                // Each earlier part dropped one closing point, so part i starts i slots earlier in
                // the compacted arrays. For example, parts {0,5,10} place part 1 at vertex 4 and
                // part 2 at vertex 8.
                int abstart = start - i;
                for (int j = 0; j < shape.Length; j++)
                    vertices[abstart * 3 + j] = shape[j];
                // Rings with positive area are treated as inner rings and keep their order. Other
                // rings are indexed in reverse, starting at their second vertex: for l=4, k runs
                // 1,0,3,2, giving the vertex order 1,0,3,2.
                if (GeometryUtilities.Area3D(shape, shape.Length) > 0)
                {
                    //  inner ring
                    for (int j = 0; j < l; j++)
                        indices[abstart + j] = abstart + j;
                    innerRingCount++;
                    partStates[i] = PartState.INNER_RING;
                }
                else
                {
                    for (int j = 0, k = 1; j < l; j++)
                    {
                        indices[abstart + j] = abstart + k;
                        k = (k - 1 + l) % l;
                    }
                    outerPointCount += l;
                    partStates[i] = PartState.OUTER_RING;
                }
            }

            // A multipart with no outer ring yields no shape.
            if (outerPointCount > 0)
            {
                // The hole table lists, for each outer ring that has holes, its part index
                // followed by its inner ring indices and a -1 terminator.
                int[] holes = null;
                if (innerRingCount > 0)
                {
                    // define inner rings
                    int outerCount = xyParts.Length - innerRingCount;
                    var innerRings = new int[innerRingCount];
                    if (outerCount == 1)
                    {
                        // With a single outer ring, every inner ring goes to it untested. The last
                        // part that is not an inner ring becomes holes[0].
                        holes = new int[1 + innerRingCount + 1]; // one outer ring, no need for determining the right hole (outer ring) assignment
                        int ircnt = 0;
                        for (int i = 0; i < xyParts.Length; i++)
                        {
                            if (partStates[i] == PartState.INNER_RING)
                                holes[1 + ircnt++] = i;
                            else
                                holes[0] = i;
                        }
                        holes[1 + innerRingCount] = -1; // terminate & break table
                    }
                    else
                    {
                        // determine which inner rings belong to an outer ring
                        int outerCnt = innerRingCount, outerRingCnt = outerCount; // outerCount must be > 1 and outerCnt != 0
                        {
                            int ircnt = 0;
                            for (int i = 0; i < xyParts.Length; i++)
                            {
                                if (partStates[i] == PartState.INNER_RING)
                                    innerRings[ircnt++] = i;
                            }
                        }
                        // Sized for the largest possible table: an index and a terminator for each
                        // outer ring, plus one entry per inner ring. It is trimmed at the end to
                        // the entries actually written.
                        int[] holejnb = new int[2 * outerCount + innerRingCount];
                        int holelen = 0;
                        for (int i = 0; i < xyParts.Length; i++)
                        {
                            if (partStates[i] == PartState.OUTER_RING)
                            {
                                bool hasInners = false;
                                Matrix4x4 projection = null;
                                OverlapUtilities.Polygon2D p2d = null;
                                // innerRings[0..outerCnt) holds the inner rings not yet assigned.
                                // An assigned ring is replaced by the last untested one and j is
                                // not advanced, so the moved ring is tested next. For parts
                                // [O0,I1,O2,I3], with I1 inside O0, the result is [0,1,-1,2,3,-1],
                                // because O2, the last outer ring left, takes I3 without a test.
                                for (int j = 0; j < outerCnt;)
                                {
                                    int hp = innerRings[j];
                                    bool isHoleCandidate = true;
                                    if (outerRingCnt == 1)
                                    {
                                        // one single outer ring; no further checks needed
                                    }
                                    else
                                    {
                                        // The projection of this outer ring into its own plane,
                                        // and its 2D polygon, are built only once per outer ring,
                                        // on the first inner ring that needs a test.
                                        if (projection == null)
                                        {
                                            var coordsi = new List<Vector3Df>();
                                            int startIdx = xyParts[i] - i;
                                            for (int ptIdx = 0, cnt = cnts[i]; ptIdx < cnt; ptIdx++)
                                            {
                                                int idx = indices[startIdx + ptIdx];
                                                coordsi.Add(new Vector3Df(vertices[idx * 3], vertices[idx * 3 + 1], vertices[idx * 3 + 2]));
                                            }
                                            var windings = GeometryUtilities.CalculateNormal(coordsi, false);
                                            projection = BasisUtilities.CreatePlaneTransformationD(windings, new Vector3D(coordsi[0]));
                                            p2d = OverlapUtilities.Convert3Dto2DPolygon(coordsi.ToList(), projection);
                                        }
                                        // check if all poitns of the hole are inside the polygon 
                                        isHoleCandidate = true;
                                        // An inner ring is assigned only when every one of its
                                        // vertices, read through the index array, lies inside the
                                        // projected outer polygon.
                                        int htectr = cnts[hp];
                                        int hstart = xyParts[hp] - hp;
                                        for (int pointIdx = 0; pointIdx < htectr; pointIdx++)
                                        {
                                            int idx = indices[hstart + pointIdx];
                                            Vector3Df p = new Vector3Df(vertices[idx * 3], vertices[idx * 3 + 1], vertices[idx * 3 + 2]);
                                            if (!OverlapUtilities.PointPolygon3D(p2d, projection, p, float.MaxValue))
                                            {
                                                isHoleCandidate = false;
                                                break;
                                            }
                                        }
                                    }

                                    if (isHoleCandidate)
                                    {
                                        if (!hasInners)
                                        {
                                            hasInners = true;
                                            holejnb[holelen++] = i; // outer part index
                                        }
                                        holejnb[holelen++] = hp; // holelen++: inner ring
                                        outerCnt--; // one fewer inner rings to test against
                                        if (j < outerCnt)
                                            innerRings[j] = innerRings[outerCnt]; // move last untested inner ring here
                                    }
                                    else
                                        j++;
                                } // inner rings
                                if (hasInners)
                                    holejnb[holelen++] = -1; // terminate & break table 
                                // Counts the outer rings still to be processed, so the last one
                                // can take the remaining inner rings without a test.
                                outerRingCnt--;
                                if (outerCnt == 0) // all hole/inner ring assigned
                                    break;
                            }
                        }
                        holes = holelen == holejnb.Length ? holejnb : holejnb.CopyOf(holelen);
                    }
                }
                return est.CreateShape("FeatureID=" + multipart.OID, vertices, indices, cnts, holes);
            }
            return null; // discarded
        }

        /// <summary>
        /// Exchanges two vertex records of ptsz floats each, using tmp as scratch space of at least
        /// ptsz floats.
        /// </summary>
        private static void Swap(float[] face, int idx0, int idx1, int ptsz, float[] tmp)
        {
            System.Array.Copy(face, idx0 * ptsz, tmp, 0, ptsz);
            System.Array.Copy(face, idx1 * ptsz, face, idx0 * ptsz, ptsz);
            System.Array.Copy(tmp, 0, face, idx1 * ptsz, ptsz);
        }

        /// <summary>
        /// Convert tool shape to a multipatch shape.
        /// </summary>
        /// <param name="shape">tool shape to convert</param>
        /// <param name="result">multipatch shape</param>
        /// <returns>the converted multipatch</returns>
        internal static ShapeBufferWrapper ToMultipatch(IGeometryAcceess shape, ShapeBufferWrapper result)
        {
            // The multipatch bytes are collected in memory, stored as the result's buffer, and
            // then passed to CleanupAndTransform before the same wrapper is returned.
            using (var baos = new System.IO.MemoryStream())
            {
                using (var los = new LittleEndianOutputStream(baos))
                {
                    MultipatchUtilities.ToMultipatch(shape, los);
                    result.Buffer = baos.ToArray();
                    result.CleanupAndTransform();
                    return result;
                }
            }
        }

        internal static void ToMultipatch(IGeometryAcceess shape, LittleEndianOutputStream outStream)
        {
            // hasNormals is fixed to true here, so the shape type always carries the normals flag
            // and normals are always written.
            bool hasNormals = true; // ArcGIS 13.0 SP1 rendering issue  [S-036575] 
            var hasTextures = shape.HasTextures;
            var type = new ShapeType(54 | IShapeBuffer.shapeHasZs
                    | (hasNormals ? IShapeBuffer.shapeHasNormals : 0)
                    | (hasTextures ? IShapeBuffer.shapeHasTextures | IShapeBuffer.shapeHasMaterials : 0)
                    );
            // Floats per vertex record: three for position, plus three for the normal and two for
            // the UV when those flags are set. For example, with normals and textures, vSize is 8.
            int vSize = 3 + ((type.Raw & IShapeBuffer.shapeHasNormals) != 0 ? 3 : 0) + ((type.Raw & IShapeBuffer.shapeHasTextures) != 0 ? 2 : 0);
            float[][] faces = shape.GetTriangles((type.Raw & IShapeBuffer.shapeHasNormals) != 0, (type.Raw & IShapeBuffer.shapeHasTextures) != 0).DeepClone();
            float[] tmp = new float[vSize]; // keep x and z swapped.
            int nrFaces = 0;
            // nrFaces ends up counting vertices, not faces, because each non-null face adds
            // face.Length / vSize. Swapping the first and third vertex of each triangle reverses
            // its winding; with vSize 8, floats 0-7 are exchanged with floats 16-23.
            foreach (var face in faces)
            {
                if (face == null)
                    continue;
                nrFaces += face.Length / vSize;
                for (int idx0 = 0; idx0 < face.Length / vSize; idx0 += 3)
                    Swap(face, idx0, idx0 + 2, vSize, tmp);
            }
            // With fewer than two vertices nothing at all is written, so the caller's buffer ends
            // up empty.
            if (nrFaces < 2) return; // degnerate tessellation

            // export all triangles, grouped by outer rings 
            outStream.WriteInt(type.Raw);
            // One xy pair and one z per vertex. Tool x becomes x, negated tool z becomes y, and
            // tool y becomes z.
            double[] xyP = new double[nrFaces * 2], zP = new double[nrFaces];
            int xyPIdx = 0, zPIdx = 0, realFaces = 0;
            foreach (var face in faces)
            {
                if (face == null)
                    continue;
                for (int idx = 0; idx < face.Length;)
                {
                    xyP[xyPIdx++] = face[idx];
                    xyP[xyPIdx++] = -face[idx + 2];
                    zP[zPIdx++] = face[idx + 1];
                    idx += vSize;
                }
                realFaces++;
            }
            double minX, minY, minZ, maxX, maxY, maxZ;
            if (realFaces == 0)
            {
                minX = minY = minZ = maxX = maxY = maxZ = 0;
                xyP = System.Array.Empty<double>();
                zP = System.Array.Empty<double>();
            }
            else
            {
                // The bounding box is seeded from the first vertex and widened over all vertices.
                // Only the xy part is written here; the z range follows the point block.
                minX = maxX = xyP[0];
                minY = maxY = xyP[1];
                minZ = maxZ = zP[0];
                for (int i = 1; i < zP.Length; i++)
                {
                    minX = System.Math.Min(minX, xyP[i * 2]);
                    minY = System.Math.Min(minY, xyP[i * 2 + 1]);
                    minZ = System.Math.Min(minZ, zP[i]);
                    maxX = System.Math.Max(maxX, xyP[i * 2]);
                    maxY = System.Math.Max(maxY, xyP[i * 2 + 1]);
                    maxZ = System.Math.Max(maxZ, zP[i]);
                }
            }
            outStream.WriteDouble(minX);
            outStream.WriteDouble(minY);
            outStream.WriteDouble(maxX);
            outStream.WriteDouble(maxY);
            // Each non-null face becomes one part, so numParts counts faces while num Points
            // counts vertices.
            outStream.WriteInt(realFaces); // numParts
            outStream.WriteInt(nrFaces); // num Points
            int indWR = 0;
            foreach (var face in faces)
            {
                if (face == null)
                    continue;
                // Part start offsets are given in vertices. For example, faces of 3 and 6 vertices
                // give offsets 0 and 3.
                outStream.WriteInt(indWR);
                indWR += face.Length / vSize;
            }
            if ((type.Raw & IShapeBuffer.shapeHasTextures) != 0) // material block: ugly hack => standard triangle patch  
            {
                MultipatchMaterial[] glMaterials = shape.MultipatchMaterials;
                int[] matIdxs = shape.FaceToMaterialIdx;
                for (int i = 0; i < faces.Length; i++)
                {
                    if (faces[i] == null)
                        continue;
                    // FaceToMaterialIdx is indexed by the face's position in faces, including the
                    // null slots that are skipped. The descriptor keeps 6 in its low byte and puts
                    // the material index in bits 16 and up.
                    var mpm = glMaterials[matIdxs[i]];
                    outStream.WriteInt(6
                            | shape.GetMultipatchMaterialIndex(mpm, false) << 16);
                }
            }
            else
            {
                // Without textures, each part gets the descriptor 6 with no material index.
                for (int i = 0; i < realFaces; i++)
                {
                    outStream.WriteInt(6);
                }
            }
            { // xy-points 
                int pi = 0;
                foreach (var face in faces)
                {
                    if (face == null)
                        continue;
                    for (int i = 0; i < face.Length;)
                    {
                        outStream.WriteDouble(xyP[pi++]);
                        outStream.WriteDouble(xyP[pi++]);
                        i += vSize;
                    }
                }
            }
            { // Z-values
                // The z range comes before the z values, mirroring the xy bounds before the
                // points.
                outStream.WriteDouble(minZ);
                outStream.WriteDouble(maxZ);

                int zpi = 0;
                foreach (var face in faces)
                {
                    if (face == null)
                        continue;
                    for (int i = 0; i < face.Length;)
                    {
                        outStream.WriteDouble(zP[zpi++]);
                        i += vSize;
                    }
                }
                // no m-values 
                outStream.WriteInt(0);
                outStream.WriteInt(0);
            }
            {
                if ((type.Raw & IShapeBuffer.shapeHasNormals) != 0)
                {
                    // Normals use the same axis mapping as positions: nx, then -nz, then ny, read
                    // from record offsets 3 to 5.
                    outStream.WriteInt(nrFaces); // need exactly as many normal triples
                    // normals instead of values!
                    foreach (var face in faces)
                    {
                        if (face == null)
                            continue;
                        for (int i = 0; i < face.Length;)
                        {
                            outStream.WriteFloat(face[i + 3]);
                            outStream.WriteFloat(-face[i + 5]);
                            outStream.WriteFloat(face[i + 4]);
                            i += vSize;
                        }
                    }
                }
                else
                {
                    outStream.WriteInt(0);
                }
                // The texture and material blocks are written only when the shape reports both
                // textures and multipatch materials. Otherwise the two zero counts at the end are
                // written instead.
                if (shape.HasTextures && shape.HasMultipatchMaterials && (type.Raw & IShapeBuffer.shapeHasTextures) != 0)
                {
                    outStream.WriteInt(nrFaces); // need exactly as many texture coordinates
                    { // texture part list 
                        outStream.WriteInt(2); // 0..1, one per ring 
                        int trilen = 0;
                        foreach (var face in faces)
                        {
                            if (face == null)
                                continue;
                            // Texture part offsets match the geometry part offsets, one per face.
                            outStream.WriteInt(trilen);
                            trilen += face.Length / vSize;
                        }
                    }
                    { // actual texture coordinates 
                        // UVs follow the position and normal in each record, so they start at
                        // offset 6. The v component is negated, as it is on import.
                        int trilen = (type.Raw & IShapeBuffer.shapeHasTextures) != 0 ? 6 : 3;
                        foreach (var face in faces)
                        {
                            if (face == null)
                                continue;
                            for (int i = 0; i < face.Length;)
                            {
                                outStream.WriteFloat(face[i + trilen]);
                                outStream.WriteFloat(-face[i + trilen + 1]);
                                i += vSize;
                            }
                        }
                    }
                    // With cullFaces false, property 6 is neither counted in the block sizes nor
                    // written, so sizes and bytes stay in step.
                    bool cullFaces = false;
                    var matSet = shape.MultipatchMaterials;
                    int matblocks = matSet.Length;
                    { // material parts list: [4-byte offset r]
                        outStream.WriteInt(matblocks);
                        outStream.WriteInt(3); // 4-byte per mats
                        int[] matSizes = new int[matblocks + 1];
                        // Each later entry is the running end offset of one block. For example,
                        // one block with base colour and shininess gives {4, 10}: 4, plus 4 for
                        // the colour, plus 2 for the shininess.
                        int matsize = 4; // mat block size: first index
                        matSizes[0] = matsize; // always zero: start of buffer; include length
                        // The byte sizes added here must match what the write loop below emits for
                        // the same properties. For example, the colour map takes 14 bytes plus the
                        // map length: a tag, a bpp byte, two shorts and two ints.
                        for (int i = 0; i < matblocks; ++i)
                        {
                            var m = matSet[i];
                            if (m.HasProperty(1))
                                matsize += 4;
                            if (m.HasProperty(2))
                                matsize += 14 + (m.ColorMapAndAlpha.Length);
                            if (m.HasProperty(3))
                                matsize += 2;
                            if (m.HasProperty(4))
                                matsize += 2;
                            if (m.HasProperty(5))
                                matsize += 5;
                            if (m.HasProperty(6) && cullFaces)
                                matsize += 1;
                            if (m.HasProperty(9))
                                matsize += 4;
                            if (m.HasProperty(P_alphaOffset))
                                matsize += 2;
                            matSizes[i + 1] = matsize;
                        }
                        foreach (int s in matSizes)
                        {
                            outStream.WriteInt(s);
                        }
                        outStream.WriteInt(0); // zero-terminate

                        // Each present property is written as a tag byte followed by its values,
                        // in the same order the sizes were counted.
                        for (int i = 0; i < matblocks; ++i)
                        {
                            MultipatchMaterial m = matSet[i];
                            if (m.HasProperty(1))
                            { // base color
                                outStream.Write(1);
                                outStream.Write(m.Red);
                                outStream.Write(m.Green);
                                outStream.Write(m.Blue);
                            }
                            if (m.HasProperty(2))
                            { // colormap and alpha
                                outStream.Write(2);
                                outStream.Write((int)m.TextureBpp);
                                outStream.WriteShort(m.TextureWidth);
                                outStream.WriteShort(m.TextureHeight);
                                var cmap = m.ColorMapAndAlpha;
                                outStream.WriteInt(cmap.Length);
                                outStream.WriteInt(m.TextureTcType);
                                outStream.Write(cmap);
                            }
                            if (m.HasProperty(3))
                            { // transparency
                                outStream.Write(3);
                                outStream.Write(m.Transparency);
                            }
                            if (m.HasProperty(4))
                            { // shininess
                                outStream.Write(4);
                                outStream.Write(m.Shininess);
                            }
                            if (m.HasProperty(5))
                            { // material index
                                outStream.Write(5);
                                outStream.WriteInt(m.SharedMaterialIndex);
                            }
                            if (m.HasProperty(6) && cullFaces)
                            { // back face culling
                                outStream.Write(6);
                            }
                            if (m.HasProperty(9))
                            { // edge color
                                outStream.Write(9);
                                outStream.Write(m.EdgeRed);
                                outStream.Write(m.EdgeGreen);
                                outStream.Write(m.EdgeBlue);
                            }
                            if (m.HasProperty(P_alphaOffset))
                            { // edge width
                                outStream.Write(P_alphaOffset);
                                outStream.Write(m.EdgeWidth);
                            }
                        }
                        // Returning here skips the two trailing zero counts, which are written
                        // only when no texture or material block was emitted.
                        return;
                    }
                }
                outStream.WriteInt(0); // zero-size material coordinates 
                outStream.WriteInt(0); // zero-size surface color coordinates
            }
        }

        internal static bool HasAlpha(MultipatchMaterial mm)
        {
            // Only the bytes-per-pixel value is checked; the colour-map property itself is not.
            return mm.TextureBpp == 4; // 4: alpha buffer in color map (see PRT addmesh_t::bpp)
        }

        internal static bool HasColorMap(MultipatchMaterial mm)
        {
            // Property 2 is the colour-map-and-alpha property, as the export code's comments name
            // it.
            return mm.HasProperty(2);
        }

        internal static void Purge()
        {
            MultipatchMaterial.Purge();
            return;
        }

        /// <summary>
        /// Forwards geometry creation to the editor state it was given, and routes Debug messages
        /// to Info and Warning to Warning.
        /// </summary>
        internal sealed class GeometryFactoryToolShape : IGeometryFactory<ToolShape>
        {
            private readonly Editor3DState est;
            internal GeometryFactoryToolShape(Editor3DState est)
            {
                this.est = est;
            }
            void IGeometryFactory<ToolShape>.Debug(string msg) => Editor3DState.Info(msg);
            void IGeometryFactory<ToolShape>.Warning(string msg) => Editor3DState.Warning(msg);
            ToolShape IGeometryFactory<ToolShape>.CreateGeometry(string name, float[][] vertexAttr, int[][] indices, int[][] counts, C3DMaterial[] materials) =>
                est.CreateShape(name, vertexAttr, indices, counts, materials);
            ToolShape IGeometryFactory<ToolShape>.CreateGeometry(string name, float[] vertices, int[] indices, int[] counts, int[] holes) =>
                est.CreateShape(name, vertices, indices, counts, holes);
        }

        /// <summary>
        /// Builds MeshWrapper instances directly and keeps no state. The ring overload passes null
        /// for the attributes it does not supply.
        /// </summary>
        internal sealed class GeometryFactoryMeshWrapper : IGeometryFactory<MeshWrapper>
        {
            void IGeometryFactory<MeshWrapper>.Debug(string msg) => Editor3DState.Info(msg);
            void IGeometryFactory<MeshWrapper>.Warning(string msg) => Editor3DState.Warning(msg);
            MeshWrapper IGeometryFactory<MeshWrapper>.CreateGeometry(string name, float[][] vertexAttr, int[][] indices, int[][] counts, C3DMaterial[] materials) =>
                new MeshWrapper(name, vertexAttr, indices, counts, materials);
            MeshWrapper IGeometryFactory<MeshWrapper>.CreateGeometry(string name, float[] vertices, int[] indices, int[] counts, int[] holes) =>
                new MeshWrapper(name, vertices, indices, null, null, counts, holes, null, null);
        }

        /// <summary>
        /// OUTER_RING is the first member and so the default value of any unassigned PartState
        /// array slot.
        /// </summary>
        internal enum PartState { OUTER_RING, INNER_RING }
    }
}
