/*
 * Defines the clipped Slpk mesh output for the 3D mesh. It reuses ClippedSlpkMeshOutput and only
 * sets its name, label and product type. Its IProduct3D and I3DMeshOutput interfaces mark it as
 * the 3D variant.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class ClippedSlpkMesh3DOutput : ClippedSlpkMeshOutput, IProduct3D, I3DMeshOutput 
    {
        public override string OutputName => "3d_mesh".ToLower();

        public ClippedSlpkMesh3DOutput()
        {
            Label = OutputProductNames.Mesh3D;
            Type = ProjectProductTypeEnum.ClippedSlpkMesh3D;
        }
    }
}
