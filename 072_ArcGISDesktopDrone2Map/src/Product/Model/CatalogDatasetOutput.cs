/*
 * A polyline feature-class output in a file geodatabase that is kept only for catalog datasets.
 * Its constructor flags it to appear as a map layer, in the output tab and always in the catalog,
 * with a product class schema file. Several outputs of this type may exist at once, but
 * duplicating its map layer is refused. Its label prefers the output's file name over the
 * inherited label.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
#pragma warning disable CS8603 // Possible null reference return.

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Class is used to separate out an output that is only for Catalog Datasets.
    /// </summary>
    internal class CatalogDatasetOutput : FgdbFeatureClassOutput<Polyline>, IAddableToMap
    {
        public bool IsVisibleInMap { get; set; } = true;

        #region ctor
        public CatalogDatasetOutput()
        {
            Flags |= ProjectOutputFlags.SupportsMapLayer | ProjectOutputFlags.ShowInOutputTab | ProjectOutputFlags.AlwaysShowInCatalog | ProjectOutputFlags.HasProductClassSchemaFile;
            Type = ProjectProductTypeEnum.CatalogDataset;
            // Lets several outputs of this type exist side by side; layer duplication is turned
            // off separately by CanDuplicateLayerAsync.
            AreDuplicatesAllowed = true;
        }
        #endregion
        public override string Label
        {
            get
            {
                // Once OutputPath is set, the label is its last path segment, so a path ending in
                // "\proj.gdb\Catalog1" gives "Catalog1".
                if (!string.IsNullOrEmpty(OutputPath))
                {
                    return Path.GetFileName(OutputPath);
                }
                return base.Label;
            }
        }

        public override Task<bool> CanDuplicateLayerAsync()
        {
            // Completes at once with false, so this output's layer is never offered for
            // duplication.
            return Task.FromResult(false);
        }
    }
}
