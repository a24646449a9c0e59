using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A mesh written as a scene layer package; it needs the advanced license.
    /// </summary>
    internal abstract class SlpkMeshOutput : MeshOutput, ISlpkMeshOutput
    {
        protected SlpkMeshOutput()
        {
            DefaultExtension = ".slpk";
        }

        public override string MeshTypeName => "slpk";

        public override Drone2MapLicenseLevelEnum MinimumLicenseLevel => Drone2MapLicenseLevelEnum.Advanced;
    }
}
