using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A textured mesh product: a file of the mesh's format (<see cref="MeshTypeName"/>) with its
    /// textures, kept in the mesh folder of its format (<see cref="MeshFolder"/>).
    /// </summary>
    internal abstract class MeshOutput : ProjectOutput
    {
        protected MeshOutput()
        {
            DataType = ProjectProductDataTypeEnum.Mesh;
            Flags |= ProjectOutputFlags.Product3DOptions;
        }

        /// <summary>
        /// The name of the mesh's format (slpk, obj, 3d_tiles, ...).
        /// </summary>
        [JsonIgnore]
        public abstract string MeshTypeName { get; }

        /// <summary>
        /// The folder of the mesh's format among the project's meshes.
        /// </summary>
        [JsonIgnore]
        public abstract string MeshFolder { get; }
    }
}
