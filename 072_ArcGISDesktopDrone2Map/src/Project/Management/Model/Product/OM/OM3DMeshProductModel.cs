/*
 * Describes the 3D mesh product and its output formats: SLPK, clipped SLPK, 3D Tiles, OBJ and
 * OSGB. Fixed type lists decide which outputs can go on a map, get backups, show more settings,
 * are deleted, are enabled, or count as part of the model. Whether the product can be enabled
 * depends on the base checks plus Is3DAllowed, and licensing depends on the Drone2Map advanced
 * license. Existence and the on-disk output both come from searching ExistingOutputs for the four
 * unclipped types.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product;
using ArcGIS.Desktop.Drone2Map.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product.OM
{
    internal class OM3DMeshProductModel : SceneLayerProductModel
    {
        public override System.Windows.Media.ImageSource IconSource { get; } = Application.Current.Resources["3dMesh32"] as System.Windows.Media.ImageSource;
        /// <summary>
        /// ClippedSlpkMesh3D appears here and in OutputsToDelete but not in OutputsInProductModel
        /// or OutputsWithBackups, so a clipped layer can be mapped and is removed with the product
        /// without being counted as one of its outputs.
        /// </summary>
        public override IReadOnlyList<ProjectProductTypeEnum> MapEnabledProductTypes { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.ClippedSlpkMesh3D,
            ProjectProductTypeEnum.ThreeDTilesMesh
        };
        //this list controls which product types are added to the ArchiveZip
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsWithBackups { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.ThreeDTilesMesh,
            ProjectProductTypeEnum.OBJMesh3D,
            ProjectProductTypeEnum.OSGBMesh3D
        };
        /// <summary>
        /// Only the SLPK output offers extra settings; the other formats have none from this model.
        /// </summary>
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsWithMoreSettings { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D
        };
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsInProductModel { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.ThreeDTilesMesh,
            ProjectProductTypeEnum.OBJMesh3D,
            ProjectProductTypeEnum.OSGBMesh3D
        };

        public override IReadOnlyList<ProjectProductTypeEnum> OutputsToDelete { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.ThreeDTilesMesh,
            ProjectProductTypeEnum.OBJMesh3D,
            ProjectProductTypeEnum.OSGBMesh3D,
            ProjectProductTypeEnum.ClippedSlpkMesh3D    
        };

        /// <summary>
        /// Enabling the product turns on only SlpkMesh3D; the other formats are not in this list.
        /// </summary>
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsToEnable { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D
        };

        internal OM3DMeshProductModel(IDroneProject project) : base(project)
        {

        }
        /// <summary>
        /// Both conditions must hold, so a project where 3D is not allowed cannot enable the mesh
        /// even when the base checks pass.
        /// </summary>
        public override bool CanEnableProduct => base.CanEnableProduct && Is3DAllowed;
        public override bool IsProductLicensed => Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed;

        public override string Label => Strings.Mesh3D;

        /// <summary>
        /// Returns the first of the four unclipped mesh types in ExistingOutputs order, or null
        /// when only a clipped SLPK or nothing exists.
        /// </summary>
        protected override Task<IProjectOutput> GetOutputProductForOnDiskFolderAsync()
        {
            return Task.FromResult(ExistingOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkMesh3D ||
                                                                            x.Type == ProjectProductTypeEnum.ThreeDTilesMesh ||
                                                                            x.Type == ProjectProductTypeEnum.OBJMesh3D ||
                                                                            x.Type == ProjectProductTypeEnum.OSGBMesh3D));
        }

        /// <summary>
        /// Uses the same four types as GetOutputProductForOnDiskFolderAsync, so the product exists
        /// exactly when that method finds an output; changing one list and not the other would
        /// split them.
        /// </summary>
        public override bool ProductExists =>
            ExistingOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkMesh3D ||
                                                x.Type == ProjectProductTypeEnum.ThreeDTilesMesh ||
                                                x.Type == ProjectProductTypeEnum.OBJMesh3D ||
                                                x.Type == ProjectProductTypeEnum.OSGBMesh3D) != null;

    }
}
