/*
 * Builds geometry of type T either from per-attribute arrays with materials or from flat vertex,
 * index, count and hole arrays, and receives debug and warning text.
 */
using com.esri.lib3d.buffers;

namespace com.esri.filegdb
{
    internal interface IGeometryFactory<T>
    {
        void Debug(string str);
        void Warning(string str);
        T CreateGeometry(string name, float[][] vertexAttr, int[][] indices, int[][] counts, C3DMaterial[] materials);
        T CreateGeometry(string name, float[] vertices, int[] indices, int[] counts, int[] holes);
    }
}
