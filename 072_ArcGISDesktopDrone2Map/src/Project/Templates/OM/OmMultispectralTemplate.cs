/*
 * Applies multispectral settings on top of the base OM template. After the base pass, it turns off
 * orthomosaic color balancing when 2D products are requested and sets the sparse point cloud
 * matching method. It also sets high point cloud density when general options are requested. Its
 * Id string matches the one used by MultispectralTemplate.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.OM
{
    internal class OmMultispectralTemplate : OMTemplate
    {
        /// <summary>
        /// Parameter object created once, together with the single instance.
        /// </summary>
        public override OMTemplateParameters Parameters { get; } = new OMMulispectralTemplateParameters();

        #region Singleton

        private static OmMultispectralTemplate _instance;
        private OmMultispectralTemplate()
        {
        }

        public static OmMultispectralTemplate Instance => _instance ?? (_instance = new OmMultispectralTemplate());

        #endregion

        public override string Id => "Multispectral";

        protected override async Task<bool> ApplyOptionsToProjectAsync(IOMDroneProject project, OMProcessingOptions options, IReadOnlyList<TemplateOptionsTypeEnum> optionTypesToSet)
        {
            // If either argument is null, nothing is changed, not even by the base pass, and the
            // caller gets false.
            if (project == null || options == null)
                return false;

            // Runs first, so the settings below are written afterwards and override any values the
            // base pass sets for the same settings.
            await base.ApplyOptionsToProjectAsync(project, options, optionTypesToSet);

            #region Create2DProducts
            if (optionTypesToSet.Contains(TemplateOptionsTypeEnum.Products2D))
            {
                // disable Color Balancing
                project.SetOutputProductSetting(Product.ProjectProductTypeEnum.Orthomosaic, "colorBalance", false, false);
            }
            #endregion

            #region Create3DProducts

            #region Sparse Point Cloud
            // set matching method
            if (options.GenerateLasPointCloudParameters?.SparsePointCloudParameters is GenerateDynamicMosaicLasPointCloudParameters pc)
            {
                // Set whatever option types are requested. This only happens when the sparse
                // parameters exist and are of the dynamic mosaic type; otherwise they are left as
                // they are.
                pc.MatchingMethod = "ETM";
            }
            #endregion
            #endregion


            #region General

            // point cloud density
            if (optionTypesToSet.Contains(TemplateOptionsTypeEnum.General))
                SetPointCloudDensity(options, DenseMatchingQualityEnum.HIGH);

            #endregion


            return true;
        }
    }
}
