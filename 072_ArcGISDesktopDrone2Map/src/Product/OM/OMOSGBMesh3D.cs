/*
 * OSGB 3D mesh output with a default extension of ".osgb". Its "osgb" mesh folder and "Mesh"
 * result folder give a backup path of <results>\Mesh\backup\osgb.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMOSGBMesh3D : OMOSGBMeshBase, I3DMeshOutput
    {
        internal OMOSGBMesh3D()
        {
            Type = ProjectProductTypeEnum.OSGBMesh3D;
            DefaultExtension = ".osgb";
        }

        public override string MeshTypeName => "osgb";
        public override string MeshFolder => "osgb";

        internal override string ResultFolderName => "Mesh";
    }
}
