/*
 * Computes texture coordinates for selected shapes or faces and records the change as an undoable
 * edit. Init, or the constructor that takes a selection, reduces a selection to either faces of
 * one geometry or a set of whole shapes. AssignSelection then groups faces and calls ApplyUVs for
 * Projection mode or ApplyDimOrStretchUVs for the Stretch, Dimension and Scale modes. It turns the
 * result into new geometry data through SetTextureToGeometryData and WriteMaterialToGeometryData,
 * and outside Projection mode ExtrapolateHoleUVs then spreads coordinates over faces linked by the
 * hole range. Each shape's before and after data go into a SetTextureState, which is wrapped in
 * SetMaterialState and committed to the editor state so Do and Undo can swap the data back and
 * forth.
 */
extern alias comlib;

using System;
using System.Linq;
using System.Collections.Generic;

using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using com.esri.tool;
using com.esri.util;
using ComVector = comlib::org.renleza.math.Vector3Df;

namespace com.esri.texture {

    //===================################################################
    // UV Writer definition
    //===================################################################

    internal sealed class UVWriter {

        /// <summary>
        /// Passed to IsCoplanar in GroupCoplanarFaces as the largest distance between face planes
        /// that still counts as coplanar.
        /// </summary>
        internal const float COPLANARITY_OFFSET_TOLERANCE = 5;// 5 meters
        /// <summary>
        /// GroupCoplanarFaces converts this to radians, about 0.0349, and passes it to IsCoplanar
        /// as the largest angle between normals that still counts as coplanar.
        /// </summary>
        internal const float COPLANARITY_ANGLE_TOLERANCE_DEGREE = 2; // 2 degrees

        /// <summary>
        /// Read only by ApplyUVs in Projection mode. Entries 0 and 1 are the world X and Z of the
        /// reference corner, and entries 2 and 3 are the extents that map to one texture unit along
        /// U and V. Null leaves projected coordinates relative to each group's own bounding box.
        /// </summary>
        internal double[] georefBounds;
        /// <summary>
        /// After Init exactly one of this and currentFaceSelection is non-null. With the
        /// constructor that takes no selection, both stay null until Init runs, and AssignSelection
        /// then builds an empty state that is not committed.
        /// </summary>
        internal ISet<IC3DSuperGeometryContainer> currentGeometriesSelection;
        /// <summary>
        /// Holds only faces whose Geometry is the first entry's Geometry, and is never empty when
        /// non-null, because Init sets it to null when no face was found.
        /// </summary>
        internal List<C3DBufferGeometry.Face> currentFaceSelection;
        /// <summary>
        /// Receives the SetMaterialState built in CommitSetTexture.
        /// </summary>
        private readonly Editor3DState est;

        //--------------------------------------------------

        internal UVWriter(Editor3DState est, ICollection<ISelectable> selection) {
            this.est = est;
            // Classifies the selection at once, so AssignSelection can be called without a
            // separate Init.
            Init(selection);
        }

        /// <summary>
        /// Leaves both selections null. Init must be called before AssignSelection has any effect.
        /// </summary>
        internal UVWriter(Editor3DState est) {
            this.est = est;
        }

        //==================================================
        // Public methods
        //==================================================

        /// <summary>
        /// Assigns the texture to the selected geometries or faces.
        /// </summary>
        internal void AssignSelection(UVMapperParams attrs, bool groupCoplanarFaces) {
            // The three lists run in parallel: position i in each belongs to the same shape, and
            // SetTextureState relies on that when it undoes or redoes.
            List<ToolShape> geomsList = new List<ToolShape>();
            List<C3DGeometryData> preDatasList = new List<C3DGeometryData>();
            List<C3DGeometryData> postDatasList = new List<C3DGeometryData>();
            if (currentGeometriesSelection != null) {
                foreach (IC3DSuperGeometryContainer selectSuper in currentGeometriesSelection) {
                    // Members that are not a ToolShape are skipped and add nothing to the edit.
                    if (selectSuper is ToolShape) {
                        ToolShape toolShape = (ToolShape)selectSuper;
                        // The snapshot is taken before any UV work, so Undo restores the shape as
                        // it was before this call.
                        preDatasList.Add(new C3DGeometryData(toolShape, true));

                        List<List<C3DBufferGeometry.Face>> uvGroups;
                        if (groupCoplanarFaces) {
                            // Group coplanar faces.---------------------
                            HashSet<ToolShape> singleGeomSet = new HashSet<ToolShape>{ toolShape };
                            // Grouping one shape at a time keeps faces of different shapes out of
                            // the same group, because GroupCoplanarFaces compares each face
                            // against every group it has built so far.
                            uvGroups = GroupCoplanarFaces(singleGeomSet);
                        } else {
                            // Do not group coplanar faces.--------------
                            uvGroups = new List<List<C3DBufferGeometry.Face>>();
                            // Without grouping, each face is its own group, so each face gets its
                            // own plane frame, bounding box and repeat layout.
                            int faceCount = toolShape.FaceCount;
                            for (int i = 0; i < faceCount; i++) {
                                C3DBufferGeometry.Face face = toolShape.GetFace(i);
                                List<C3DBufferGeometry.Face> singleFaceList = new List<C3DBufferGeometry.Face> { face };
                                uvGroups.Add(singleFaceList);
                            }
                        }

                        // Apply UVs.--------------------------------
                        TextureInfo texInfo = null;
                        // Modes other than the four listed leave texInfo null.
                        // SetTextureToGeometryData then keeps the shape's existing index and
                        // attribute arrays.
                        if (attrs.Mode == UVMapperParams.UVMode.Projection) {
                            texInfo = ApplyUVs(attrs, toolShape, uvGroups);
                        } else if ((attrs.Mode == UVMapperParams.UVMode.Stretch)
                                || (attrs.Mode == UVMapperParams.UVMode.Dimension)
                                || (attrs.Mode == UVMapperParams.UVMode.Scale)) {
                            texInfo = ApplyDimOrStretchUVs(attrs, toolShape, uvGroups);
                        }

                        // Prepare sets.-----------------------------
                        int[] materialRanges = ComputeMaterialIndices(uvGroups);
                        geomsList.Add(toolShape);                        
                        postDatasList.Add(SetTextureToGeometryData(toolShape, attrs.Material,
                            materialRanges, texInfo));
                        // Hole extrapolation works on the data just built, so it sees the new
                        // material layout when it looks up a parent face's material.
                        if (attrs.Mode != UVMapperParams.UVMode.Projection) {
                            ExtrapolateHoleUVs(postDatasList[postDatasList.Count - 1],
                                uvGroups, texInfo);
                        }
                    }
                }
            } else if (currentFaceSelection != null) {
                // Init keeps only faces of one geometry, so the container of the first face stands
                // for the whole selection. Each selected face becomes its own group, and coplanar
                // grouping is never applied on this path.
                ToolShape geom = (ToolShape)currentFaceSelection[0].Geometry.Container;
                preDatasList.Add(new C3DGeometryData(geom, true));

                List<List<C3DBufferGeometry.Face>> uvGroups =
                    new List<List<C3DBufferGeometry.Face>>();
                int s = currentFaceSelection.Count;
                for (int i = 0; i < s; i++) {
                    C3DBufferGeometry.Face face = currentFaceSelection[i];
                    List<C3DBufferGeometry.Face> singleFaceList =
                        new List<C3DBufferGeometry.Face> { face };
                    uvGroups.Add(singleFaceList);
                }

                // Apply UVs.--------------------------------
                TextureInfo texInfo = null;
                if (attrs.Mode == UVMapperParams.UVMode.Projection) {
                    texInfo = ApplyUVs(attrs, geom, uvGroups);
                } else if ((attrs.Mode == UVMapperParams.UVMode.Stretch)
                    || (attrs.Mode == UVMapperParams.UVMode.Dimension)
                    || (attrs.Mode == UVMapperParams.UVMode.Scale)) {
                    texInfo = ApplyDimOrStretchUVs(attrs, geom, uvGroups);
                }

                // Prepare sets.-----------------------------
                int[] materialRanges = ComputeMaterialIndices(uvGroups);
                geomsList.Add(geom);
                postDatasList.Add(SetTextureToGeometryData(geom, attrs.Material,
                    materialRanges, texInfo));
                if (attrs.Mode != UVMapperParams.UVMode.Projection) {
                    ExtrapolateHoleUVs(postDatasList[postDatasList.Count - 1],
                        uvGroups, texInfo);
                }
            }

            // An empty selection gives three empty lists, which CommitSetTexture detects and does
            // not commit.
            SetTextureState setTexState = new SetTextureState(geomsList, preDatasList, postDatasList);
            CommitSetTexture(setTexState, attrs.Commit);
        }

        /// <summary>
        /// Linear scan over every face of every group. ExtrapolateHoleUVs uses it to tell whether a
        /// parent face is itself being textured in this pass.
        /// </summary>
        private static bool ContainsFaceIdx(List<List<C3DBufferGeometry.Face>> uvGroups, int faceIndex) {
            for (int i = 0; i < uvGroups.Count; i++) {
                List<C3DBufferGeometry.Face> list = uvGroups[i];
                for (int j = 0; j < list.Count; j++) {
                    if (list[j].Index == faceIndex) {
                        return true;
                    }
                }
            }
            return false;
        }

        //---------------------------

        // We will compute texture coordinates for UV wells (holes) and possibly other triangles
        // that meet certain conditions, all without having access to the original full
        // model information. To do this we will take advanting of the fact that the model
        // in a fully encoded holes (where the holy faces are explcitly marked) and that
        // hole-forming triangles are contiguous, that is, that there are no other triangles
        // between two triangles that are holes. We will use the texturing information of
        // triangles that are adjacent to a hole to approximate the texture coordinates
        // of that hole.
        // This solution is not perfect but is is fast and could minimize any artifacts.
        // A requirement is that UV walls are co-planar, i.e., that they have a common normal.
        private static void ExtrapolateHoleUVs(C3DGeometryData geomData, List<List<C3DBufferGeometry.Face>> uvGroups, TextureInfo texInfo) {
            // Wraps the freshly built data so faces can be read with the UVs just written. Data
            // with two or fewer face ranges has no hole range at index 2, so there is nothing to
            // extrapolate.
            C3DBufferGeometry geometry = new C3DBufferGeometry(geomData);
            if (geometry.Container.Faces.Length <= 2) {
                return;
            }
            // The hole range is kept so it can be put back after the loop. The HoleHelper built
            // from it answers which faces are holes of which outer face.
            int[] prevHolesRange = geometry.Container.Faces[2];
            C3DGeometryContainerUtils.HoleHelper helper = new C3DGeometryContainerUtils.HoleHelper(prevHolesRange);
            // Clear holes first!
            geometry.Container.Faces[2] = new int[] { -1 };
            // We may add new vertex coords to the UV array. Using a List rather than an array to store them.
            List<Vector2Df> newUvVectsList = new List<Vector2Df>();
            // Apply UVs.--------------------------------
            if (helper.HasHoles) {
                // Go over every face in a hole list.
                for (int i = 0; i < uvGroups.Count; i++) {
                    // Each face of each group collects source indices: its own holes and, when it
                    // is itself a hole, its parent and the parent's other holes. By parameter
                    // position, the group face is passed to ExtrapolateTexcoordsToFace as
                    // faceSource and each collected face as faceTarget. The collected faces are
                    // therefore the ones written, with coordinates taken from the group face's
                    // mapping.
                    List<C3DBufferGeometry.Face> list = uvGroups[i];
                    for (int j = 0; j < list.Count; j++) {
                        C3DBufferGeometry.Face face = list[j];
                        face = geometry.GetFace(face.Index); // get a fresh Face object (with latest UVs)
                        // Now, verify that the face has a parent or holes:
                        IntList holes = helper.GetHoles(face.Index);
                        // holes is a list of faces that face has as holes, if any
                        HashSet<int> faceSourceIndexes = new HashSet<int>();
                        // A face with no holes gets null here and contributes only sources related
                        // to its parent.
                        if (holes != null) {
                            for (int k = 0; k < holes.Count; k++) {
                                int holeIndex = holes[k];
                                faceSourceIndexes.Add(holeIndex);
                            }
                        }
                        // faceParent is the face that this face is a hole of, if any
                        int faceParent = helper.GetParentOuter(face.Index);
                        // -1 means the face is not a hole of any outer face.
                        if (faceParent != -1) {
                            // a wall must have at least one material
                            if (C3DMaterial.GetMaterialIndex(geomData.Faces[1], faceParent) == -1) {
                                // A hole whose parent has no material entry is skipped entirely,
                                // and the holes already collected for it are discarded with it.
                                continue;
                            }
                            // Now, check to see if the parent has a material (texture) mapped to it,
                            // in which case it must be added to the list it face source indexes
                            if (ContainsFaceIdx(uvGroups, faceParent) == false) {
                                // The parent is added only when it is not itself among the faces
                                // being textured, so a face mapped in this pass is not overwritten
                                // by extrapolation.
                                faceSourceIndexes.Add(faceParent);
                            }
                            // Also, is must be added the holes of the parent face (other than the current face).
                            // This is important to make sure symmetry is used.
                            IntList parentHoles = helper.GetHoles(faceParent);
                            // Leaving out the current face keeps it from being written from its
                            // own mapping.
                            for (int k = 0; k < parentHoles.Count; k++) {
                                int holeIndex = parentHoles[k];
                                if (holeIndex != face.Index) {
                                    faceSourceIndexes.Add(holeIndex);
                                }
                            }
                        }
                        // Now we have a list of faces to possibly use as a source of texture. In this
                        // attempt, we can use faces with materials and hole faces, w/ and w/o material.
                        foreach (int faceSourceIdx in faceSourceIndexes) {
                            // For each target vertex, project on source UV to get
                            // approximate UVs.
                            ExtrapolateTexcoordsToFace(
                                texInfo, newUvVectsList, face, geometry.GetFace(faceSourceIdx));
                        }
                    }
                }
            }
            // Restore geometry range for faces of holes
            geometry.Container.Faces[2] = prevHolesRange;
            // Modify the vertices as needed.
            if (newUvVectsList.Count > 0) {
                // New entries were given indices that start at the old uvs length divided by two,
                // so appending them in queue order makes those indices valid. Example: 12 floats
                // (6 UVs) and 2 queued entries grow the array to 16 floats, and the new entries
                // sit at indices 6 and 7.
                float[] newUVs = texInfo.uvs;
                texInfo.uvs = new float[texInfo.uvs.Length + newUvVectsList.Count * 2];
                Array.Copy(newUVs, 0, texInfo.uvs, 0, newUVs.Length);
                for (int i = 0; i < newUvVectsList.Count; i++) {
                    texInfo.uvs[newUVs.Length + i * 2] = newUvVectsList[i].c[0];
                    texInfo.uvs[newUVs.Length + i * 2 + 1] = newUvVectsList[i].c[1];
                }
                // Written only when entries were appended. Overwrites of existing entries went
                // straight into texInfo.uvs.
                geomData.VertexAttr[1] = texInfo.uvs;
            }
        }

        /// <summary>
        /// For each corner of faceTarget, asks faceSource's mapping for the texcoord at that
        /// corner's position through ExtrapolateTexcoord, and stores it in texInfo either as a new
        /// queued entry or over the existing one.
        /// </summary>
        private static void ExtrapolateTexcoordsToFace(TextureInfo texInfo,
            List<Vector2Df> newUvVectsList,
            C3DBufferGeometry.Face faceSource,
            C3DBufferGeometry.Face faceTarget) {
            for (int i = 0; i < faceTarget.VertexCount; i++) {
                C3DBufferGeometry.Vertex vertex = faceTarget.GetVertex(i);
                // Project position of vertex on plane of the parent face and bring
                // texture UV coordinates back onto the hole. This is assuming
                // that the two faces are coplanar, which they must be.

                // Get texcoords of vertex in source face
                Vector3Df newTexcoords = faceSource.ExtrapolateTexcoord(vertex.Position, null, -1);
                // Assign the texture coordinate to the target face's vertex.
                int texcoordInx = texInfo.uvInds[faceTarget.FirstEdgeIndex + i];
                // An index of 0 is taken to mean the corner has no texcoord yet, matching the
                // placeholder slot 0 that the UV builders create when a shape had no UV channel.
                // The new index counts the entries already in uvs plus those queued: 10 floats and
                // 3 queued entries give 5 + 3 = 8.
                if (texcoordInx == 0) {
                    // If target vertex has no texcoord, assign new vertex.
                    texInfo.uvInds[faceTarget.FirstEdgeIndex + i] = texInfo.uvs.Length / 2 + newUvVectsList.Count;
                    newUvVectsList.Add(new Vector2Df(newTexcoords.c[0], newTexcoords.c[1]));
                } else {
                    // If target vertex already has texcoord, encode new UVs in array.
                    texInfo.uvs[texcoordInx * 2] = newTexcoords.c[0];
                    // Writing into an existing index changes every corner that refers to that
                    // entry, not just this one.
                    texInfo.uvs[texcoordInx * 2 + 1] = newTexcoords.c[1];
                    // In any case, leave target vertex alone.
                }
            }
        }

        /// <summary>
        /// Greedy grouping: each face joins the first group whose seed face, the first face added
        /// to it, is coplanar within the tolerances, and otherwise starts a new group. Groups are
        /// shared across all shapes in geoms. Example: for faces 0, 1 and 2, where 1 is coplanar
        /// with 0 and 2 is not, the result is [0, 1] and [2], and a later face is never compared
        /// with face 1. A shape with no faces adds nothing.
        /// </summary>
        internal static List<List<C3DBufferGeometry.Face>> GroupCoplanarFaces(ISet<ToolShape> geoms) {
            // Set tolerance for co-planarity of faces in a group.
            float groupingAngleTol = COPLANARITY_ANGLE_TOLERANCE_DEGREE;
            float groupingAngleTolRad = (float)(Math.PI * groupingAngleTol / 180.0);
            float groupingPlDistTolMeters = COPLANARITY_OFFSET_TOLERANCE;
            List<List<C3DBufferGeometry.Face>> uvGroups = new List<List<C3DBufferGeometry.Face>>();
            foreach (ToolShape geom in geoms) {
                int faceCount = geom.FaceCount;
                // Consume the first face in the pool and put into a new group
                C3DBufferGeometry.Face face0 = null;
                int face0Idx = -1;
                if (faceCount > 0) {
                    C3DBufferGeometry.Face face = geom.GetFace(0);
                    face0Idx = 0;
                    face0 = face;
                }
                if (face0 != null) {
                    uvGroups.Add(new List<C3DBufferGeometry.Face>());
                    uvGroups[uvGroups.Count - 1].Add(face0);
                    // Try placing each face in an existing group.
                    for (int i = face0Idx + 1; i < faceCount; i++) {
                        C3DBufferGeometry.Face face = geom.GetFace(i);
                        // If no group can take it, create a new one.
                        C3DBufferGeometry.Face lastFace = null;
                        for (int j = 0; j < uvGroups.Count; j++) {
                            // Test the first face of this group for coplanarity.
                            if (uvGroups[j][0].IsCoplanar(face, groupingAngleTolRad, groupingPlDistTolMeters)) {
                                uvGroups[j].Add(lastFace = face);
                                break;
                            }
                        }
                        if (lastFace == null) {
                            uvGroups.Add(new List<C3DBufferGeometry.Face> { face });
                        }
                    }
                }
            }
            return uvGroups;
        }

        //---------------------------

        private static int[] ComputeMaterialIndices(List<List<C3DBufferGeometry.Face>> uvGroups) {
            int count = 0;
            foreach (List<C3DBufferGeometry.Face> uvGroup in uvGroups) {
                count += uvGroup.Count;
            }
            int[] inds = new int[count];
            int c = 0;
            foreach (List<C3DBufferGeometry.Face> uvGroup in uvGroups) {
                foreach (C3DBufferGeometry.Face face4Uv in uvGroup) {
                    inds[c++] = face4Uv.Index;
                }
            }
            Array.Sort(inds);
            IntList facesMapped = new IntList();
            c = 0;
            for (; c < inds.Length; c++) {
                int index = inds[c];
                // Moves c to the last value of the current run of consecutive indices. The outer
                // loop's increment then steps past it to the next run.
                for (; c < inds.Length - 1 && inds[c] + 1 == inds[c + 1]; c++) { }
                int outdex = inds[c];
                facesMapped.Add(index);
                facesMapped.Add(outdex);
            }
            return facesMapped.ToArray();
        }

        /// <summary>
        /// Builds UVs for the Stretch, Dimension and Scale modes in a frame laid on each group's
        /// plane. For each group it picks a reference point and in-plane axes, then projects all
        /// corners to get a bounding box. It derives one texture repeat as two edge vectors, which
        /// may be rotated, resized and flipped, and measures each corner against them from an
        /// alignment point. New entries go after the existing ones, and Cleanup compacts the
        /// result.
        /// </summary>
        private static TextureInfo ApplyDimOrStretchUVs(UVMapperParams attrs,
            ToolShape geom, List<List<C3DBufferGeometry.Face>> uvGroups) {
            UVMapperParams.UVMode mode = attrs.Mode;
            GeometryOperator op = new GeometryOperator(geom);
            float[][] vAttrs = geom.VertexAttr;
            float[] oldUVs;
            int[][] oldInds = geom.Indices;
            int[] oldVertexInds = oldInds[0];
            int[] uvInds;
            int uvIndex;
            //------------
            if (oldInds.Length > 1) {
                uvInds = ArrayUtilities.CopyOf(oldInds[1], oldInds[1].Length);
                oldUVs = vAttrs[1];
                uvIndex = oldUVs.Length / 2;
            } else {
                uvInds = new int[oldVertexInds.Length];
                oldUVs = new float[2];
                uvIndex = 1;
            }
            //------------
            // We may add new vertex UV coords to the array, which is of float type.
            // Using a List rather than an array to store them.
            List<Vector2Df> newUvVectsList = new List<Vector2Df>();
            //------------
            // For every coplanar group (list) of faces.
            for (int i = 0; i < uvGroups.Count; i++) {
                List<C3DBufferGeometry.Face> list = uvGroups[i];
                C3DBufferGeometry.Face face0 = list[0];
                // The origin of the plane frame is the first vertex of face0's lowest edge, as
                // GeometryOperator reports it.
                Vector3Df refVertex = op.GetLowestEdge(face0.Index).GetVertex(0).Position;
                // Find the face with the lowest centroid.
                int refFaceIdx = -1;
                float minCtrVal = float.MaxValue;
                // The face with the smallest centroid Y wins, and ties keep the earlier face. Its
                // lowest edge sets the x-axis whenever the edge direction is used.
                for (int j = 0; j < list.Count; j++) {
                    Vector3Df ctr = list[j].Centroid;
                    if (ctr.c[1] < minCtrVal) {
                        minCtrVal = ctr.c[1];
                        refFaceIdx = j;
                    }
                }
                C3DBufferGeometry.Face refFace = list[refFaceIdx];
                // Compute the x-axis.
                Vector3Df xAxis;
                if (attrs.AlignmentReference == UVMapperParams.UVAlignmentRef.Object) {
                    // Crossing world up with the normal gives a horizontal direction in the plane.
                    // For a face whose normal is parallel to up, such as a floor, the product is
                    // near zero and the lowest edge direction is used instead.
                    xAxis = new Vector3Df(0, 1, 0).Cross(face0.Normal, null);
                    if (xAxis.Length >= 0.0001f) {
                        xAxis.Normalize();
                    } else {
                        xAxis = op.GetLowestEdgeDirVect(refFace.Index).Normalize();
                    }
                } else {
                    xAxis = op.GetLowestEdgeDirVect(refFace.Index).Normalize();
                }
                // Compute the y-axis.
                Vector3Df zAxis = face0.Normal;
                // A zero-length normal would make the cross product zero. The fallback keeps yAxis
                // defined.
                if (zAxis.Length == 0) {
                    zAxis.Set(1, 0, 0);
                }
                // yAxis is the normal crossed with xAxis, so it is the second direction in the
                // face plane.
                Vector3Df yAxis = zAxis.Cross(xAxis, null);
                // Project all the vertices in the face.
                float minX = float.MaxValue, minY = float.MaxValue,
                    maxX = float.MinValue, maxY = float.MinValue;
                Vector2Df[][] uvVectsArr = new Vector2Df[list.Count][];
                // First pass: coordinates relative to refVertex, used only to find the group's
                // bounding box. The second pass replaces these arrays.
                for (int j = 0; j < list.Count; j++) {
                    C3DBufferGeometry.Face face = list[j];
                    List<Vector3Df> vertices = face.VerticesList;
                    int vertCount = face.VertexCount;
                    Vector2Df[] uvVectsArrPerFace = uvVectsArr[j] = new Vector2Df[vertCount];
                    for (int v = 0; v < vertCount; v++) {
                        Vector3Df pos = vertices[v].Sub(refVertex, null);
                        float newX = pos.DirectionalComponent(xAxis);
                        float newY = pos.DirectionalComponent(yAxis);
                        uvVectsArrPerFace[v] = new Vector2Df(newX, newY);
                        if (newX < minX) {
                            minX = newX;
                        }
                        if (newX > maxX) {
                            maxX = newX;
                        }
                        if (newY < minY) {
                            minY = newY;
                        }
                        if (newY > maxY) {
                            maxY = newY;
                        }
                    }
                }
                // Read it from the drop-downs in the attrs.
                bool flipH = attrs.FlipH;
                bool flipV = attrs.FlipV;
                // The angle is negated before it reaches rotatedPoint below.
                float rotDegrees = -attrs.rotationDeg;
                float rotRad = (float)MathUtilities.ToRadians(rotDegrees);
                //
                UVMapperParams.UVAlignment alignment = attrs.Alignment;
                // Alignment position in the group of faces BB.
                float refX = 0, refY = 0;
                // OR takes the box center. BL and TL take the left edge (minX) and the other
                // alignments the right. BL and BR take the bottom edge (minY) and the other
                // alignments the top.
                if (alignment == UVMapperParams.UVAlignment.OR) {
                    refX = minX + (maxX - minX) / 2;
                    refY = minY + (maxY - minY) / 2;
                } else {
                    refX = (alignment == UVMapperParams.UVAlignment.BL ||
                        alignment == UVMapperParams.UVAlignment.TL) ?
                        minX : maxX;
                    refY = (alignment == UVMapperParams.UVAlignment.BL ||
                        alignment == UVMapperParams.UVAlignment.BR) ?
                        minY : maxY;
                }
                // Alignment in 3D space.
                Vector3Df alignPt = refVertex.Add(xAxis.Mul(refX)).Add(yAxis.Mul(refY));
                // Size values.
                float szW = maxX - minX;
                float szH = maxY - minY;
                // Vector computations.
                float repH = 0, repV = 0, scaleMin = 1;
                // Stretch and Scale use the requested repeat counts directly. Dimension divides
                // box size by tile size, and snapping rounds to the nearest whole count with a
                // minimum of 1. A 10 m wide box with Width 3 gives 3.33, snapped to 3. With Width
                // 30 it gives 0.33, snapped to 1.
                if (mode == UVMapperParams.UVMode.Stretch || mode == UVMapperParams.UVMode.Scale) {
                    repH = attrs.RepeatsH;
                    repV = attrs.RepeatsV;
                } else {
                    repH = szW / attrs.Width;
                    repV = szH / attrs.Height;
                    if (attrs.WidthSnaps) {
                        if (repH >= 1)
                            repH = (int)(repH + 0.5f);
                        else
                            repH = 1;
                    }
                    if (attrs.HeightSnaps) {
                        if (repV >= 1)
                            repV = (int)(repV + 0.5f);
                        else
                            repV = 1;
                    }
                }
                // scaleH and scaleV are the size of one repeat along each axis. With szW 10 and
                // repH 3, one repeat is about 3.33 wide.
                float scaleH = szW / repH;
                float scaleV = szH / repV;
                // Scale with center alignment makes both repeat sizes equal to the larger one. It
                // keeps the Height to Width ratio in scaleMin, which multiplies u below.
                if (mode == UVMapperParams.UVMode.Scale &&
                    alignment == UVMapperParams.UVAlignment.OR) {
                    scaleH = Math.Max(scaleH, scaleV);
                    scaleV = scaleH;
                    scaleMin = attrs.Height / attrs.Width;
                }
                Vector3Df h = xAxis.Mul(scaleH);
                Vector3Df vVec = yAxis.Mul(scaleV);
                // A line through the origin along the normal. rotatedPoint turns both repeat
                // vectors about it by rotRad, keeping them in the face plane.
                var line3d = new comlib::com.esri.texture.preparation.rectify.geom3D.Straight3Df(new ComVector(0, 0, 0), new ComVector(zAxis.c), true);
                Vector3Df rh = new Vector3Df(line3d.rotatedPoint(new ComVector(h.c), rotRad).c);
                Vector3Df rv = new Vector3Df(line3d.rotatedPoint(new ComVector(vVec.c), rotRad).c);
                // We don't distort the UVs max size, so that holes don't disrupt
                // the texture pattern (in the repeat attributes).
                // So the UV will remain proportional and preserve their original
                // size. The u,v distortion is preformed just after the orijginal
                // processing.
                if (mode == UVMapperParams.UVMode.Stretch || mode == UVMapperParams.UVMode.Scale) {
                    // rlr is the ratio of the vertical to the horizontal repeat length. Each
                    // rotated vector is expressed in the plane axes, its x part is multiplied by
                    // rlr, the pair is brought to length rlm, and the x part is divided by rlr
                    // again. The pair is then rebuilt in 3D and replaces rh or rv before flipping.
                    float rln = h.Length, rlm = vVec.Length;
                    float rlr = rlm / rln;
                    float azimuthN = rh.DirectionalComponent(xAxis);
                    float elevationN = rh.DirectionalComponent(yAxis);
                    Vector2Df rhN = new Vector2Df(azimuthN, elevationN);
                    rhN.c[0] *= rlr;
                    rhN.ToLength(rlm, rhN);
                    rhN.c[0] /= rlr;
                    rh = (xAxis.Mul(rhN.c[0])).Add(yAxis.Mul(rhN.c[1]));
                    float azimuthM = rv.DirectionalComponent(xAxis);
                    float elevationM = rv.DirectionalComponent(yAxis);
                    Vector2Df rvM = new Vector2Df(azimuthM, elevationM);
                    rvM.c[0] *= rlr;
                    rvM.ToLength(rlm, rvM);
                    rvM.c[0] /= rlr;
                    rv = (xAxis.Mul(rvM.c[0])).Add(yAxis.Mul(rvM.c[1]));
                }
                // Now rh and rv contain u and v.
                //-------------------
                // Flip rh and rv.
                if (flipH) { rh.Negate(rh); }
                // Flipping negates rh or rv, which reverses the direction in which u or v grows
                // from alignPt.
                if (flipV) { rv.Negate(rv); }
                // For each face in the group, compute UV coords.
                for (int j = 0; j < list.Count; j++) {
                    C3DBufferGeometry.Face face = list[j];
                    List<Vector3Df> vertices = face.VerticesList;
                    int vertCount = face.VertexCount;
                    // The second pass overwrites uvVectsArr[j] with the final coordinates. These
                    // are measured from alignPt with DirectionalComponent against rh and rv, and
                    // shifted by OriginX and OriginY.
                    Vector2Df[] uvVectsArrPerFace = uvVectsArr[j] = new Vector2Df[vertCount];
                    //
                    for (int v = 0; v < vertCount; v++) {
                        Vector3Df pos = vertices[v].Sub(alignPt, null);
                        float newU = scaleMin * pos.DirectionalComponent(rh) + attrs.OriginX;
                        float newV = pos.DirectionalComponent(rv) + attrs.OriginY;
                        uvVectsArrPerFace[v] = new Vector2Df(newU, newV);
                    }
                }
                // Update the arrays that will be resued by the VBO geom.
                IntList oldVertexIndicesMapped = new IntList();
                IntList oldUvIndicesMapped = new IntList();
                for (int j = 0; j < list.Count; j++) {
                    Vector2Df[] uvVectsArrPerFace = uvVectsArr[j];
                    C3DBufferGeometry.Face face = list[j];
                    int startFaceEdgeIndIndex = face.FirstEdgeIndex;
                    int vertCount = face.VertexCount;
                    for (int v = 0; v < vertCount; v++) {
                        int indInd = startFaceEdgeIndIndex + v;
                        int oldVertIndex = oldVertexInds[indInd];
                        if (!oldVertexIndicesMapped.Contains(oldVertIndex)) {
                            oldVertexIndicesMapped.Add(oldVertIndex);
                            oldUvIndicesMapped.Add(uvIndex);
                            Vector2Df uvVect = uvVectsArrPerFace[v];
                            newUvVectsList.Add(uvVect);
                            uvInds[indInd] = uvIndex;
                            uvIndex++;
                        } else {
                            int indOfVertInd = oldVertexIndicesMapped.IndexOf(oldVertIndex);
                            int uvIndForVert = oldUvIndicesMapped[indOfVertInd];
                            uvInds[indInd] = uvIndForVert;
                        }
                    }
                }
            }
            // Copy back the UVs.
            float[] newUVs = new float[oldUVs.Length + 2 * newUvVectsList.Count];
            Array.Copy(oldUVs, 0, newUVs, 0, oldUVs.Length);
            for (int i = 0; i < newUvVectsList.Count; i++) {
                Vector2Df uv = newUvVectsList[i];
                newUVs[oldUVs.Length + 2 * i] = uv.c[0];
                newUVs[oldUVs.Length + 2 * i + 1] = uv.c[1];
            }
            oldUVs = newUVs;
            // Rerturn the changed info
            TextureInfo texData = new TextureInfo(uvInds, oldUVs);
            // Drops entries no corner refers to, such as old coordinates of corners that were just
            // remapped, and renumbers the rest.
            texData.Cleanup();
            return texData;
        }

        /// <summary>
        /// Follows the same steps as ApplyDimOrStretchUVs, with different per-mode handling.
        /// Projection replaces the plane frame with world X and negated Z, a top-down planar
        /// projection. The other modes move the group's box to the origin, flip inside the box and
        /// scale by repeat counts. Within this class it is called only for Projection mode.
        /// </summary>
        private TextureInfo ApplyUVs(UVMapperParams attrs, ToolShape geom,
            List<List<C3DBufferGeometry.Face>> uvGroups) {
            UVMapperParams.UVMode mode = attrs.Mode;
            GeometryOperator op = new GeometryOperator(geom);
            float[][] vAttrs = geom.VertexAttr;
            float[] oldUVs;
            int[][] oldInds = geom.Indices;
            int[] oldVertexInds = oldInds[0];
            int[] uvInds;
            int uvIndex;
            //------------
            if (oldInds.Length > 1) {
                // Same channel setup as in ApplyDimOrStretchUVs, including the placeholder slot 0
                // when there is no UV channel.
                uvInds = ArrayUtilities.CopyOf(oldInds[1], oldInds[1].Length);
                oldUVs = vAttrs[1];
                uvIndex = oldUVs.Length / 2;
            } else {
                uvInds = new int[oldVertexInds.Length];
                oldUVs = new float[2];
                uvIndex = 1;
            }
            //------------
            // We may add new vertex UV coords to the array, which is of float type.
            // Using a List rather than an array to store them.
            List<Vector2Df> newUvVectsList = new List<Vector2Df>();
            //------------
            // For every coplanar group (list) of faces.
            for (int i = 0; i < uvGroups.Count; i++) {
                List<C3DBufferGeometry.Face> list = uvGroups[i];
                C3DBufferGeometry.Face face0 = list[0];
                Vector3Df refVertex = op.GetLowestEdge(face0.Index).GetVertex(0).Position;
                // Find the face with the lowest centroid.
                int refFaceIdx = -1;
                float minCtrVal = float.MaxValue;
                for (int j = 0; j < list.Count; j++) {
                    Vector3Df ctr = list[j].Centroid;
                    if (ctr.c[1] < minCtrVal) {
                        minCtrVal = ctr.c[1];
                        refFaceIdx = j;
                    }
                }
                C3DBufferGeometry.Face refFace = list[refFaceIdx];
                // Compute the x-axis.
                Vector3Df xAxis = attrs.AlignmentReference == UVMapperParams.UVAlignmentRef.Object ?
                    new Vector3Df(0, 1, 0).Cross(face0.Normal, null) :
                    op.GetLowestEdgeDirVect(refFace.Index).Normalize();
                // Compute the y-axis.
                Vector3Df yAxis = face0.Normal.Cross(xAxis, null);
                // Projection overrides whichever axes were computed above, so the alignment
                // reference and face normal have no effect in that mode.
                if (mode == UVMapperParams.UVMode.Projection) {
                    xAxis = new Vector3Df(1, 0, 0);
                    yAxis = new Vector3Df(0, 0, -1);
                }
                // Project all the vertices in the face.
                float minX = float.MaxValue, minY = float.MaxValue,
                    maxX = float.MinValue, maxY = float.MinValue;
                Vector2Df[][] uvVectsArr = new Vector2Df[list.Count][];
                for (int j = 0; j < list.Count; j++) {
                    C3DBufferGeometry.Face face = list[j];
                    List<Vector3Df> vertices = face.VerticesList;
                    int vertCount = face.VertexCount;
                    Vector2Df[] uvVectsArrPerFace = uvVectsArr[j] = new Vector2Df[vertCount];
                    for (int v = 0; v < vertCount; v++) {
                        Vector3Df pos = vertices[v].Sub(refVertex, null);
                        float newX = pos.DirectionalComponent(xAxis);
                        float newY = pos.DirectionalComponent(yAxis);
                        uvVectsArrPerFace[v] = new Vector2Df(newX, newY);
                        if (newX < minX) {
                            minX = newX;
                        }
                        if (newX > maxX) {
                            maxX = newX;
                        }
                        if (newY < minY) {
                            minY = newY;
                        }
                        if (newY > maxY) {
                            maxY = newY;
                        }
                    }
                }
                // Read it from the drop-downs in the attrs.
                bool flipH = attrs.FlipH;
                bool flipV = attrs.FlipV;
                UVMapperParams.UVAlignment alignment = attrs.Alignment;
                // Compute max and min u-v all around the group of faces
                Vector2Df uvRef = new Vector2Df(minX, minY);
                float recW = maxX - minX;
                float recH = maxY - minY;
                float bbszX = recW;
                float bbszY = recH;
                //------------------
                // THE ORIGINAL METHOD:
                // Drag the group of faces in Face UV coords space to the origin of UV,
                // so that it will simplify later computations.
                if (mode != UVMapperParams.UVMode.Projection) {
                    for (int j = 0; j < list.Count; j++) {
                        int vertCount = list[j].VertexCount;
                        Vector2Df[] uvVectsArrPerFace = uvVectsArr[j];
                        for (int v = 0; v < vertCount; v++) {
                            Vector2Df uv = uvVectsArrPerFace[v];
                            uv.Sub(uvRef, uv);
                        }
                    }
                    uvRef = new Vector2Df(0f, 0f);
                    // Translate to UV [0,0] if face wants to flip.
                    for (int j = 0; j < list.Count; j++) {
                        int vertCount = list[j].VertexCount;
                        Vector2Df[] uvVectsArrPerFace = uvVectsArr[j];
                        for (int v = 0; v < vertCount; v++) {
                            Vector2Df uv = uvVectsArrPerFace[v];
                            // Mirroring inside the box keeps coordinates within 0 to the box size.
                            // With a width of 4, a corner at 1 moves to 3.
                            if (flipH) { uv.c[0] = bbszX - uv.c[0]; }
                            if (flipV) { uv.c[1] = bbszY - uv.c[1]; }
                        }
                    }
                }
                //------------------
                // Compute scale and translation values.
                Vector2Df dimScale = new Vector2Df(1, 1);
                Vector2Df offset = new Vector2Df(0, 0);
                // Scaling maps the box onto repH by repV repeats, so u runs from 0 to repH. A
                // parity test on the alignment's integer value, XOR the user flip, decides whether
                // the offset moves back by the fractional part of the repeat count. For example,
                // repH 2.5 gives an offset of -0.5, so u runs from -0.5 to 2.
                if (mode == UVMapperParams.UVMode.Stretch || mode == UVMapperParams.UVMode.Scale) {
                    float repH = attrs.RepeatsH;
                    float repV = attrs.RepeatsV;
                    float fRepH = (int)repH;
                    float fRepV = (int)repV;
                    float newRepH = repH - fRepH;
                    float newRepV = repV - fRepV;
                    //
                    int ialign = (int)alignment;
                    // Scale.
                    float sclH = repH / bbszX;
                    float sclV = repV / bbszY;
                    dimScale = new Vector2Df(sclH, sclV);
                    // The original type of expression has the same odd symmetry.
                    bool opFlipH = (((8 - ialign) / 2 & 1) == 1) ^ flipH;
                    bool opFlipV = (((9 - ialign) / 2 & 1) == 1) ^ flipV;
                    float opWx = -newRepH;
                    float opHx = -newRepV;
                    offset = new Vector2Df(opFlipH ? opWx : 0, opFlipV ? opHx : 0);
                } else if (mode == UVMapperParams.UVMode.Dimension) {
                    // Compute scale such that each repetition matches the input dimensions.
                    // Scale.
                    float dx = attrs.Width;
                    float dy = attrs.Height;
                    bool widthSnaps = attrs.WidthSnaps;
                    bool heightSnaps = attrs.HeightSnaps;
                    // Repeats are box size over tile size, with the same snapping as in
                    // ApplyDimOrStretchUVs. The scale then fits that many repeats across the box,
                    // so a 10 m box with Width 3 snapped to 3 makes one repeat span 3.33.
                    float repH = bbszX / dx;
                    float repV = bbszY / dy;
                    if (widthSnaps) {
                        if (repH >= 1)
                            repH = (int)(repH + 0.5f);
                        else
                            repH = 1;
                    }
                    if (heightSnaps) {
                        if (repV >= 1)
                            repV = (int)(repV + 0.5f);
                        else
                            repV = 1;
                    }
                    float sclH = repH / bbszX;
                    float sclV = repV / bbszY;
                    dimScale = new Vector2Df(sclH, sclV);
                    float fRepH = (int)repH;
                    float fRepV = (int)repV;
                    float newRepH = repH - fRepH;
                    float newRepV = repV - fRepV;
                    int ialign = (int)alignment;
                    // The original type of expression has the same odd symmetry.
                    bool opFlipH = (((8 - ialign) / 2 & 1) == 1) ^ flipH;
                    bool opFlipV = (((9 - ialign) / 2 & 1) == 1) ^ flipV;
                    float opWx = -newRepH;
                    float opHx = -newRepV;
                    offset = new Vector2Df(opFlipH ? opWx : 0, opFlipV ? opHx : 0);
                } else if (mode == UVMapperParams.UVMode.Projection && georefBounds != null) {
                    // Compute offset such that absolute position is kept no
                    // matter what first triangle is selected when grouping faces
                    Vector3Df tlRef = new Vector3Df((float)georefBounds[0], 0, (float)georefBounds[1]);
                    // Get offset between current 0,0 and global 0,0
                    uvRef = new Vector2Df(tlRef.c[0], -tlRef.c[2]);
                    // alignRefUv ends up equal to alignRef, the reference vertex as (X, -Z).
                    // Adding it turns each corner's coordinates, which were relative to refVertex,
                    // into absolute (X, -Z) values taken from the world X and negated Z axes. The
                    // final step subtracts uvRef and divides by the extents. Example: bounds [100,
                    // 200, 50, 50] and a corner at X 125, Z 175 give u = (125 - 100) / 50 = 0.5
                    // and v = (200 - 175) / 50 = 0.5, whichever face seeded the group.
                    Vector2Df alignRef = new Vector2Df(refVertex.c[0], -refVertex.c[2]);
                    Vector2Df alignRefUv = alignRef.Sub(uvRef, null);
                    // Offset UV coords along this vector
                    alignRefUv.Add(uvRef, alignRefUv);
                    // Bring back to global 0,0
                    for (int j = 0; j < list.Count; j++) {
                        Vector2Df[] uvVectsArrPerFace = uvVectsArr[j];
                        int vertCount = list[j].VertexCount;
                        for (int v = 0; v < vertCount; v++) {
                            uvVectsArrPerFace[v].Add(alignRefUv, uvVectsArrPerFace[v]);
                        }
                    }
                    // One texture unit spans georefBounds[2] along X and georefBounds[3] along Z.
                    dimScale = new Vector2Df(1.0 / georefBounds[2], 1.0 / georefBounds[3]);
                    offset = new Vector2Df(0, 0);
                }
                //------------
                // Update the arrays that will be resued by the VBO geom.
                IntList oldVertexIndicesMapped = new IntList();
                IntList oldUvIndicesMapped = new IntList();
                for (int j = 0; j < list.Count; j++) {
                    Vector2Df[] uvVectsArrPerFace = uvVectsArr[j];
                    C3DBufferGeometry.Face face = list[j];
                    int startFaceEdgeIndIndex = face.FirstEdgeIndex;
                    int vertCount = face.VertexCount;
                    for (int v = 0; v < vertCount; v++) {
                        int indInd = startFaceEdgeIndIndex + v;
                        int oldVertIndex = oldVertexInds[indInd];
                        if (!oldVertexIndicesMapped.Contains(oldVertIndex)) {
                            oldVertexIndicesMapped.Add(oldVertIndex);
                            oldUvIndicesMapped.Add(uvIndex);
                            Vector2Df uvVect = uvVectsArrPerFace[v];
                            // Runs once per new entry, in place: subtract uvRef, multiply each
                            // axis by dimScale, then add offset.
                            uvVect.Sub(uvRef, uvVect).DimMult(dimScale).Add(offset, uvVect);
                            newUvVectsList.Add(uvVect);
                            uvInds[indInd] = uvIndex;

                            uvIndex++;
                        } else {
                            int indOfVertInd = oldVertexIndicesMapped.IndexOf(oldVertIndex);
                            int uvIndForVert = oldUvIndicesMapped[indOfVertInd];
                            uvInds[indInd] = uvIndForVert;
                        }
                    }
                }
            }
            // Copy back the UVs.
            float[] newUVs = new float[oldUVs.Length + 2 * newUvVectsList.Count];
            Array.Copy(oldUVs, 0, newUVs, 0, oldUVs.Length);
            for (int i = 0; i < newUvVectsList.Count; i++) {
                Vector2Df uv = newUvVectsList[i];
                newUVs[oldUVs.Length + 2 * i] = uv.c[0];
                newUVs[oldUVs.Length + 2 * i + 1] = uv.c[1];
            }
            oldUVs = newUVs;
            // Rerturn the changed info
            TextureInfo texData = new TextureInfo(uvInds, oldUVs);
            // Compacts the array as in ApplyDimOrStretchUVs.
            texData.Cleanup();
            return texData;
        }

        // Simple container class.
        internal sealed class TextureInfo {

            /// <summary>
            /// One UV index per face corner, parallel to the shape's position index array.
            /// </summary>
            internal int[] uvInds;
            /// <summary>
            /// Flat pairs: entry k has u at 2k and v at 2k + 1.
            /// </summary>
            internal float[] uvs;

            internal TextureInfo(int[] uvInds, float[] uvs) {
                this.uvInds = uvInds;
                this.uvs = uvs;
            }

            /// <summary>
            /// Keeps only the entries some corner refers to, in their original order, and renumbers
            /// the indices to close the gaps. Example: indices using 0, 3, 4 and 7 map to 0, 1, 2
            /// and 3, and the array shrinks to four entries. It expects at least one index, and
            /// every index must address an entry in uvs.
            /// </summary>
            internal void Cleanup() {
                // Remove duplicated entries.
                HashSet<int> occurences = new HashSet<int>();
                for (int i = 0; i < uvInds.Length; i++) {
                    occurences.Add(uvInds[i]);
                }
                int[] sorted = occurences.ToArray();
                int[] arrRanks = new int[sorted.Length];
                for (int i = 0; i < sorted.Length; i++) {
                    arrRanks[i] = sorted[i];
                }
                Array.Sort(arrRanks);
                List<Vector2Df> nuvs = new List<Vector2Df>();
                foreach (int rank in arrRanks) {
                    nuvs.Add(new Vector2Df(uvs[2 * rank], uvs[2 * rank + 1]));
                }
                // gradSel maps each used old index to its new one. gradGap counts the unused
                // indices below the current one: for 3 with only 0 used before it, the gap is 2,
                // which gives 1.
                int gradMax = arrRanks[arrRanks.Length - 1] + 1;
                int[] gradSel = new int[gradMax];
                int gradGap = 0, gradPrev = -1;
                for (int i = 0; i < arrRanks.Length; i++) {
                    int rank = arrRanks[i];
                    gradGap += rank - gradPrev - 1;
                    gradSel[rank] = rank - gradGap;
                    gradPrev = rank;
                }
                for (int i = 0; i < uvInds.Length; i++) {
                    uvInds[i] = gradSel[uvInds[i]];
                }
                uvs = new float[2 * arrRanks.Length];
                for (int i = 0; i < nuvs.Count; i++) {
                    Vector2Df uv = nuvs[i];
                    uvs[2 * i] = uv.c[0];
                    uvs[2 * i + 1] = uv.c[1];
                }
            }

            /// <summary>
            /// Lists every index and every UV pair. It reads the first index directly, so uvInds
            /// must not be empty.
            /// </summary>
            public override String ToString() {
                string str = "TextureInfo{\n";
                str += "  uvInds:  " + uvInds[0];
                for (int i = 1; i < uvInds.Length; i++) {
                    str += ", " + uvInds[i];
                }
                str += "\n  uvs:\n";
                for (int i = 0; i < uvs.Length / 2; i++) {
                    str += "    ( " + uvs[2 * i] + ", " + uvs[2 * i + 1] + " )\n";
                }
                str += "}\n";
                return str;
            }
        }

        // TEXTURE STATE CLASSES.-----------------------------------------------------

        internal sealed class SetTextureState {
            // MUST use Lists and not arrays for these three!
            internal List<ToolShape> geoms;
            internal List<C3DGeometryData> preDatas;
            internal List<C3DGeometryData> postDatas;

            /// <summary>
            /// Holds each shape's geometry data from before and after texturing. The three lists
            /// are indexed together, so the same position in each refers to the same shape.
            /// </summary>
            internal SetTextureState(List<ToolShape> geoms,
                List<C3DGeometryData> preDatas, List<C3DGeometryData> postDatas) {
                this.geoms = geoms;
                this.preDatas = preDatas;
                this.postDatas = postDatas;
            }

            /// <summary>
            /// Restores every shape from the snapshot taken before texturing, in list order.
            /// </summary>
            internal void Undo() {
                for (int i = 0; i < geoms.Count; i++) {
                    C3DGeometryData geomData = preDatas[i];
                    geoms[i].Set(geomData, true);
                }
            }

            /// <summary>
            /// Reapplies the textured data, so a redo needs no recomputation.
            /// </summary>
            internal void Do() {
                for (int i = 0; i < geoms.Count; i++) {
                    C3DGeometryData geomData = postDatas[i];
                    geoms[i].Set(geomData, true);
                }
            }

            /// <summary>
            /// AssignSelection adds to all three lists for each shape it handles, so they become
            /// empty together.
            /// </summary>
            internal bool IsEmpty {
                get { return (geoms.Count == 0) && (preDatas.Count == 0) &&
                            (postDatas.Count == 0); }
            }

            /// <summary>
            /// Lists the material ids before and after for each shape in order. The loops run to
            /// geoms.Count, which relies on the lists being parallel.
            /// </summary>
            internal string ParamString() {
                string str = "PRE:";
                for (int i = 0; i < geoms.Count; i++) {
                    foreach (C3DMaterial mat in preDatas[i].Materials) {
                        str += " " + mat.Id;
                    }
                }
                str += " | POST:";
                for (int i = 0; i < geoms.Count; i++) {
                    foreach (C3DMaterial mat in postDatas[i].Materials) {
                        str += " " + mat.Id;
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Adapts a SetTextureState to the editor's operation history. Both directions return this
        /// same object.
        /// </summary>
        internal sealed class SetMaterialState : AbstractShapeOperationState {

            internal readonly SetTextureState state;

            internal SetMaterialState(SetTextureState state) { this.state = state; }

            internal override AbstractShapeOperationState UndoInternal() {
                state.Undo();
                return this;
            }
            internal override AbstractShapeOperationState DoInternal() {
                state.Do();
                return this;
            }

            internal override string ParamString() {
                return state.ParamString();
            }
        }

        //--------------------------------------------------

        internal double[] SetGeorefBounds { set => georefBounds = value; }

        //--------------------------------------------------

        internal void Init(ICollection<ISelectable> selection) {
            // Faces take priority: if the selection holds any faces, the whole shapes in it are
            // ignored. Only faces whose Geometry is the same object as the first face's are kept,
            // so a face selection spread over several geometries is cut down to one.
            IdentityHashSet<ToolShape> geoms = new IdentityHashSet<ToolShape>();
            currentFaceSelection = new List<C3DBufferGeometry.Face>();
            foreach (ISelectable selectable in selection) {
                C3DBufferGeometry.Face face = selectable as C3DBufferGeometry.Face;
                if (face != null) {
                    if (currentFaceSelection.Count == 0 ||
                        currentFaceSelection[0].Geometry == face.Geometry) {
                        currentFaceSelection.Add(face);
                    }
                }
            }
            if (currentFaceSelection.Count > 0) {
                this.currentGeometriesSelection = null;
                return;
            }
            // Shapes are gathered in an identity set, so an object selected twice is textured
            // once.
            foreach (ISelectable selectable in selection) {
                ToolShape geom = selectable as ToolShape;
                if (geom != null) {
                    geoms.Add(geom);
                }
            }
            IdentityHashSet<IC3DSuperGeometryContainer> currentGeometriesSelection =
                new IdentityHashSet<IC3DSuperGeometryContainer>();
            foreach (ToolShape geom in geoms) {
                if (geom != null) {
                    currentGeometriesSelection.Add(geom);
                }
            }
            this.currentGeometriesSelection = currentGeometriesSelection;
            this.currentFaceSelection = null;
        }

        /// <summary>
        /// An empty state means nothing was selected or no selected item was a ToolShape. Such a
        /// state is not committed.
        /// </summary>
        internal void CommitSetTexture(SetTextureState setTexState, CommitType commit) {
            if (setTexState.IsEmpty) {
                return;
            }
            // The commit type is passed unchanged to the editor state.
            est.Commit(new SetMaterialState(setTexState), commit);
        }

        /// <summary>
        /// Builds the new data for one shape. It first assigns the material to the given face
        /// ranges, then replaces the UV indices and coordinates with those in uvsAndInds. A null
        /// uvsAndInds keeps the shape's index and attribute arrays, and a null material keeps the
        /// material layout.
        /// </summary>
        internal static C3DGeometryData SetTextureToGeometryData(ToolShape geom,
            C3DMaterial material, int[] materialRanges, TextureInfo uvsAndInds) {
            if (geom == null) {
                return null;
            }

            C3DGeometryData geomData = new C3DGeometryData(geom, false);

            // Do not forget to keep the current materials.
            if (material != null)
                WriteMaterialToGeometryData(geom, material, materialRanges, geomData);

            // Phase II : writing a new geomData.

            int[][] newInds = geom.Indices;
            // Only channel 0 is kept next to the new UV channel, so any channel past index 1 is
            // not carried over. The attribute arrays below follow the same rule.
            if (uvsAndInds != null) {
                int[] inds = newInds[0];
                newInds = new int[][] { inds, uvsAndInds.uvInds };
            }
            float[][] newVAttrs = geom.VertexAttr;
            if (uvsAndInds != null) {
                float[] attrs = newVAttrs[0];
                newVAttrs = new float[][] { attrs, uvsAndInds.uvs };
            }

            // Faces and Materials are read back from geomData, so the layout written by
            // WriteMaterialToGeometryData survives this Set.
            geomData.Set(newVAttrs, newInds, geomData.Faces, geomData.Materials);

            return geomData;
        }

        /// <summary>
        /// Faces[1] lists, for each material, the first face it covers, so material i runs from its
        /// entry up to the next one. This method expands that into one material index per face and
        /// gives the faces in the inclusive ranges the new material, which is appended after the
        /// old ones. It then compresses the result back into runs. Example: 6 faces, starts [0, 3]
        /// for A and B, and the range [2, 4] give per-face 0, 0, 2, 2, 2, 1, so the starts become
        /// [0, 2, 5] with materials A, new, B.
        /// </summary>
        internal static void WriteMaterialToGeometryData(ToolShape geom, C3DMaterial newMaterial,
            int[] newMaterialRanges, C3DGeometryData geomData) {

            int[] perFaceMatInds = new int[geom.FaceCount];
            int[] oldMatInds = geom.Faces[1];
            for (int i = 0; i < oldMatInds.Length; i++) {
                int start = oldMatInds[i];
                int end = (i < (oldMatInds.Length - 1)) ? oldMatInds[i + 1] :
                    perFaceMatInds.Length;
                // Clamps a start list that reaches past the face count. Faces before the first
                // start keep material 0.
                if (end > perFaceMatInds.Length) {
                    end = perFaceMatInds.Length;
                }
                for (int j = start; j < end; j++) {
                    perFaceMatInds[j] = i;
                }
            }
            for (int i = 0; i < newMaterialRanges.Length / 2; i++) {
                int startInd = newMaterialRanges[2 * i],
                    endInd = newMaterialRanges[2 * i + 1];
                for (int j = startInd; j <= endInd; j++) {
                    // oldMatInds.Length is the index of the new material in newMats, which assumes
                    // one old material per start entry.
                    perFaceMatInds[j] = oldMatInds.Length;
                }
            }

            // Add to the material array.
            C3DMaterial[] newMats = ArrayUtilities.CopyOf(geom.Materials,
                geom.Materials.Length + 1);
            newMats[newMats.Length - 1] = newMaterial;

            IntList indexList = new IntList();
            List<C3DMaterial> newMats2 = new List<C3DMaterial>();
            int faceIdx = 0;
            // Each run of equal material indices becomes one start index and one material. Old
            // materials no longer used by any face drop out, and one material can appear in
            // several runs.
            while (faceIdx < perFaceMatInds.Length) {
                indexList.Add(faceIdx);
                int newMatIndexForFace = perFaceMatInds[faceIdx];
                newMats2.Add(newMats[newMatIndexForFace]);
                // Skip triangles in a row having the same mat.
                do {
                    faceIdx++;
                } while (faceIdx < perFaceMatInds.Length &&
                    perFaceMatInds[faceIdx] == newMatIndexForFace);
            }
            int[] newFaceIndices = indexList.ToArray();
            C3DMaterial[] newMats4 = newMats2.ToArray();
            geomData.SetMaterialsAndFaces(newFaceIndices, newMats4);
        }
    }
}
