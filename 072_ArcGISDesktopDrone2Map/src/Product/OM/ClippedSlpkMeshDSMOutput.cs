/*
 * Defines the DSM counterpart of the clipped Slpk mesh output. It has the same base as the 3D mesh
 * output, but is tagged IProduct2D and IDSMMeshOutput and is named "dsm_mesh".
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class ClippedSlpkMeshDSMOutput : ClippedSlpkMeshOutput, IProduct2D, IDSMMeshOutput 
    {
        public override string OutputName => "dsm_mesh".ToLower();

        public ClippedSlpkMeshDSMOutput()
        {
            Label = OutputProductNames.MeshDSM;
            Type = ProjectProductTypeEnum.ClippedSlpkMeshDSM;
        }
   }
}
