/*
 * Thermal counterpart of the OM multispectral template. After the base pass, it sets high point
 * cloud density when general options are requested and sets the sparse point cloud matching
 * method. Unlike the multispectral one, it leaves orthomosaic color balancing untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.OM
{
    internal class OmThermalTemplate : OMTemplate
    {
        public override OMTemplateParameters Parameters { get; } = new OMThermalTemplateParameters();

        #region Singleton

        private static OmThermalTemplate _instance;
        private OmThermalTemplate()
        {
        }

        public static OmThermalTemplate Instance => _instance ?? (_instance = new OmThermalTemplate());

        #endregion

        public override string Id => "Thermal";

        protected override async Task<bool> ApplyOptionsToProjectAsync(IOMDroneProject project, OMProcessingOptions options, IReadOnlyList<TemplateOptionsTypeEnum> optionTypesToSet)
        {
            // Returns false at once, skipping the base pass, if options or project is null.
            if (options == null || project == null)
                return false;

            // Awaited before the changes below, so they are applied on top of the base settings.
            await base.ApplyOptionsToProjectAsync(project, options, optionTypesToSet);

            #region General
            // point cloud density
            if (optionTypesToSet.Contains(TemplateOptionsTypeEnum.General))
                SetPointCloudDensity(options, DenseMatchingQualityEnum.HIGH);
            #endregion

            #region Create3DProducts

            #region Sparse Point Cloud
            // set matching method
            if (options.GenerateLasPointCloudParameters?.SparsePointCloudParameters is GenerateDynamicMosaicLasPointCloudParameters pc)
            {
                // Applied regardless of optionTypesToSet. It is skipped when the sparse parameters
                // are missing or of another type.
                pc.MatchingMethod = "ETM";
            }
            #endregion

            #endregion
            return true;
        }
    }
}
