/*
 * Reads a geometry's multipatch materials, its per-face material index table, whether it has
 * textures, and its triangulated vertex data, optionally with normals and UVs.
 */
using com.esri.tool;

namespace com.esri.filegdb
{
    internal interface IGeometryAcceess
    {
        MultipatchMaterial[] MultipatchMaterials { get; }
        int[] FaceToMaterialIdx { get; }
        int GetMultipatchMaterialIndex(MultipatchMaterial mm, bool add);
        bool HasMultipatchMaterials { get; }
        bool HasTextures { get; }
        float[][] GetTriangles(bool normals, bool uvs);
    }
}
