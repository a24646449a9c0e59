using System;
using System.Collections.Generic;

using ArcGIS.Desktop.Internal.Editing.PushPull;
using com.esri.collections;
using com.esri.util;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.tool;

namespace com.esri.shape.algos
{
    /// <summary>
    /// A shape cleanup class.
    /// </summary>
    sealed class ShapeCleanup
    {
        /// <summary>
        /// The angle tolerance.
        /// </summary>
        internal readonly float ANGLETOL = 1.5f;
        /// <summary>
        /// The distance tolerance.
        /// </summary>
        internal readonly float DISTANCETOL = 0.001f;

        /// <summary>
        /// The input face mapping.
        /// </summary>
        internal int[] faceMappingIn;
        /// <summary>
        /// The output face mapping.
        /// </summary>
        internal int[] faceMappingOut;

        /// <summary>
        /// Initializes a new instance of the <seealso cref="ShapeCleanup"/> class.
        /// </summary>
        internal ShapeCleanup() { }

        /// <summary>
        /// Create Init face mapping.
        /// </summary>
        /// <param name="faceCount">The face count.</param>
        /// <returns>An array of int.</returns>
        private static int[] CreateInitFaceMapping(int faceCount)
        {
            var arr = new int[faceCount];
            for (int i = 0; i < faceCount; ++i)
            {
                arr[i] = i;
            }
            return arr;
        }

        /// <summary>
        /// Update face mapping removed faces.
        /// </summary>
        /// <param name="removedFaces">The removed faces.</param>
        /// <param name="faceMappingIn">The face mapping in.</param>
        /// <param name="faceMappingOut">The face mapping out.</param>
        /// <returns>An array of int.</returns>
        private static int[] UpdateFaceMappingRemovedFaces(IntList removedFaces, int[] faceMappingIn, int[] faceMappingOut)
        {
            //Update the face mapping for every face removed. Copy last array (from previous loop) for each iteration and update
            int arrOffset = 0;
            // removedFaces holds face indices as they were before this step, in ascending order; a
            // -1 entry ends the list early.
            for (int i = 0; i < removedFaces.Count; ++i)
            {
                int faceRemoved = removedFaces[i];
                if (faceRemoved == -1)
                    break;

                // Each earlier removal has shortened faceMappingOut by one, so the index is
                // shifted back by the number already removed. For removedFaces {2, 5} the removals
                // hit index 2 and then index 4.
                int input_face = faceRemoved - arrOffset; //faces removed may be in between, so adjust since faceMappingOut already updated
                if (input_face < 0)
                    break;

                // Read the mapped face before the entry is dropped from faceMappingOut.
                int output_face = faceMappingOut[input_face];
                faceMappingOut = ArrayUtilities.Remove(faceMappingOut, faceRemoved - arrOffset);
                arrOffset++;

                // A -1 entry has no counterpart in faceMappingIn, so only the out array changes.
                if (output_face != -1)
                {
                    // The removed face's slot in faceMappingIn becomes -1, and every later mapped
                    // entry moves down by one to close the gap.
                    if (output_face < faceMappingIn.Length)
                        faceMappingIn[output_face] = -1;

                    for (int j = output_face + 1; j < faceMappingIn.Length; ++j)
                    {
                        if (faceMappingIn[j] != -1)
                            faceMappingIn[j] -= 1;
                    }
                }
            }

            return faceMappingOut;
        }

        /// <summary>
        /// Update face mapping added faces.
        /// </summary>
        /// <param name="addedFaces">The added faces.</param>
        /// <param name="nAddedFaces">The n added faces.</param>
        /// <param name="faceMappingIn">The face mapping in.</param>
        /// <param name="faceMappingOut">The face mapping out.</param>
        /// <returns>An array of int.</returns>
        internal static int[] UpdateFaceMappingAddedFaces(IntList addedFaces, IntList nAddedFaces, int[] faceMappingIn, int[] faceMappingOut)
        {
            /*
                This function is used to update the mapping to original face ids after adding faces.
                Two arrays contain the data on number of faces added after processing input_face 
                The difference in number of faces is used update the mapping of faces after the face
                that was added.
            */

            if (faceMappingIn == null && faceMappingOut == null) //nothing to do, data not mapped in asset or output asset
                return null;

            // nAddedFaces is cumulative: entry i is the total number of faces added up to and
            // including addedFaces[i]. A -1 in addedFaces ends the list.
            for (int i = 0; i < addedFaces.Count; ++i)
            {
                int input_face = addedFaces[i];
                if (input_face == -1)
                    break;

                // With nAddedFaces {2, 5}, the first face gains 2 new faces and the second gains 5
                // - 2 = 3.
                int firstFaceAdded = (i == 0) ? 0 : nAddedFaces[i - 1];
                int nFacesAdded = nAddedFaces[i] - firstFaceAdded;

                if (faceMappingOut != null)
                {
                    // New faces have no counterpart, so they are inserted at input_face and marked
                    // -1.
                    int[] insert = new int[nFacesAdded];
                    ArrayUtilities.Fill(insert, -1);
                    faceMappingOut = ArrayUtilities.Splice(faceMappingOut, input_face, 0, insert);
                }

                if (faceMappingIn != null)
                {
                    // Entries mapped to input_face or later move up by the number of faces inserted.
                    // Entries that are -1 stay unmapped.
                    for (int j = 0; j < faceMappingIn.Length; ++j)
                    {
                        if (faceMappingIn[j] >= input_face)
                            faceMappingIn[j] += nFacesAdded;
                    }
                }
            }

            return faceMappingOut;
        }

        /// <summary>
        /// Update face list with face mapping.
        /// </summary>
        /// <param name="faceList">The face list.</param>
        /// <param name="faceMappingIn">The face mapping in.</param>
        /// <param name="numFacesNew">The num faces new.</param>
        /// <returns>An IntList.</returns>
        private static IntList UpdateFaceListWithFaceMapping(IntList faceList, int[] faceMappingIn, int numFacesNew)
        {
            // A null filter stays null, so callers can tell "no filter" apart from an empty one.
            if (faceList == null)
                return null;

            IntList newFaceList = new IntList();

            foreach (int oldFace in faceList)
            {
                // Faces outside the mapping, faces mapped to -1 (removed), and faces beyond the
                // current face count are dropped silently. The result may therefore be shorter
                // than the input.
                if (oldFace >= 0 && oldFace < faceMappingIn.Length)
                {
                    int newFace = faceMappingIn[oldFace];
                    if (newFace >= 0 && newFace < numFacesNew)
                    {
                        newFaceList.Add(newFace);
                    }
                }
            }

            return newFaceList;
        }

        /// <summary>
        /// Set Initial face mapping.
        /// </summary>
        /// <param name="faceMappingIn">The face mapping in.</param>
        /// <param name="faceMappingOut">The face mapping out.</param>
        private void SetInitialFaceMapping(int[] faceMappingIn, int[] faceMappingOut)
        {
            this.faceMappingIn = faceMappingIn;
            this.faceMappingOut = faceMappingOut;
        }
        /// <summary>
        /// Gets the face mapping in.
        /// </summary>
        internal int[] FaceMappingIn { get { return faceMappingIn; } }
        /// <summary>
        /// Gets the face mapping out.
        /// </summary>
        internal int[] FaceMappingOut { get { return faceMappingOut; } }

        /// <summary>
        /// Check Removed arrays.
        /// </summary>
        /// <param name="faceCountIn">The face count in.</param>
        /// <param name="faceCountOut">The face count out.</param>
        /// <param name="removedFaces">The removed faces.</param>
        private static void CheckRemovedArrays(int faceCountIn, int faceCountOut, IntList removedFaces)
        {
            // This only logs a mismatch between the mesh's face loss and the reported list. The
            // step goes on and still applies removedFaces to the mapping.
            int numRemovedGeometry = faceCountIn - faceCountOut;
            int numRemovedList = removedFaces.Count;
            if(numRemovedGeometry != numRemovedList)
                ToolSupport.WriteLine("WARNING: Cleanup removed faces array incorrect! deleted in mesh: " + numRemovedGeometry + ", in array: " + numRemovedList);
        }

        /// <summary>
        /// Tests whether valid mesh.
        /// </summary>
        /// <param name="c">The c3DGeometryContainer.</param>
        /// <returns>True if valid, false if not.</returns>
        private static bool IsValidMesh(IC3DGeometryContainer c)
        {
            if (c == null)
                return false;

            // A mesh counts as valid only if it has a first face set and a first vertex attribute
            // set, and both are non-empty.
            if (c.Faces.Length < 1 || c.Faces[0].Length == 0 || c.VertexAttr.Length < 1 || c.VertexAttr[0].Length == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Run Merge vertices.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        private void RunMergeVertices(ToolShape c)
        {
            try {
                int numFaces = c.FaceCount;
                // The step works on a copy built from c. c is replaced only after the result
                // passes IsValidMesh, so a failing step leaves c as it was, and the next step
                // still runs.
                C3DGeometryData geometry = new C3DGeometryData(c, true);

                // The face count is read before merging so CheckRemovedArrays can compare how many
                // faces the mesh lost with how many the list reports.
                IntList removedFaces = MergeVertices.Merge(geometry, DISTANCETOL);
                if(!IsValidMesh(geometry))
                    throw new ArgumentException("Invalid mesh object after merge vs");
                CheckRemovedArrays(numFaces, geometry.FaceCount, removedFaces);

                // faceMappingOut is reassigned because ArrayUtilities.Remove returns a new array.
                // faceMappingIn is changed in place.
                faceMappingOut = UpdateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);
                c.Set(geometry, false);
            } catch (Exception e) {
                // Errors only produce a warning. The cleanup continues with the next step.
                Editor3DState.Warning(geometryErrorMessage(c, e.Message));
            }
        }

        /// <summary>
        /// Run Remove zero faces.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        private void RunRemoveZeroFaces(ToolShape c)
        {
            try {
                int numFaces = c.FaceCount;
                C3DGeometryData geometry = new C3DGeometryData(c, true);

                IntList removedFaces = RemoveZeroFaces.RemoveFacesZero(geometry, DISTANCETOL, false);
                if (!IsValidMesh(geometry))
                    throw new ArgumentException("Invalid mesh object after removing zero faces");
                CheckRemovedArrays(numFaces, geometry.FaceCount, removedFaces);

                faceMappingOut = UpdateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);
                c.Set(geometry, false);
            }
            catch (Exception e) {
                Editor3DState.Warning(geometryErrorMessage(c, e.Message));
            }
        }

        /// <summary>
        /// Run Remove double faces.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        /// <param name="facesToKeep">The faces to keep.</param>
        private void RunRemoveDoubleFaces(ToolShape c, IntList facesToKeep)
        {
            try {
                int numFaces = c.FaceCount;
                C3DGeometryData geometry = new C3DGeometryData(c, true);

                // facesToKeep is given in original face ids, so it is translated through
                // faceMappingIn into the current numbering first. A null list becomes an empty
                // one.
                IntList facesNew = UpdateFaceListWithFaceMapping(facesToKeep, faceMappingIn, geometry.FaceCount);
                if(facesNew == null)
                    facesNew = new IntList();
                IntList removedFaces = RemoveDoubleFaces.RemoveFacesDouble(geometry, facesNew);
                if (!IsValidMesh(geometry))
                    throw new ArgumentException("Invalid mesh object after removing zero faces");
                CheckRemovedArrays(numFaces, geometry.FaceCount, removedFaces);

                faceMappingOut = UpdateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);
                c.Set(geometry, false);
            }
            catch (Exception e) {
                Editor3DState.Warning(geometryErrorMessage(c, e.Message));
            }
        }

        /// <summary>
        /// Run Remove collinear vertices.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        private void RunRemoveCollinearVertices(ToolShape c)
        {
            try {
                int numFaces = c.FaceCount;
                C3DGeometryData geometry = new C3DGeometryData(c, true); 
                
                // Faces removed here are reported like the other removal steps, so the mapping
                // stays in step with the mesh.
                IntList removedFaces = RemoveColinear.RemoveColinearPoints(geometry, ANGLETOL, true, false);
                if (!IsValidMesh(geometry))
                    throw new ArgumentException("Invalid mesh after removing colliniear vs");
                CheckRemovedArrays(numFaces, geometry.FaceCount, removedFaces);

                faceMappingOut = UpdateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);
                c.Set(geometry, false);
            }
            catch (Exception e) {
                Editor3DState.Warning(geometryErrorMessage(c, e.Message));
            }
        }

        /// <summary>
        /// Run Split self intersect.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        /// <param name="affectedFaces">The affected faces.</param>
        /// <param name="allowTopologyChanges">True to allow topology changes, false to disallow.</param>
        /// <param name="remappedFacesIn">The remapped faces in.</param>
        /// <param name="ramappedFacesOut">The ramapped faces out, replaced by the spliced mapping.</param>
        internal static void RunSplitSelfIntersect(ToolShape c, IntList affectedFaces, bool allowTopologyChanges, int[] remappedFacesIn, ref int[] ramappedFacesOut)
        {
            try 
            { 
                IntList addedFaces = new IntList();
                IntList nAddedFaces = new IntList(); //to deal with faces on which 1 or more faces are added
               
                C3DGeometryData geometry = new C3DGeometryData(c, true);
                // affectedFaces uses original face ids and is mapped to current indices through
                // remappedFacesIn.
                IntList faces = UpdateFaceListWithFaceMapping(affectedFaces, remappedFacesIn, geometry.FaceCount);

                SplitSelfIntersectingFaces.DoSplitSelfIntersectingFaces(geometry, faces, allowTopologyChanges, false, addedFaces, nAddedFaces);       
                if (!IsValidMesh(geometry))
                    throw new ArgumentException("Invalid mesh after removing colliniear vs");

                // remappedFacesIn is shifted in place to account for the faces added by the split,
                // and ramappedFacesOut is replaced by the spliced copy.
                ramappedFacesOut = UpdateFaceMappingAddedFaces(addedFaces, nAddedFaces, remappedFacesIn, ramappedFacesOut);
                c.Set(geometry, false);
            }
            catch (Exception e) {
                Editor3DState.Warning(geometryErrorMessage(c, e.Message));
            }
        }

        /// <summary>
        /// Run Intersect edge.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        /// <param name="edgeIntersectFilter">The edge intersect filter.</param>
        private void RunIntersectEdge(ToolShape c, IntList edgeIntersectFilter)
        {
            try
            {
                C3DGeometryData geometry = new C3DGeometryData(c, true);
                // The filter is translated to current face indices, because the merge may already
                // have removed faces.
                IntList edgeIntersectFilter_temp = UpdateFaceListWithFaceMapping(edgeIntersectFilter, faceMappingIn, geometry.FaceCount);

                // This step does not update the face mapping.
                AdvancedCleanup.IntersectEdges(geometry, edgeIntersectFilter_temp, DISTANCETOL, false, null);
                // Edge intersection can leave a face that refers to the same vertex index more
                // than once. That is repaired before the geometry is stored back.
                geometry.VertexAttr[0] = C3DGeometryContainerUtils.FixDuplicateIndicesInFaces(geometry.VertexAttr[0], geometry.Indices[0], geometry.Faces[0]);
                c.Set(geometry, false);
            }
            catch (Exception e) {
                Editor3DState.Warning(geometryErrorMessage(c, "intersect edges: " + e.Message));
            }
        }

        /// <summary>
        /// Init face mapping.
        /// </summary>
        /// <param name="faceMapIn">The face map in.</param>
        /// <param name="faceMapOut">The face map out.</param>
        /// <param name="faceCount">The face count.</param>
        private void InitFaceMapping(int[] faceMapIn, int[] faceMapOut, int faceCount)
        {
            // Mappings that are given are used as they are, and any null one becomes the identity
            // over faceCount. For 3 faces that is {0, 1, 2}.
            SetInitialFaceMapping(faceMapIn, faceMapOut);
            if(faceMappingIn == null)
                faceMappingIn = CreateInitFaceMapping(faceCount);
            if(faceMappingOut == null)
                faceMappingOut = CreateInitFaceMapping(faceCount);
        }

        /// <summary>
        /// Cleanup shape.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        /// <param name="faceMapIn">The face map in.</param>
        /// <param name="faceMapOut">The face map out.</param>
        /// <param name="edgeIntersectFilter">The edge intersect filter.</param>
        internal void CleanupShape(ToolShape c, int[] faceMapIn, int[] faceMapOut, IntList edgeIntersectFilter)
        {
            try {
                // The face count is taken before any step changes the shape, so the identity
                // mapping matches the input faces.
                InitFaceMapping(faceMapIn, faceMapOut, c.FaceCount);

                // Merging runs first so that the later steps work on the merged vertices. The
                // steps share faceMappingIn and faceMappingOut, so they must run one after another
                // in this order for the mapping to track each change.
                RunMergeVertices(c);
                RunIntersectEdge(c, edgeIntersectFilter);
                // The split is given the instance's mapping arrays; it shifts faceMappingIn in
                // place and replaces faceMappingOut.
                RunSplitSelfIntersect(c, edgeIntersectFilter, false, faceMappingIn, ref faceMappingOut);
                RunRemoveCollinearVertices(c);
                // edgeIntersectFilter is also used as the set of faces to keep when duplicate
                // faces are removed.
                RunRemoveDoubleFaces(c, edgeIntersectFilter);

                RunRemoveZeroFaces(c);
            } catch (Exception e) {
                // Each step catches its own errors. This catch covers setup and any failure
                // outside the steps.
                Editor3DState.Warning(geometryErrorMessage(c, "Processing geometry: " + e.Message));
            }
        }

        /// <summary>
        /// Geometry error message.
        /// </summary>
        /// <param name="c">The c geometry.</param>
        /// <param name="addInfo">The add info.</param>
        /// <returns>A string.</returns>
        private static string geometryErrorMessage(ToolShape c, string addInfo)
        {
            // This builds the warning text from the shape name and the extra detail, for example
            // "Could not simplify geometry 'Box' intersect edges: ...".
            return "Could not simplify geometry '" + c.Name + "' "+addInfo;
        }
    }
}
