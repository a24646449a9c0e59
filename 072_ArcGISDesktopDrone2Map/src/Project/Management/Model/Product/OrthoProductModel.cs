/*
 * Models the orthomosaic product on top of the merge-tiles base, with Orthomosaic as the merged
 * type. The icon and label depend on the project: SURE-processed projects get the true-ortho icon,
 * and other projects get the standard one. SUREOrthoTileMosaicDataset outputs count as members of
 * this model, can be added to a map, and make the product exist. When a tile package is built, the
 * full orthomosaic is used before the clipped one.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Management;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
    internal class OrthoProductModel : MergeTilesEnabledOutputProduct
    {
        protected override ProjectProductTypeEnum MergedTilesType => ProjectProductTypeEnum.Orthomosaic;

        public override ImageSource IconSource
        {
            get
            {
                // This default is kept only for SURE-processed projects; every other project
                // switches to the standard ortho icon.
                var imageName = "TrueOrtho32";
                if (!Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(Project))
                {
                    imageName = "RasterOrthoPPOrthoWorkflowMap32";
                }

                return Application.Current.Resources[imageName] as ImageSource;
            }
        }
        public override IReadOnlyList<ProjectProductTypeEnum> MapEnabledProductTypes { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic,
            ProjectProductTypeEnum.SUREOrthoTileMosaicDataset
        };

        /// <summary>
        /// The private lists are exposed through the read-only overrides below, so callers cannot
        /// add to them through the interface type.
        /// </summary>
        private List<ProjectProductTypeEnum> _outputsWithBackups { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic
        };

        public override IReadOnlyList<ProjectProductTypeEnum> OutputsWithBackups => _outputsWithBackups;
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsWithMoreSettings { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic
        };

        public override IReadOnlyList<ProjectProductTypeEnum> OutputsToDelete { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic,
            ProjectProductTypeEnum.ClippedOrthomosaic
        };
        private List<ProjectProductTypeEnum> _outputsToEnable { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic
        };

        /// <summary>
        /// Returns the list named _outputsToEnable, which holds only Orthomosaic; OutputsToEnable
        /// itself is not overridden here.
        /// </summary>
        public override IReadOnlyList<ProjectProductTypeEnum> OutputsInProductModel => _outputsToEnable;
        public override string Label =>
            //the GetResourceString can return TrueOrtho.  We want to display Ortho.
            StringUtils.Instance.GetOrthoResourceString(Project, "Orthomosaic");
        #region Constructor
        public OrthoProductModel(IDroneProject project) : base(project)
        {
        }
        #endregion
        /// <summary>
        /// Looks in ReferenceOutputs rather than ExistingOutputs and ignores the clipped and SURE
        /// outputs; the result is null when no Orthomosaic reference exists.
        /// </summary>
        protected override Task<IProjectOutput> GetOutputProductForOnDiskFolderAsync()
        {
            return Task.FromResult(ReferenceOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Orthomosaic));
        }

        /// <summary>
        /// Adds SUREOrthoTileMosaicDataset to whatever the base counts as part of the model, so
        /// SURE tile datasets are handled with the orthomosaic.
        /// </summary>
        protected override bool IsOutputPartOfThisModel(IProjectOutput output)
        {
            return base.IsOutputPartOfThisModel(output) ||
                output.Type == ProjectProductTypeEnum.SUREOrthoTileMosaicDataset;
        }

        /// <summary>
        /// The product exists when either an Orthomosaic or a SURE tile mosaic dataset is present,
        /// even if only the SURE dataset exists.
        /// </summary>
        public override bool ProductExists =>
            ExistingOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Orthomosaic ||
                                                x.Type == ProjectProductTypeEnum.SUREOrthoTileMosaicDataset) != null;

        #region ArchiveZip
        /// <summary>
        /// A new list is built on each access, holding the two types a tile package can come from.
        /// </summary>
        internal override IReadOnlyList<ProjectProductTypeEnum> TilePackageOutputTypes => new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Orthomosaic,
            ProjectProductTypeEnum.ClippedOrthomosaic
        };
        #endregion
        /// <summary>
        /// ToDictionary throws if two tile package outputs share a Type. For outputs
        /// [ClippedOrthomosaic, Orthomosaic] the lookup returns Orthomosaic, and with only the
        /// clipped output it returns that one.
        /// </summary>
        internal override ITilePackageSource PreferredTilePackageSource()
        {
            var tilePackageOutputs = TilePackageOutputs;
            var lookup = tilePackageOutputs.ToDictionary(x => x.Type, x => x);

            if (lookup.TryGetValue(ProjectProductTypeEnum.Orthomosaic, out var orthomosaicOutput))
                return orthomosaicOutput;

            if (lookup.TryGetValue(ProjectProductTypeEnum.ClippedOrthomosaic, out var clippedOrthomosaicOutput))
                return clippedOrthomosaicOutput;

            //Default to first type (should only be 2 types in list above).
            return tilePackageOutputs.FirstOrDefault();
        }
    }
}
