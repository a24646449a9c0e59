/*
 * Supplies one lazily created OM template that applies the base template's processing options and
 * then overrides two of them. When 2D products are among the option types being set and the
 * project is not SURE-processing, the workspace mosaic dataset output gets orthorectification
 * method None. When image adjustment is being set, camera model refinement is switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Sharing;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.OM
{
    class OMInspectionTemplate : OMTemplate
    {

        #region Fields
        private static OMInspectionTemplate _instance;

        #endregion

        #region Properties

        public override OMTemplateParameters Parameters { get; } = new OMInspectionTemplateParameters();

        #endregion

        #region Constructors

        private OMInspectionTemplate()
        {
        }

        #endregion

        #region Methods

        protected override async Task<bool> ApplyOptionsToProjectAsync(IOMDroneProject project, OMProcessingOptions options, IReadOnlyList<TemplateOptionsTypeEnum> optionTypesToSet)
        {
            // Base options are written first, so the overrides below replace any value the base
            // set for the same settings.
            await base.ApplyOptionsToProjectAsync(project, options, optionTypesToSet);

            // SURE-processing projects keep their existing orthorectification setting.
            if (!Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project) && optionTypesToSet.Contains(TemplateOptionsTypeEnum.Products2D))
            {
                project.SetOutputProductSetting(ProjectProductTypeEnum.OMWorkspaceMosaicDataset, "orthorectMethod", Drone2Map.Product.Service.OrthorectificationMethodEnum.None.ToString(), false);
            }

            if (optionTypesToSet.Contains(TemplateOptionsTypeEnum.AdjustImages))
            {
                // NO_REFINE keeps the camera model parameters from being refined during
                // adjustment.
                options.ComputeCameraModelParameters.Refine = "NO_REFINE";
            }

            return true;
        }

        #endregion

        #region Singleton

        /// <summary>
        /// The instance is created on first access and reused after that.
        /// </summary>
        public static OMInspectionTemplate Instance => _instance ?? (_instance = new OMInspectionTemplate());

        #endregion

        #region Properties

        public override string Id => "Full";

        #endregion

    }
}
