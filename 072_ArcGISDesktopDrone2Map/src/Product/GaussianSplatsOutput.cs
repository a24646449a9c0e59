using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Gaussian splats of the scene (a 3D product): written in a format
    /// (<see cref="GaussianSplatsTypeName"/>) kept in its own folder
    /// (<see cref="GaussiansSplatsFolder"/>).
    /// </summary>
    internal abstract class GaussianSplatsOutput : ProjectOutput, IProduct3D
    {
        protected GaussianSplatsOutput()
        {
            DataType = ProjectProductDataTypeEnum.GaussianSplats;
            Flags |= ProjectOutputFlags.Product3DOptions | ProjectOutputFlags.DoNotClip;
        }

        [JsonIgnore]
        public abstract string GaussianSplatsTypeName { get; }

        [JsonIgnore]
        public abstract string GaussiansSplatsFolder { get; }
    }
}
