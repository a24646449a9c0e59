/*
 * Deletes a selection of whole shapes, faces, edges and vertices as one undoable step. The
 * constructor sorts the selection: whole ToolShapes go into objects, while faces, edges and
 * vertices are grouped by owning shape into a Components record, which snapshots that shape's
 * geometry when the record is created. For each shape not deleted whole, DeleteComponents works
 * from that snapshot to build reduced vertex, index, count, material and hole arrays, or reports
 * that no face is left, in which case the shape moves into objects instead. DoInternal then takes
 * the shapes in objects out of the scene and writes the new arrays into the remaining shapes.
 * UndoInternal reverses both, using the objects set and the snapshots.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.util;
using com.esri.tool;

namespace com.esri.shape
{
    /// <summary>
    ///     Action class, that is used if one selects edges, vertices or faces and performs a
    ///     tool menu (context menu) action: Delete.
    /// </summary>
    internal sealed class DeleteSelectionState : AbstractShapeOperationState
    {
        /// <summary>
        /// One Components record per shape that has selected parts and survives the delete, with
        /// shapes compared by identity; once the constructor finishes, every remaining entry holds
        /// precomputed new geometry.
        /// </summary>
        private readonly Dictionary<ToolShape, Components> components = new IdentityHashMap<ToolShape, Components>();

        /// <summary>
        /// Editor whose ModifyScene call takes the shapes in objects out of the scene and puts them
        /// back.
        /// </summary>
        private readonly Editor3DState est;

        /// <summary>
        ///     Contains all <code>ToolShape</code>s, that have to be removed or get new geometric data in the scene.
        /// </summary>
        private readonly IdentityHashSet<ToolShape> objects = new IdentityHashSet<ToolShape>();

        /// <summary>
        ///     Create a new action of DELETE type.
        /// </summary>
        /// <param name="est">the 3D editor inside the viewer</param>
        /// <param name="selection">the selected objects</param>
        internal DeleteSelectionState(Editor3DState est, ICollection<ISelectable> selection)
        {
            this.est = est;

            // Whole shapes are collected first; component entries for these same shapes are
            // dropped further down, since deleting the shape covers them.
            foreach (ISelectable s in selection)
            {
                if (s is ToolShape toolShape)
                {
                    Add(toolShape);
                }
            }
            foreach (ISelectable s1 in selection)
            {
                if (s1 is IC3DComponentObject co)
                {
                    Add(co);
                }
            }
            // A shape also selected as a whole needs no partial edit. Otherwise DeleteComponents
            // fills in the new geometry, and a true result (no face survives) turns the partial
            // edit into deleting the whole shape. Entries are dropped through the remove
            // enumerator so the map can shrink while it is walked.
            components.ForEachWithRemoveEnumerator(r =>
                {
                    KeyValuePair<ToolShape, Components> kvp = r.Current;
                    ToolShape shape = kvp.Key;
                    Components comp = kvp.Value;
                    if (objects.Contains(shape))
                    {
                        r.Remove();
                    }
                    else if (DeleteComponents(shape, comp))
                    {
                        r.Remove();
                        Add(shape);
                    }
                }
            );
        }

        private void Add(ToolShape lo)
        {
            objects.Add(lo);
        }

        /// <summary>
        /// Groups a selected face, edge or vertex under its owning shape. The Components record,
        /// and with it the geometry snapshot, is created only for the first component of each
        /// shape. Components whose owner is not a ToolShape are ignored.
        /// </summary>
        private void Add(IC3DComponentObject o)
        {
            IC3DMutableObject lo = o.SuperObject;
            if (!(lo is ToolShape))
            {
                return; // Must not happen
            }
            ToolShape shape = (ToolShape) lo;
            Components comp = components.GetValueOrNull(shape);
            if (comp == null)
            {
                comp = new Components(shape);
                components[shape] = comp;
            }
            comp.components.Add(o);
        }

        /// <summary>
        /// Puts the deleted shapes back and resets each edited shape to the snapshot taken before
        /// any change; returns this same instance.
        /// </summary>
        internal override AbstractShapeOperationState UndoInternal()
        {
            est.ModifyScene(objects, null, false);
            foreach (KeyValuePair<ToolShape, Components> kvp in components)
            {
                ToolShape shape = kvp.Key;
                C3DGeometryData oldData = kvp.Value.oldData;
                shape.Set(oldData, false);
            }
            return this;
        }

        /// <summary>
        /// Textured shapes need the longer overload, which also carries texture coordinates,
        /// texture indices, material ranges and materials.
        /// </summary>
        internal override AbstractShapeOperationState DoInternal()
        {
            est.ModifyScene(null, objects, false);
            foreach (KeyValuePair<ToolShape, Components> kvp in components)
            {
                ToolShape shape = kvp.Key;
                Components comp = kvp.Value;
                if (!shape.HasTextures)
                {
                    shape.Set(comp.newVertices, comp.newIndices, comp.newCounts, comp.newHoles);
                }
                else
                {
                    shape.Set(comp.newVertices, comp.newTexcoords, comp.newIndices, comp.newIndicesTxc,
                        comp.newCounts, comp.newHoles, comp.newMat2Face, comp.newMaterials);
                }
            }
            return this;
        }

        /// <summary>
        /// Computes the geometry of shape after removing its selected components, reading only the
        /// snapshot oldData. Selected faces are dropped. A selected edge shared by two nearly
        /// coplanar faces merges them into one. Other selected edges and vertices remove corners
        /// from every face that uses them, and faces that shrink too far are dropped. Material
        /// ranges and holes then follow the surviving faces. Returns true when no face survives and
        /// writes nothing; otherwise it stores the new arrays in components and returns false.
        /// </summary>
        private static bool DeleteComponents(ToolShape shape, Components components)
        {
            // Flat layout of the snapshot: counts holds one corner count per face, indices lists
            // the corners of all faces one after another, and mat2face holds the first face index
            // of each material's run of faces.
            float[] vertices = components.oldData.VertexAttr[0];
            int[] indices = components.oldData.Indices[0];
            int[] counts = components.oldData.Faces[0];
            int[] mat2face = components.oldData.Faces[1];
            int[] holes = shape.HasHoles ? components.oldData.Faces[2] : null;
            C3DMaterial[] materials = components.oldData.Materials;
            float[] texcoords = shape.HasTextures ?
                components.oldData.VertexAttr[1] : null;
            int[] indicesTxc = shape.HasTextures ?
                components.oldData.Indices[1] : null;


            C3DGeometryContainerUtils.HoleHelper helper = holes != null ?
                new C3DGeometryContainerUtils.HoleHelper(holes) : null;

            // Later loops index the edge bit sets by corner position in the flat indices array. An
            // edge's absolute index is therefore the position of its starting corner, and
            // edgesToRemove marks corners rather than edges.
            BitSet deleteFaces = new BitSet(shape.FaceCount);
            BitSet isolatedEdges = new BitSet(shape.EdgeCount);
            BitSet vertexInclusion = new BitSet(shape.VertexCount);

            BitSet edgesToRemove = new BitSet(shape.EdgeCount);

            foreach (IC3DComponentObject component in components.components)
            {
                if (component is C3DBufferGeometry.Face face)
                {
                    int faceIdx = face.Index;
                    if (helper != null)
                    {
                        // A face the hole helper reports as a filled hole goes to RemoveOuter
                        // instead of being marked for deletion.
                        if (helper.IsFilledHole(faceIdx))
                        {
                            helper.RemoveOuter(faceIdx);
                        }
                        else
                        {
                            deleteFaces[faceIdx] = true;
                        }
                    }
                    else
                    {
                        deleteFaces[faceIdx] = true;
                    }
                }
                else if (component is C3DBufferGeometry.Edge edge)
                {
                    // Selected edges are only marked here; the merge loop decides whether each one
                    // merges two faces or removes corners.
                    isolatedEdges[edge.AbsoluteIndex] = true;
                }
                else if (component is C3DBufferGeometry.Vertex vertex)
                {
                    vertexInclusion[vertex.Index] = true;
                }
            }

            //merge edges

            SortedIntMap<IntList> edge2Orig = new SortedIntMap<IntList>();
            // For each merge, the kept edge's absolute index maps to the absorbed face's corners
            // that must be spliced in after that edge's starting corner; edge2OrigTxc holds the
            // matching texture indices.
            SortedIntMap<IntList> edge2OrigTxc = new SortedIntMap<IntList>();

            IdentityHashSet<C3DBufferGeometry.Edge> edgesProcessed = new IdentityHashSet<C3DBufferGeometry.Edge>();
            // Maps each kept face to the face it absorbed. A face already on either side is not
            // merged again, so each face takes part in at most one merge.
            IdentityHashMap<C3DBufferGeometry.Face, C3DBufferGeometry.Face> facesMerged =
                new IdentityHashMap<C3DBufferGeometry.Face, C3DBufferGeometry.Face>();

            for (int i = 0; i < isolatedEdges.Count; i++)
            {
                if(isolatedEdges[i])
                {
                    C3DBufferGeometry.Edge isolatedEdge = shape.GetEdge(i);
                    if (edgesProcessed.Contains(isolatedEdge))
                    {
                        continue;
                    }

                    // All edges joining the same two vertices, one for each face that uses that
                    // side; marking them all treats the side alike in every face.
                    ISet<C3DBufferGeometry.Edge> edges = C3DBufferGeometry.FindEdgesFromVertices(shape.Geometry,
                        isolatedEdge.GetVertex(0), isolatedEdge.GetVertex(1));
                    foreach (C3DBufferGeometry.Edge e in edges)
                    {
                        isolatedEdges[e.AbsoluteIndex] = true;
                    }


                    // A merge needs exactly two edges on the side, from two different faces whose
                    // normals agree to a dot product above 0.9999 (under about 0.81 degrees), and
                    // the absorbed face needs more than two corners. Otherwise the edges stay
                    // marked and will remove corners.
                    if (edges.Count == 2)
                    {
                        IEnumerator<C3DBufferGeometry.Edge> iterator = edges.GetEnumerator();
                        iterator.MoveNext();
                        C3DBufferGeometry.Edge first = iterator.Current;
                        iterator.MoveNext();
                        C3DBufferGeometry.Edge last = iterator.Current;

                        C3DBufferGeometry.Face firstFace = first.Face;
                        C3DBufferGeometry.Face lastFace = last.Face;
                        if (firstFace != lastFace
                            && lastFace.EdgeCount > 2
                            && firstFace.Normal.Dot(lastFace.Normal) > 0.9999f
                            && !facesMerged.ContainsKey(firstFace)
                            && !facesMerged.ContainsKey(lastFace)
                            && !facesMerged.Values.ContainsObject(firstFace)
                            && !facesMerged.Values.ContainsObject(lastFace)
                            )
                        {
                            // The absorbed face is dropped, and its remaining corners are spliced
                            // into the kept face.
                            deleteFaces[lastFace.Index] = true;
                            facesMerged[firstFace] = lastFace;

                            IntList indicesList = new IntList();
                            IntList indicesTxcList = new IntList();

                            int n = lastFace.EdgeCount;
                            int offset = lastFace.FirstEdgeIndex;
                            // True when the two faces run the shared side in opposite directions.
                            // The walk then starts two corners after the shared edge in the
                            // absorbed face and goes forward; otherwise it starts one corner
                            // before and goes backward. Either way it visits the n-2 corners not
                            // on the shared side. For n = 4 and the shared edge at relative
                            // position 2, forward gives corners 0, 1 and backward gives corners 1,
                            // 0.
                            bool orientPositively = first.GetVertexIndex(0) == last.GetVertexIndex(1);
                            int offset2 = orientPositively ? (last.RelativePositionInFace + 2) % n : MathUtilities.ModuloSymmetric(last.RelativePositionInFace - 1, n);
                            for (int j = 0; j < n - 2; j++)
                            {
                                int idx = orientPositively ? (offset2 + j) % n : MathUtilities.ModuloSymmetric(offset2 - j, n);
                                indicesList.Add(indices[offset + idx]);
                                if (indicesTxc != null)
                                {
                                    indicesTxcList.Add(indicesTxc[offset + idx]);
                                }
                            }
                            edge2Orig[first.AbsoluteIndex] = indicesList;
                            edge2OrigTxc[first.AbsoluteIndex] = indicesTxcList;

                            // The merged side is unmarked so its corners survive; the kept edge's
                            // position now carries the spliced corners.
                            foreach (C3DBufferGeometry.Edge e in edges)
                            {
                                isolatedEdges[e.AbsoluteIndex] = false;
                            }
                        }
                        else
                        {
                            foreach (C3DBufferGeometry.Edge e in edges)
                            {
                                isolatedEdges[e.AbsoluteIndex] = true;
                            }
                        }
                    }
                }
            }

            // Marks the corners to drop in each surviving face. A selected vertex drops its own
            // corner, and a selected edge drops both of its corners, where the next corner wraps
            // to the face's first. For a face on positions 10 to 13, an edge at 13 drops corners
            // 13 and 10.
            int idx1 = 0;
            for(int i = 0; i < shape.FaceCount; i++)
            {
                int faceStart = idx1;
                int faceEnd = idx1 + counts[i];

                if(deleteFaces[i])
                {
                    idx1 = faceEnd;
                    continue;
                }

                while(idx1 < faceEnd)
                {
                    if(vertexInclusion[indices[idx1]])
                    {
                        edgesToRemove[idx1] = true;  
                    }
                    if(isolatedEdges[idx1])
                    {
                        edgesToRemove[idx1] = true;
                        edgesToRemove[idx1 < faceEnd-1 ? idx1+1 : faceStart] = true;
                    }
                    idx1++;
                }
            }

            // Counts the corners each face keeps, spliced ones included. A face left with fewer
            // than two corners, or with two after losing any, is dropped and its corners are taken
            // back out of the total. negStackIndices keeps the new count of each surviving face.
            int newNumIndices = 0;
            int[] negStackIndices = new int[shape.FaceCount];
            idx1 = 0;
            for(int i = 0; i < shape.FaceCount; i++)
            {
                int faceEnd = idx1 + counts[i];

                if(deleteFaces[i])
                {
                    idx1 = faceEnd;
                    continue;
                }

                int newVerticesOfFace = 0;
                bool modified = false;
                while(idx1 < faceEnd)
                {
                    if(!edgesToRemove[idx1])
                    {
                        ++newNumIndices;
                        newVerticesOfFace++;

                        if (edge2Orig.GetOrDefault(idx1) is { } list)
                        {
                            newVerticesOfFace += list.Count;
                            newNumIndices += list.Count;
                        }
                    }
                    else
                    {
                        modified = true;
                    }
                    idx1++;
                }

                if(newVerticesOfFace < 2 || modified && newVerticesOfFace == 2)
                {
                    deleteFaces[i] = true;
                    newNumIndices -= newVerticesOfFace;
                }
                else
                {
                    negStackIndices[i] = newVerticesOfFace;
                }
            }

            // With no face left, the caller deletes the whole shape, so no arrays are built.
            int numFacesAfterRemove = (shape.FaceCount - deleteFaces.Cardinality);
            if (numFacesAfterRemove == 0)
            {
                return true;
            }

            int[] newIndices = new int[newNumIndices];
            int[] newIndicesTxc = texcoords != null ? new int[newNumIndices] : null;
            int[] newCounts = new int[numFacesAfterRemove];

            // Copies the kept corners in order. idx2 counts output faces, while idx3 and idx4 are
            // write positions in the new index and texture index arrays; spliced corners follow
            // the corner of their kept edge.
            int idx2 = 0;
            int idx3 = 0;
            int idx4 = 0;
            idx1 = 0;
            for(int i = 0; i < shape.FaceCount; i++)
            {
                int faceEnd = idx1 + counts[i];

                if(deleteFaces[i])
                {
                    idx1 = faceEnd;
                    continue;
                }
                newCounts[idx2] = negStackIndices[i];

                while(idx1 < faceEnd)
                {
                    if(!edgesToRemove[idx1])
                    {
                        newIndices[idx3++] = indices[idx1];
                        if (indicesTxc != null && newIndicesTxc != null)
                        {
                            newIndicesTxc[idx4++] = indicesTxc[idx1];
                        }

                        if (edge2Orig.GetOrDefault(idx1) is { } list)
                        {
                            IntList origIndices = edge2OrigTxc.GetOrDefault(idx1);
                            for (int j = 0; j < list.Count; j++)
                            {
                                newIndices[idx3++] = list[j];
                                if (indicesTxc != null && newIndicesTxc != null)
                                {
                                    newIndicesTxc[idx4++] = origIndices[j];
                                }
                            }
                        }
                    }
                    idx1++;
                }                    
                idx2++;
            }

            // Lowers each material's first face by one for every deleted face before it, always
            // comparing against the original values. For starts [0, 3] with faces 1 and 4 deleted,
            // the result is [0, 2].
            int[] mat2FaceNew = ArrayUtilities.CopyOf(mat2face, mat2face.Length);
            for(int i = 0; i < shape.FaceCount; i++)
            {
                if(deleteFaces[i])
                {
                    for(int j = 0; j < mat2FaceNew.Length; j++)
                    {
                        if(mat2face[j] > i)
                        {
                            mat2FaceNew[j]--;
                        }
                    }
                }
            }

            // A material whose face range is now empty is collected for removal; its range ends at
            // the next material's start, or at the new face count for the last one.
            IntList materialsToRemove = new IntList();
            for(int i = 0; i < mat2FaceNew.Length; i++)
            {
                int idx = mat2FaceNew[i];
                int begin = idx;
                int end = i < mat2FaceNew.Length - 1 ? mat2FaceNew[i + 1] : newCounts.Length;
                if(end - begin <= 0)
                {
                    materialsToRemove.Add(i);
                }
            }

            C3DMaterial[] materialsToCheck = Array.Empty<C3DMaterial>();
            C3DMaterial[] newMaterials2 = ArrayUtilities.CopyOf(materials, materials.Length);
            // materialsToRemove is ascending, and each removal shifts later entries left by one,
            // so j2 lowers each later index by the number already removed: removing 1 and 3
            // deletes positions 1 and then 2. The removed materials are gathered for
            // materialsToDispose.
            int j2 = 0;
            for(int i = 0; i < materialsToRemove.Count; i++)
            {
                int idx = materialsToRemove[i];
                materialsToCheck = ArrayUtilities.Insert(materialsToCheck, materials[idx], 0);
                mat2FaceNew = ArrayUtilities.Remove(mat2FaceNew, idx + j2);
                newMaterials2 = ArrayUtilities.Remove(newMaterials2, idx + j2);
                j2--;
            }
            

            int[] holesNew = null;
            if(holes != null)
            {
                // The hole helper, already told about filled holes earlier, drops the deleted
                // faces and builds the new hole array.
                helper.RemoveFaces(deleteFaces);
                holesNew = helper.CreateArray();
            }

            components.newVertices = Utilities3D.Cleanup(vertices, newIndices);
            components.newTexcoords = texcoords != null ? Utilities3D.Cleanup(texcoords, newIndicesTxc, 2) : null;
            components.newIndicesTxc = newIndicesTxc;
            components.newIndices = newIndices;
            components.newCounts = newCounts;
            components.newMat2Face = mat2FaceNew;
            components.newMaterials = newMaterials2;
            components.materialsToDispose = materialsToCheck;
            components.newHoles = holesNew;
            // The selected component set is cleared here, so Add must not be called for this
            // record afterwards.
            components.components = null;

            return false;
        }

        /// <summary>
        /// Per-shape record of the delete: the selected components, the geometry snapshot taken
        /// when the record is created, and the new arrays DeleteComponents computes for DoInternal,
        /// which stay null until it stores them.
        /// </summary>
        internal sealed class Components
        {
            internal ISet<IC3DComponentObject> components;
            internal readonly C3DGeometryData oldData;
            internal float[] newVertices;
            internal int[] newIndices;
            internal int[] newCounts;
            internal int[] newHoles;

            internal int[] newIndicesTxc;
            internal float[] newTexcoords;
            internal int[] newMat2Face;
            internal C3DMaterial[] newMaterials;

            internal C3DMaterial[] materialsToDispose;

            internal Components(ToolShape shape)
            {
                components = new IdentityHashSet<IC3DComponentObject>();
                oldData = new C3DGeometryData(shape, false);
            }
        }
    }
}
