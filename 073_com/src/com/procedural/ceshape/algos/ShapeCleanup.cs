/*
 * Runs a fixed sequence of mesh cleanup passes on a shape and keeps two face index maps in step
 * with the changes. cleanupShape first sets up faceMappingIn (original face to current face, -1
 * once removed) and faceMappingOut (current face to original face, -1 for faces added by cleanup).
 * It then optionally flattens holes, merges close vertices and removes near-zero faces. Unless
 * onlyCleanupAlgo is set, it also removes collinear vertices and intersects edges. Each pass
 * except hole flattening works on a deep copy, checks the result, updates the maps and only then
 * writes the copy back, so a pass that throws leaves the shape as the previous pass left it and
 * only logs a warning. The final maps are read through the getters after cleanupShape returns.
 */
using System;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using com.procedural.ceshape.algos.cleanup;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.tesselator;
using org.renleza.math;
using org.renleza.util;


namespace com.procedural.ceshape.algos
{
    
    internal class ShapeCleanup
    {
        /// <summary>
        /// Indexed by original face, it holds that face's index in the current mesh, or -1 once a
        /// pass removed it. The removal and insertion helpers change it in place, so an array
        /// supplied by the caller is changed too.
        /// </summary>
        internal int[] faceMappingIn = null;

        /// <summary>
        /// Indexed by current face, it holds the original face that face came from, or -1 for faces
        /// added during cleanup. It is reassigned after each pass that removes or adds faces.
        /// </summary>
        internal int[] faceMappingOut = null;

        /// <summary>
        /// Angle tolerance handed to the collinear-vertex pass.
        /// </summary>
        internal float ANGLETOL = 1.5f;

        /// <summary>
        /// Distance tolerance shared by the merge, zero-face and edge-intersection passes.
        /// </summary>
        internal float DISTANCETOL = 0.001f;

        /// <summary>
        /// Receives the warnings logged when a pass fails.
        /// </summary>
        private Editor3DState est = null;

        public ShapeCleanup(Editor3DState est)
        {
           
            this.est = est;
        }

        public virtual void  cleanupShape(IShape c, int[] faceMapIn,
                                              int[] faceMapOut, IntList edgeIntersectFilter, bool onlyCleanupAlgo) 
        {
            // Same as the six-argument overload with hole flattening turned on.
            cleanupShape(c, faceMapIn, faceMapOut, edgeIntersectFilter, onlyCleanupAlgo, true);
        }

        public virtual int[] getFaceMappingIn()
        {

            return faceMappingIn;
        }

        public virtual int[] getFaceMappingOut()
        {

            return faceMappingOut;
        }

        /// <summary>
        /// Creates a deep copy of the provided shape. I.e. it copies all arrays.
        /// </summary>
        /// <param name="c">the shape to copy</param>
        /// <returns>deep copy of c</returns>
        private static C3DGeometryData createDeepCopyOfData(IShape c)
        {
            // The cast throws if the shape is not also a geometry container; every caller makes
            // this call inside its try block and turns the failure into a warning.
            C3DGeometryData data = new C3DGeometryData((IC3DGeometryContainer)c);
            // With its own arrays, the copy can be edited by a pass while the shape keeps its old
            // geometry until set is called.
            data.deepCopyArrays();
            return data;
        }

        /// <summary>
        /// checks if the geometry has a valid mesh.
        /// </summary>
        /// <param name="c">the geometry</param>
        /// <returns>true if mesh is ok</returns>
        private bool isValidMesh(IC3DGeometryContainer c)
        {
            // Only the first faces array and the first vertex attribute array are inspected, and a
            // mesh counts as valid when both exist and are non-empty.
            if (c == null)
            {
                return false;
            }
            else if (c.getFaces().Length < 1 ||
                        c.getFaces()[0].Length == 0 ||
                        c.getVertexAttr().Length < 1 ||
                        c.getVertexAttr()[0].Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// checks if face number change is the same also in the removed faces array.
        /// if not, just prints a warning into console.
        /// </summary>
        /// <param name="faceCountIn">face count before change</param>
        /// <param name="faceCountOut">face count after change</param>
        /// <param name="removedFaces">removed faces array</param>
        private static void checkRemovedArrays(int faceCountIn, int faceCountOut, IntList removedFaces)
        {
            int faceCountChange = faceCountIn - faceCountOut;
            int numReportedFaces = removedFaces.size();
            // A mismatch is only reported, and the caller still updates the maps with the reported
            // list.
            if ((faceCountIn - faceCountOut) != removedFaces.size())
            {
                global::System.Console.WriteLine("WARNING: Cleanup removed faces array incorrect! deleted in mesh: " + faceCountChange + ", in array: " + numReportedFaces);
            }
        }

        /// <summary>
        /// updates face mapping according to the removed faces array
        /// </summary>
        /// <param name="removedFaces">removed faces array</param>
        /// <param name="faceMappingIn">face mapping before cleanup</param>
        /// <param name="faceMappingOut">face mapping after cleanup</param>
        /// <returns>updated face mapping</returns>
        private static int[] updateFaceMappingRemovedFaces(IntList removedFaces, int[] faceMappingIn, int[] faceMappingOut)
        {
            int offset = 0;
            // Indices in removedFaces refer to the mesh before this pass and are taken as
            // ascending, so offset subtracts the faces already removed from faceMappingOut.
            // Example: removedFaces [1,3] on identity maps of five faces gives faceMappingOut
            // [0,2,4] and faceMappingIn [0,-1,1,-1,2].
            for (int i = 0; i < removedFaces.size(); i++)
            {
                int index = removedFaces.get(i);
                // A -1 entry ends the list early.
                if (index == -1)
                {
                    break;
                }
                int idxFaceMappedIn = faceMappingOut[index - offset];
                faceMappingOut = ArrayUtilities.remove(faceMappingOut, index - offset);
                ++offset;
                // A removed face that cleanup itself added has no original face, so there is
                // nothing to clear in faceMappingIn.
                if (idxFaceMappedIn == -1)
                {
                    continue;
                }
                if (idxFaceMappedIn < faceMappingIn.Length)
                {
                    faceMappingIn[idxFaceMappedIn] = -1;
                }
                // Every still-mapped original face above the removed one moves down by one current
                // index.
                for (int j = idxFaceMappedIn + 1; j < faceMappingIn.Length; ++j)
                {
                    if (faceMappingIn[j] != -1)
                    {
                        --faceMappingIn[j];
                    }
                }
            }
            return faceMappingOut;
        }

        /// <summary>
        /// error message for the geometry simplification
        /// </summary>
        /// <param name="c">the geometry</param>
        /// <param name="addInfo">error message from exception</param>
        /// <returns>error message</returns>
        private string geometryErrorMessage(IShape c, String addInfo)
        {
            return "Could not simplify geometry '" + c.getName() + "' " + addInfo;
        }

        private void setInitialFaceMapping(int[] faceMappingIn, int[] faceMappingOut)
        {

            this.faceMappingIn = faceMappingIn;
            this.faceMappingOut = faceMappingOut;
        }

        /// <summary>
        /// Identity map, where face i maps to i.
        /// </summary>
        private static int[] createInitFaceMapping(int faceCount)
        {
            int[] faceMap = new int[faceCount];
            for (int i = 0; i < faceCount; i++)
            {
                faceMap[i] = i;
            }
            return faceMap;
        }

        /// <summary>
        /// Updates face mapping according to the added faces array from geometry simplification
        /// </summary>
        /// <param name="addedFaces">all added faces</param>
        /// <param name="faceMappingIn">face mapping before</param>
        /// <param name="faceMappingOut">face mapping after</param>
        /// <returns>updated face mapping</returns>
        public static int[] updateFaceMappingAddedFaces(IntList addedFaces, int[] faceMappingIn, int[] faceMappingOut)
        {
            // Example: faceMappingIn [0,1,2] with addedFaces [0] yields faceMappingOut [0,-1,1,2]
            // and faceMappingIn [0,2,3].
            for (int j = 0; j < addedFaces.size(); ++j)
            {
                int idxFace = addedFaces.get(j);
                // A -1 entry terminates the added-face list.
                if (idxFace == -1)
                {
                    break;
                }
                faceMappingOut = ArrayUtilities.insert(faceMappingOut, -1, idxFace + 1);
                // Every original face mapped after idxFace is shifted up by one, since the new
                // face is inserted after it.
                for (int k = 0; k < faceMappingIn.Length; ++k)
                {
                    if (faceMappingIn[k] > idxFace)
                    {
                        ++faceMappingIn[k];
                    }
                }
            }
            return faceMappingOut;
        }
        
        /// <summary>
        /// first flattens the hole sturcture of the geometry, removes zero faces 
        /// (faces with almost no area and no gradient normals)
        /// then 
        /// optionally removes collinear vertices and intersects triangle edges with each other and then looks for coinciding kanten.
        /// </summary>
        /// <param name="c">the geometry</param>
        public virtual void cleanupShape(IShape c, int[] faceMapIn, int[] faceMapOut,
                                       IntList edgeIntersectFilter, bool onlyCleanupAlgo, bool flattenHoleStructure)
        {
            
            try
            {

                // The maps are reset on every call, either from the given arrays or as identity
                // maps sized to the current face count.
                initFaceMapping(faceMapIn, faceMapOut, c.getFaceCount());

                if (flattenHoleStructure)
                {
                    this.flattenHoleStructure(c);
                }
                // Pass order matters, because each pass reads the mesh and the maps as the
                // previous pass left them.
                runMergeVertices(c);

                runRemoveZeroFaces(c);

                if (!onlyCleanupAlgo)
                {
                    runRemoveCollinearVertices(c);

                 runIntersectEdge(c, edgeIntersectFilter);
                    
                }
            }
            catch (Exception e)
            {
                // Only failures outside the four copy-based passes end up here, for example in
                // hole flattening or map setup, because each of those passes catches its own
                // exceptions.
                est.warning(
                        geometryErrorMessage(c, "Processing geometry: " + e.Message));
            }
        }
        
      

        private void initFaceMapping(int[] faceMapIn, int[] faceMapOut, int faceCount)
        {
            setInitialFaceMapping(faceMapIn, faceMapOut);
            // A null argument gets an identity map, while a non-null array is kept as given and
            // not copied.
            if (faceMappingIn == null)
            {
                faceMappingIn = createInitFaceMapping(faceCount);
            }
            if (faceMappingOut == null)
            {
                faceMappingOut = createInitFaceMapping(faceCount);
            }
        }
        
        private void flattenHoleStructure(IShape c)
        {
            // Unlike the other passes, this one hands the shape itself to the helper rather than a
            // deep copy. A null result leaves the maps unchanged.
            IntList addedFaces = IC3DGeometryContainerUtils.flattenHoleStructure(c);
            if (addedFaces != null)
            {
                this.faceMappingOut = updateFaceMappingAddedFaces(addedFaces, faceMappingIn, faceMappingOut);
            }
        }
        
        private void runMergeVertices(IShape c)
        {
            try
            {
                // Face count before the pass, later compared against the removed list.
                int faceCount = c.getFaceCount();
                C3DGeometryData data = createDeepCopyOfData(c);
                IntList removedFaces = MergeVertices.mergeVertices(data, DISTANCETOL);

                // Throwing here skips the map update and c.set, so the shape keeps its geometry
                // from before the pass.
                if (!isValidMesh(data))
                {
                    throw new Exception(
                                    "Invalid mesh object after merge vertices");
                }

                checkRemovedArrays(faceCount, data.getFaceCount(), removedFaces);

                faceMappingOut = updateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);

                c.set(data);
            }
            catch (Exception e)
            {
                est.warning(geometryErrorMessage(c, e.Message));
            }
        }
        
        private void runRemoveZeroFaces(IShape c)
        {
            try
            {
                int faceCount = c.getFaceCount();
                C3DGeometryData data = createDeepCopyOfData(c);
                IntList removedFaces = RemoveZeroFaces.removeFacesZero(data, DISTANCETOL, false);

                // As in the merge pass, a failed check leaves both the maps and the shape
                // unchanged.
                if (!isValidMesh(data))
                {
                    throw new Exception(
                                    "Invalid mesh object after removing zero faces");
                }

                checkRemovedArrays(faceCount, data.getFaceCount(), removedFaces);

                faceMappingOut = updateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);

                c.set(data);
            }
            catch (Exception e)
            {
                est.warning(geometryErrorMessage(c, e.Message));
            }
        }
        
        private void runRemoveCollinearVertices(IShape c)
        {
            try
            {
                int faceCount = c.getFaceCount();
                C3DGeometryData data = createDeepCopyOfData(c);
                IntList removedFaces = RemoveColinear.removeColinearPoints(data, ANGLETOL, true, false);

                // A failed check leaves the maps and the shape as they were before this pass.
                if (!isValidMesh(data))
                {
                    throw new Exception(
                                    "Invalid mesh after removing colliniear vertices");
                }

                checkRemovedArrays(faceCount, data.getFaceCount(), removedFaces);

                faceMappingOut = updateFaceMappingRemovedFaces(removedFaces, faceMappingIn, faceMappingOut);

                c.set(data);
            }
            catch (Exception e)
            {
                est.warning(geometryErrorMessage(c, e.Message));
            }
        }
        
        private void runIntersectEdge(IShape c, IntList edgeIntersectFilter)
        {
            try
            {
                C3DGeometryData data = createDeepCopyOfData(c);

                IntList selectedFaces = null;
                // A null filter stays null when passed on; otherwise indices at or beyond the
                // copy's face count are dropped.
                if (edgeIntersectFilter!= null)
                {
                    selectedFaces = new IntList();

                    for (int i = 0; i < edgeIntersectFilter.size(); ++i)
                    {
                        int idxFace = edgeIntersectFilter.get(i);
                        if (idxFace < data.getFaceCount())
                        {
                            selectedFaces.add(idxFace);
                        }
                    }
                }

                // first intersect and create new faces
                AdvancedCleanup.intersectEdges(data, selectedFaces, DISTANCETOL, false, null);
                // then merge indices so that faces are a closed mesh again

                data.getVertexAttr()[0] = IC3DGeometryContainerUtils.fixDuplicateIndicesInFaces(data.getVertexAttr()[0], data.getIndices()[0], data.getFaces()[0]);

                // This pass does not update either face map.
                c.set(data);
            }
            catch (Exception e)
            {
                // A failure here leaves the shape as the zero-face or collinear pass left it.
                est.warning(geometryErrorMessage(c, "intersect edges: " + e.Message));
            }
        }
    }
}
