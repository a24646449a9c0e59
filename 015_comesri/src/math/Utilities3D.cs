/*
 * Repairs and compacts flat vertex arrays for indexed meshes. The Cleanup overloads replace
 * vertices containing NaN with the midpoint of their repaired predecessor and their next valid
 * successor, working in place on packed xyz triples or on a given component count. The overloads
 * that also take indices then drop vertices no index refers to and rewrite the indices in place;
 * RemoveUnreferencedVertices does the same without repair. ApplyMatrix transforms one packed point
 * by a 4x4 matrix with a perspective divide.
 */
using com.esri.util;
using System;

namespace com.esri.math
{
    internal static class Utilities3D
    {

        /// <summary>
        /// Expects a length that is a multiple of 3; it modifies and returns the same array.
        /// </summary>
        internal static float[] Cleanup(float[] vertices)
        {
            float xLast = 0, yLast = 0, zLast = 0;
            // Seeds the previous vertex with the last valid triple, scanning down to index 3, so a
            // NaN at the start averages with the end of the array. With no valid triple the seed
            // stays (0,0,0).
            for (int i = vertices.Length - 3; i >= 3; i -= 3)
            {
                // The product is NaN when any component is NaN, and also when one component is
                // infinite and another is zero.
                if (!float.IsNaN((vertices[i] * vertices[i + 1] * vertices[i + 2])))
                {
                    xLast = vertices[i];
                    yLast = vertices[i + 1];
                    zLast = vertices[i + 2];
                    break;
                }
            }

            for (int i = 0; i < vertices.Length; i += 3)
            {
                if (float.IsNaN((vertices[i] * vertices[i + 1] * vertices[i + 2])))
                {
                    // If no valid triple follows, next falls back to the previous vertex, so
                    // trailing NaNs copy it.
                    float xNext = xLast;
                    float yNext = yLast;
                    float zNext = zLast;
                    for (int j = i + 3; j < vertices.Length; j += 3)
                    {
                        if (!float.IsNaN((vertices[j] * vertices[j + 1] * vertices[j + 2])))
                        {
                            xNext = vertices[j];
                            yNext = vertices[j + 1];
                            zNext = vertices[j + 2];
                            break;
                        }
                    }
                    // Example: A, NaN, NaN, D becomes A, (A+D)/2, ((A+D)/2+D)/2, D, since each
                    // repaired vertex becomes the previous vertex for the next one.
                    vertices[i] = (xLast + xNext) / 2.0f;
                    vertices[i + 1] = (yLast + yNext) / 2.0f;
                    vertices[i + 2] = (zLast + zNext) / 2.0f;
                }
                xLast = vertices[i];
                yLast = vertices[i + 1];
                zLast = vertices[i + 2];
            }
            return vertices;
        }

        /// <summary>
        /// Repairs NaNs, then drops vertices no index refers to. Every index must lie in 0 to
        /// vertices.Length/3 - 1. When every vertex is referenced, the repaired array is returned
        /// and indices stay unchanged.
        /// </summary>
        internal static float[] Cleanup(float[] vertices, int[] indices)
        {
            vertices = Cleanup(vertices);
            int size = vertices.Length / 3;
            // Find all referenced vertices
            BitSet refs = new BitSet(size);
            foreach (int index in indices)
            {
                refs[index] = true;
            }
            int numRef = refs.Cardinality;
            if (numRef == size)
            {
                return vertices;
            }
            // Collect referenced vertices and generate a map
            // from old to new indices
            int[] indexMap = new int[size];
            float[] newVertices = new float[numRef * 3];
            int newIndex = 0;
            int oldDisp = 0;
            int newDisp = 0;
            for (int i = 0; i < size; i++)
            {
                if (refs[i])
                {
                    newVertices[newDisp++] = vertices[oldDisp++];
                    newVertices[newDisp++] = vertices[oldDisp++];
                    newVertices[newDisp++] = vertices[oldDisp++];
                }
                else
                {
                    oldDisp += 3;
                    // newIndex counts, as a negative number, the unreferenced vertices seen so
                    // far.
                    newIndex--;
                }
                // indexMap holds the shift to add to each old index. Example: four vertices with
                // vertex 1 unused give indexMap 0, -1, -1, -1, so index 3 becomes 2.
                indexMap[i] = newIndex;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] += indexMap[indices[i]];
            }
            return newVertices;
        }

        /// <summary>
        /// Same repair for vertices of any component count, with a length that must be a multiple
        /// of components. NaN is checked per component, so infinities are left alone here.
        /// </summary>
        internal static float[] Cleanup(float[] vertices, int components)
        {
            float[] vertexLast = new float[components];
            float[] vertexNext = new float[components];
            // Seeds from the last NaN-free vertex above vertex 0; the seed stays all zero when
            // none is found.
            for (int i = vertices.Length - components; i >= components; i -= components)
            {
                bool hasNaN = false;
                for (int j = 0; j < components; j++) { if (float.IsNaN(vertices[i + j])) hasNaN = true; }
                if (!hasNaN)
                {
                    for (int j = 0; j < components; j++) { vertexLast[j] = vertices[i + j]; }
                    break;
                }
            }

            for (int i = 0; i < vertices.Length; i += components)
            {
                bool hasNaN = false;
                for (int j = 0; j < components; j++) { if (float.IsNaN(vertices[i + j])) hasNaN = true; }
                if (hasNaN)
                {
                    for (int j = 0; j < components; j++) { vertexNext[j] = vertexLast[j]; }
                    for (int j = i + components; j < vertices.Length; j += components)
                    {
                        hasNaN = false;
                        for (int k = 0; k < components; k++) { if (float.IsNaN(vertices[j + k])) hasNaN = true; }
                        if (!hasNaN)
                        {
                            for (int k = 0; k < components; k++) { vertexNext[k] = vertices[j + k]; }
                            break;
                        }
                    }
                    for (int j = 0; j < components; j++) { vertices[i + j] = (vertexLast[j] + vertexNext[j]) / 2; }
                }

                for (int j = 0; j < components; j++) { vertexLast[j] = vertices[i + j]; }
            }
            return vertices;
        }

        /// <summary>
        /// Indexed Cleanup generalized to components floats per vertex, with the same index
        /// shifting and the same early return.
        /// </summary>
        internal static float[] Cleanup(float[] vertices, int[] indices, int components)
        {
            vertices = Cleanup(vertices, components);
            int size = vertices.Length / components;
            // Find all referenced vertices
            BitSet refs = new BitSet(size);
            foreach (int index in indices)
            {
                refs[index] = true;
            }
            int numRef = refs.Cardinality;
            if (numRef == size)
            {
                return vertices;
            }
            // Collect referenced vertices and generate a map
            // from old to new indices
            int[] indexMap = new int[size];
            float[] newVertices = new float[numRef * components];
            int newIndex = 0;
            int oldDisp = 0;
            int newDisp = 0;
            for (int i = 0; i < size; i++)
            {
                if (refs[i])
                {
                    for (int j = 0; j < components; j++) newVertices[newDisp++] = vertices[oldDisp++];
                }
                else
                {
                    oldDisp += components;
                    newIndex--;
                }
                indexMap[i] = newIndex;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] += indexMap[indices[i]];
            }
            return newVertices;
        }

        /// <summary>
        /// Transforms the point at point[index..index+2] with w = 1 by mat, read in column-major
        /// order so mat[12..14] is the translation, then divides by |w|. The sign of w is
        /// discarded. Example: an identity matrix with mat[15] = 2 halves every coordinate. result
        /// is allocated when null.
        /// </summary>
        internal static float[] ApplyMatrix(float[] mat, float[] point, int index, float[] result)
        {
            if (result == null)
            {
                result = new float[3];
            }
            // Coordinates are read before any write, so result may be the same array as point when
            // index is 0.
            float x = point[index];
            float y = point[index + 1];
            float z = point[index + 2];
            float w = 1.0f;
            result[0] = mat[0] * x + mat[4] * y + mat[8] * z + mat[12] * w;
            result[1] = mat[1] * x + mat[5] * y + mat[9] * z + mat[13] * w;
            result[2] = mat[2] * x + mat[6] * y + mat[10] * z + mat[14] * w;
            w = mat[3] * x + mat[7] * y + mat[11] * z + mat[15] * w;
            // A w of zero yields infinite or NaN coordinates.
            w = 1.0f / Math.Abs(w);
            result[0] *= w;
            result[1] *= w;
            result[2] *= w;
            return result;
        }

        /// <summary>
        /// Same compaction as the indexed Cleanup, without NaN repair; indices change in place only
        /// when some vertex is dropped.
        /// </summary>
        internal static float[] RemoveUnreferencedVertices(float[] vertices, int[] indices)
        {
            int size = vertices.Length / 3;
            // Find all referenced vertices
            BitSet refs = new BitSet(size);
            foreach (int index in indices)
            {
                refs[index] = true;
            }
            int numRef = refs.Cardinality;
            if (numRef == size)
            {
                // All vertices are already referenced
                return vertices;
            }
            // Collect referenced vertices and generate a map
            // from old to new indices
            int[] indexMap = new int[size];
            float[] newVertices = new float[numRef * 3];
            int newIndex = 0;
            int oldDisp = 0;
            int newDisp = 0;
            for (int i = 0; i < size; i++)
            {
                if (refs[i])
                {
                    newVertices[newDisp++] = vertices[oldDisp++];
                    newVertices[newDisp++] = vertices[oldDisp++];
                    newVertices[newDisp++] = vertices[oldDisp++];
                }
                else
                {
                    oldDisp += 3;
                    newIndex--;
                }
                indexMap[i] = newIndex;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                // Adds the shift for the index's old position, giving its position in newVertices.
                indices[i] += indexMap[indices[i]];
            }
            return newVertices;
        }

    }

}
