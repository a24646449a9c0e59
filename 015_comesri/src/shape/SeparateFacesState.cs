/*
 * Splits multi-face shapes into separate shapes as an undoable operation. The constructor collects
 * the source shapes with more than one face, plus the indices of any individually selected faces
 * per shape. The first DoInternal runs SeparateFaces for each source, which builds new shapes and
 * adds them to the scene; the sources are then removed and the results can be selected. A redo
 * re-adds the shapes built the first time instead of rebuilding them, and UndoInternal swaps
 * sources and results back. SeparateFaces either gives each outer face its own shape or, when
 * faces were picked, splits the shape into the picked faces and the rest.
 */
using com.esri.collections ;
using com.esri.lib3d ;
using com.esri.lib3d.buffers ;
using com.esri.math ;
using com.esri.tool ;
using com.esri.util ;
using System;
using System.Collections.Generic ;


using ICollection = System.Collections.ICollection ;
using ISet = System.Collections.Generic.ISet<object>;
using IIterator = System.Collections.Generic.IEnumerator<object>;

namespace com.esri.shape
{
    internal sealed class SeparateFacesState : AbstractShapeOperationState
    {
        private readonly Editor3DState est;
        internal LinkedList<ToolShape> sourceShapes = new LinkedList<ToolShape>();
        /// <summary>
        /// Shapes built by the first run; an empty set is what tells DoInternal to build rather
        /// than re-add.
        /// </summary>
        internal ISet<ToolShape> newShapes = new IdentityHashSet<ToolShape>();
        internal ISet<ToolShape> toSelect = new IdentityHashSet<ToolShape>();
        /// <summary>
        /// Per source shape, the deduplicated indices of its individually selected faces; a shape
        /// chosen only as a whole has no entry, which sends SeparateFaces into the
        /// one-shape-per-face mode.
        /// </summary>
        internal Dictionary<ToolShape, IntList> subFaceSelections = new IdentityHashMap<ToolShape, IntList>();
        internal bool setSelection = true;

        internal SeparateFacesState(Editor3DState est, IEnumerable<ISelectable> objects, bool setSelection)
        {
            this.est = est;
            this.setSelection = setSelection;
            foreach (object o in objects)
            {
                ToolShape ci = null;
                var cis = o as ToolShape;
                if (cis != null)
                {
                    ci = cis;
                }
                else
                {
                    var f = o as C3DBufferGeometry.Face;
                    if (f != null)
                    {
                        var ff = f;
                        // The face's parent shape becomes the source, and the face index is
                        // recorded once.
                        ci = (ToolShape)ff.SuperObject;
                        if (!subFaceSelections.ContainsKey(ci))
                        {
                            subFaceSelections[ci] = new IntList();
                        }
                        if (!subFaceSelections.GetValueOrNull(ci).Contains(ff.Index))
                        {
                            subFaceSelections.GetValueOrNull(ci).Add(ff.Index);
                        }
                    }
                }
                // Shapes with a single face have nothing to split and are left out; the Contains
                // check keeps each source listed once, in selection order.
                if (ci != null && ci.FaceCount > 1 && !sourceShapes.Contains(ci))
                {
                    sourceShapes.AddLast(ci);
                }
            }
        }

        internal bool CanExecute
        {
            get
            {
                return sourceShapes.Count > 0;
            }
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            var subMap = sourceShapes;
            var s = new IdentityHashSet<ISelectable>();
            // Building happens only on the first run; a redo re-adds the stored results, so the
            // same shape objects come back.
            if (newShapes.Count == 0)
            {
                foreach (ToolShape ci in subMap)
                {
                    SeparateFaces(est, ci, newShapes, toSelect, subFaceSelections.GetValueOrNull(ci));
                }
            }
            else
            {
                est.ModifyScene(newShapes, null, false);
            }
            // Sources leave the scene after the new shapes went in; UndoInternal makes the
            // mirror-image pair of calls.
            est.ModifyScene(null, subMap, false);
            if (setSelection)
            {
                s.AddRange(toSelect);
                est.SetSelection(s, null);
            }
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            // Puts the sources back and takes the split results out; the selection is left as it
            // is.
            est.ModifyScene(sourceShapes, null, false);
            est.ModifyScene(null, newShapes, false);
            return this;
        }

        /// <summary>
        /// Builds the split shapes for one source, adding each to newShapes and toSelect and
        /// inserting it into the scene as soon as it is built. With no face selection each outer
        /// face becomes a shape of its own; otherwise the source becomes two shapes, the selected
        /// faces with their holes and the rest. The selection list passed in is extended with the
        /// holes of selected faces.
        /// </summary>
        internal static void SeparateFaces(Editor3DState est, ToolShape shape, ISet<ToolShape> newShapes, ISet<ToolShape> toSelect, IntList subFaceSelection)
        {
            float[][] va = shape.VertexAttr;
            int[][] indicesArray = shape.Indices;
            float[] vertices = va[0];
            int[] geometryIndices = shape.Indices[0];
            int[] faces = shape.Faces[0];
            float[] texcoords = va.Length > 1 ? va[1] : null;
            int[] textureIndices = indicesArray.Length > 1 ? indicesArray[1] : null;
            C3DMaterial[] mats = shape.Materials;
            // Faces[1] holds the first face index of each material run: with mfaces [0, 3] and
            // mats [M0, M1], faces 0 to 2 use M0 and faces from 3 on use M1.
            int[] mfaces = shape.Faces[1];
            // Running offset into geometryIndices, used only by the two-shape mode.
            int firstIdx = 0;
            if (subFaceSelection == null || subFaceSelection.Count == 0)
            {
                for (int face = 0; face < shape.FaceCount; face++)
                {
                    var helper = shape.HasHoles ? new C3DGeometryContainerUtils.HoleHelper(shape.Faces[2]) : null;
                    int additionalVertices = 0;
                    if (helper != null)
                    {
                        // Hole faces are not emitted on their own; they go into their outer face's
                        // shape.
                        if (helper.IsInner(face))
                        {
                            continue;
                        }
                        else if (helper.FaceHasHoles(face))
                        {
                            IntList holes = helper.GetHoles(face);
                            for (int h = 0; h < holes.Count; h++)
                            {
                                // Hole vertex counts are summed so the new arrays can hold the
                                // outer face and all its holes.
                                additionalVertices += shape.GetFace(holes[h]).VertexCount;
                            }
                        }
                    }
                    var f = shape.GetFace(face);
                    // Each corner gets its own copy of its position, 3 floats per corner, with 2
                    // floats per texture coordinate below.
                    float[] vertex = new float[3 * (f.VertexCount + additionalVertices)];
                    f.CopyVertices(vertex, 0);
                    float[] texcoord = null;
                    if (shape.HasTextures)
                    {
                        texcoord = new float[2 * (f.VertexCount + additionalVertices)];
                        f.CopyTexcoords(texcoord, 0);
                    }
                    // Becomes the new shape's per-face vertex counts: the outer face first, then
                    // one entry per hole, e.g. [4, 3, 3].
                    int[] geometryIndex = new int[] { f.VertexCount };
                    C3DGeometryContainerUtils.HoleHelper innerHelper = null;
                    if (helper != null && helper.FaceHasHoles(face))
                    {
                        int vertexCount = f.VertexCount;
                        innerHelper = new C3DGeometryContainerUtils.HoleHelper();
                        IntList holes = helper.GetHoles(face);
                        for (int h = 0; h < holes.Count; h++)
                        {
                            int holeFace = holes[h];
                            C3DBufferGeometry.Face hole = shape.GetFace(holes[h]);
                            hole.CopyVertices(vertex, vertexCount * 3);
                            if (texcoord != null)
                            {
                                hole.CopyTexcoords(texcoord, vertexCount * 2);
                            }
                            vertexCount += hole.VertexCount;
                            // In the new shape the outer face is face 0 and its holes are faces 1,
                            // 2 and so on, each keeping its filled flag.
                            innerHelper.SetHoleRelation(0, h + 1, helper.IsFilledHole(holeFace));
                            geometryIndex = ArrayUtilities.Append(geometryIndex, hole.VertexCount);
                        }
                    }
                    // Names follow the source name plus the face index, e.g. Roof_2.
                    string name = shape.Name + "_" + face;
                    float[][] va2 = null;
                    int[][] indicesArray2 = null;
                    C3DMaterial[] mtls = new C3DMaterial[] { GetFaceMaterial(shape, face) };
                    // Material run starts for the new shape; run 0 begins at face 0 with the outer
                    // face's material.
                    int[] mtlIdx = new int[1];
                    if (shape.HasTextures)
                    {
                        va2 = new float[][] { vertex, texcoord };
                        // Corners were copied in order, so both index lists are 0, 1, 2 and so on
                        // up to the corner count.
                        indicesArray2 = new int[][] { ArrayUtilities.CountUp(vertex.Length / 3), ArrayUtilities.CountUp(vertex.Length / 3)};
                        C3DMaterial lastMat = GetFaceMaterial(shape, face);
                        int faceIdx = 1;
                        if(helper != null && helper.FaceHasHoles(face))
                        {
                            IntList holes = helper.GetHoles(face);
                            for (int h = 0; h < holes.Count; h++)
                            {
                                int holeFace = holes[h];
                                var mat = GetFaceMaterial(shape, holeFace);
                                // A hole whose material id differs from the current run starts a
                                // new run at its face position: outer M0, holes M0 then M1 give
                                // mtlIdx [0, 2] and mtls [M0, M1].
                                if (mat.Id != lastMat.Id)
                                {
                                    mtlIdx = ArrayUtilities.Append(mtlIdx, faceIdx);
                                    lastMat = mat;
                                    mtls = ArrayUtilities.Append(mtls, lastMat);
                                }
                                faceIdx++;
                            }
                        }
                    }
                    // Untextured results keep only positions, and every face uses the outer face's
                    // material.
                    if (va2 == null)
                    {
                        va2 = new float[][] { vertex };
                        indicesArray2 = new int[][] { ArrayUtilities.CountUp(vertex.Length / 3) };
                    }
                    int[][] faces2 = null;
                    if (innerHelper != null)
                    {
                        // The third face array with hole relations is added only when the face had
                        // holes.
                        faces2 = new int[][] { geometryIndex, mtlIdx, innerHelper.CreateArray() };
                    }
                    else
                    {
                        faces2 = new int[][] { geometryIndex, mtlIdx };
                    }
                    ToolShape newShape = est.CreateShape(name, va2, indicesArray2, faces2, mtls);
                    newShapes.Add(newShape);
                    est.ModifyScene(CollectionUtilities.Singleton(newShape), null, false);
                    toSelect.Add(newShape);
                }
                return;
            }
            // Two-shape mode: A collects the selected faces, B the others; g and newti are A's
            // geometry and texture indices and ng1v its per-face counts, while newt, ng2vi and
            // ng2v are the same for B.
            int[] g = Array.Empty<int>();
            int[] newt = Array.Empty<int>();
            int[] newti = Array.Empty<int>();
            int[] ng1v = Array.Empty<int>();
            int[] ng2v = Array.Empty<int>();
            int[] ng2vi = Array.Empty<int>();
            // Each side starts with one material run at face 0, using the source's first material
            // as a placeholder until its first face is seen.
            C3DMaterial[] mtls1 = new C3DMaterial[] { mats[0] };
            C3DMaterial[] mtls2 = new C3DMaterial[] { mats[0] };
            int[] mtlIdx1 = new int[1];
            int[] mtlIdx2 = new int[1];
            var helperOld = shape.HasHoles ? new C3DGeometryContainerUtils.HoleHelper(shape.Faces[2]) : null;
            if (helperOld != null)
            {
                IntList addedHoles = new IntList();
                for (int i = 0; i < subFaceSelection.Count; i++)
                {
                    int face = subFaceSelection[i];
                    if (helperOld.FaceHasHoles(face))
                    {
                        // Holes of a selected outer face are pulled into the selection so they
                        // stay with it; this changes the list passed in, which is the one kept in
                        // subFaceSelections.
                        addedHoles.AddRangeIfUnique(helperOld.GetHoles(face));
                    }
                }
                subFaceSelection.AddRangeIfUnique(addedHoles);
            }
            // Maps each old face index to its position within whichever new shape receives it, for
            // rebuilding hole relations.
            SortedIntMap<int> shapeOldNewIndex = helperOld != null ? new SortedIntMap<int>() : null;
            for (int face = 0; face < shape.FaceCount; face++)
            {
                int last = firstIdx + faces[face];
                int[] geometryIndex = new int[faces[face]];
                int[] textureIndex = new int[texcoords != null ? faces[face] : 0];
                C3DMaterial mat = null;
                // Takes the last run whose start is at or before this face, which gives the face's
                // material.
                for (int j = 0; j < mfaces.Length; j++)
                {
                    if (mfaces[j] <= face) { mat = mats[j]; }
                }
                int m = 0;
                // Copies this face's slice of the source index arrays; firstIdx ends at the start
                // of the next face.
                for (; firstIdx < last; firstIdx++)
                {
                    geometryIndex[m] = geometryIndices[firstIdx];
                    if (texcoords != null && textureIndices != null)
                    {
                        textureIndex[m] = textureIndices[firstIdx];
                    }
                    m++;
                }
                bool selected = subFaceSelection.Contains(face);
                if (selected)
                {
                    g = ArrayUtilities.Append(g, geometryIndex);
                    newti = ArrayUtilities.Append(newti, textureIndex);
                    ng1v = ArrayUtilities.Append(ng1v, faces[face]);
                    if (shapeOldNewIndex != null)
                    {
                        // The face's index in A is its position in A's count list.
                        shapeOldNewIndex[face] = ng1v.Length - 1;
                    }
                }
                else
                {
                    newt = ArrayUtilities.Append(newt, geometryIndex);
                    ng2vi = ArrayUtilities.Append(ng2vi, textureIndex);
                    ng2v = ArrayUtilities.Append(ng2v, faces[face]);
                    if (shapeOldNewIndex != null)
                    {
                        shapeOldNewIndex[face] = ng2v.Length - 1;
                    }
                }
                // Material runs are tracked only for textured sources; untextured sides keep the
                // placeholder mats[0] for all faces.
                if (texcoords != null)
                {
                    C3DMaterial[] mtls = selected ? mtls1 : mtls2;
                    int[] mtlIdx = selected ? mtlIdx1 : mtlIdx2;
                    int ng1vLength = selected ? ng1v.Length - 1 : ng2v.Length - 1;
                    // Materials are compared by reference; a change starts a new run at this
                    // face's index within its side, except on that side's first face, where the
                    // placeholder run is overwritten instead.
                    if (mat != mtls[mtls.Length - 1])
                    {
                        if (ng1vLength != 0)
                        {
                            mtls = ArrayUtilities.Append(mtls, mat);
                            mtlIdx = ArrayUtilities.Append(mtlIdx, ng1vLength);
                        }
                        else
                        {
                            mtls[0] = mat;
                            mtlIdx[0] = 0;
                        }
                    }
                    // Append returns a new array, so the grown arrays are stored back into the
                    // side they belong to.
                    if (selected)
                    {
                        mtls1 = mtls;
                        mtlIdx1 = mtlIdx;
                    }
                    else
                    {
                        mtls2 = mtls;
                        mtlIdx2 = mtlIdx;
                    }
                }
            }
            // Each side starts from a full copy of the source positions, which Cleanup then
            // processes against that side's index list with a stride of 3 floats, or 2 for texture
            // coordinates.
            float[] shapeANewVertices = ArrayUtilities.CopyOf(vertices, vertices.Length);
            float[] shapeBNewVertices = ArrayUtilities.CopyOf(vertices, vertices.Length);
            float[] shapeANewTexcoords = null;
            float[] shapeBNewTexcoords = null;
            shapeANewVertices = Utilities3D.Cleanup(shapeANewVertices, g, 3);
            shapeBNewVertices = Utilities3D.Cleanup(shapeBNewVertices, newt, 3);
            if (texcoords != null)
            {
                shapeANewTexcoords = ArrayUtilities.CopyOf(texcoords, texcoords.Length);
                shapeBNewTexcoords = ArrayUtilities.CopyOf(texcoords, texcoords.Length);
                shapeANewTexcoords = Utilities3D.Cleanup(shapeANewTexcoords, newti, 2);
                shapeBNewTexcoords = Utilities3D.Cleanup(shapeBNewTexcoords, ng2vi, 2);
            }
            var helperA = helperOld != null ? new C3DGeometryContainerUtils.HoleHelper() : null;
            var helperB = helperOld != null ? new C3DGeometryContainerUtils.HoleHelper() : null;
            if (helperOld != null)
            {
                for (int oldFace = 0; oldFace < shape.FaceCount; oldFace++)
                {
                    IntList holes = helperOld.GetHoles(oldFace);
                    if (holes != null)
                    {
                        for (int index = 0; index < holes.Count; index++)
                        {
                            int oldHole = holes[index];
                            // Both indices are side-local positions taken from shapeOldNewIndex.
                            int newHole = shapeOldNewIndex[oldHole];
                            int newFace = shapeOldNewIndex[oldFace];
                            bool filledHole = helperOld.IsFilledHole(oldHole);
                            bool faceSelected = subFaceSelection.Contains(oldFace);
                            bool holeSelected = subFaceSelection.Contains(oldHole);
                            // A hole relation is kept only when outer face and hole land in the
                            // same new shape; a selected hole whose outer face is unselected ends
                            // up in A as a plain face.
                            if (faceSelected && holeSelected)
                            {
                                helperA.SetHoleRelation(newFace, newHole, filledHole);
                            }
                            else if (!faceSelected && !holeSelected)
                            {
                                helperB.SetHoleRelation(newFace, newHole, filledHole);
                            }
                        }
                    }
                }
            }
            // Texture data is passed only if this side has both texture coordinates and texture
            // indices; otherwise the shape gets positions only.
            bool tex = shapeANewTexcoords != null && shapeANewTexcoords.Length != 0 && newti != null && newti.Length != 0;
            ToolShape shapeA = est.CreateShape(shape.Name + "_1", tex ? new float[][] { shapeANewVertices, shapeANewTexcoords } : new float[][] { shapeANewVertices }, tex ? new int[][] { g, newti } : new int[][] { g }, helperA != null ? new int[][] { ng1v, mtlIdx1, helperA.CreateArray() } : new int[][] { ng1v, mtlIdx1 }, mtls1);
            tex = shapeBNewTexcoords != null && shapeBNewTexcoords.Length != 0 && ng2vi != null && ng2vi.Length != 0;
            // If every face was selected, B is still created, with empty index and count arrays.
            ToolShape shapeB = est.CreateShape(shape.Name + "_2", tex ? new float[][] { shapeBNewVertices, shapeBNewTexcoords } : new float[][] { shapeBNewVertices }, tex ? new int[][] { newt, ng2vi } : new int[][] { newt }, helperB != null ? new int[][] { ng2v, mtlIdx2, helperB.CreateArray() } : new int[][] { ng2v, mtlIdx2 }, mtls2);
            newShapes.Add(shapeA);
            est.ModifyScene(CollectionUtilities.Singleton(shapeA), null, false);
            newShapes.Add(shapeB);
            est.ModifyScene(CollectionUtilities.Singleton(shapeB), null, false);
            // Only A, the selected faces, is marked for selection.
            toSelect.Add(shapeA);
        }

        private static C3DMaterial GetFaceMaterial(ToolShape shape, int fIdx)
        {
            int mat = shape.MaterialIndex(fIdx);
            C3DMaterial[] mats = shape.Materials;
            // A negative or out-of-range material index falls back to the default material.
            return (mat < 0 || mat >= mats.Length) ? MultipatchMaterial.DEFAULT_MAT : mats[mat];
        }
    }
}
