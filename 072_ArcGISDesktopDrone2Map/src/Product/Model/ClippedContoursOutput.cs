/*
 * Abstract base for contour polylines made by clipping, shown in the catalog as a feature class
 * whose name and label carry a localized clip suffix. Where aux files go and how they are renamed
 * is handed to a ContoursOutputBase helper, the same one ContourOutput uses. After the inherited
 * copy succeeds, a project that is a LoggingAndGpSupport with contourExportSHP turned on also gets
 * a shapefile export. Those files are then registered as source aux files. Subclasses supply the
 * layer elevation type.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Util;
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Used for contours clipping Catalog Dataset products.
    /// </summary>
    internal abstract class ClippedContoursOutput : ClippedVectorOutput<Polyline>, IProductOutputLayerElevationTypeInfo, ICatalogable, IProduct2D
    {
        /// <summary>
        /// Holds no state; it only routes the aux-file hooks below to logic shared with
        /// ContourOutput.
        /// </summary>
        private readonly ContoursOutputBase _contourBase = new ContoursOutputBase();
        internal ClippedContoursOutput()
        {            
            Flags |= ProjectOutputFlags.HasColorMap | ProjectOutputFlags.HasSymbolizer | ProjectOutputFlags.HasStatistics
                | ProjectOutputFlags.SupportsMapLayer | ProjectOutputFlags.HasProductClassSchemaFile;
        }

        [JsonIgnore]
        CatalogableItemTypeEnum ICatalogable.CatalogDatasetItemType => CatalogableItemTypeEnum.FeatureClass;

        [JsonIgnore]
        public string CatalogItemName => this.OutputName + " " + Strings.Clip;

        [JsonIgnore]
        public string CatalogItemLabel => this.Label + " " + Strings.Clip;

        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(this.Type);

        public abstract LayerElevationType LayerElevationType { get; }

        protected override Task<string> GetProjectAuxOutputTargetPathAsync(IDroneProject droneProject)
        {
            return _contourBase.GetProjectAuxOutputTargetPathAsync(droneProject, this);
        }

        protected override string OnBeforeCopyAuxFile(IDroneProject droneProject, string sourceAuxPath)
        {
            return _contourBase.OnBeforeCopyAuxFile(droneProject, this, sourceAuxPath);
        }

        /// <summary>
        /// Copies the contour source product and optionally exports a shapefile into the product folder.
        /// Mirrors the logic in ContourOutput.CopySourceOutputFileAsync but adapted to ClippedVectorOutput backing source.
        /// </summary>
        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            // Call base to copy the source clipped output (the actual clipping results)
            bool baseResponse = await base.CopySourceOutputFileAsync(project, outputFile);

            // The shapefile step is skipped when the base copy fails or the project is not a
            // LoggingAndGpSupport. Either way the base result is returned unchanged.
            if (baseResponse && project is Project.LoggingAndGpSupport gpProject)
            {
                // If project supports GP, optionally export a shapefile in the product folder
                bool contourExportSHP = project.GetOutputProductSetting<bool>(Type, "contourExportSHP");
                if (contourExportSHP)
                {
                    // The directory is requested with force: true, and every file found in it
                    // afterwards is taken as part of this export.
                    string shapefileDirectory = Drone2MapModule.Instance.GetEmptyTempDirectory(force: true);
                    // Copies the feature class at OutputPath into temp.shp. CopyFeatures writes
                    // the shapefile's companion files next to it.
                    var exportShpArgs = Geoprocessing.MakeValueArray(this.OutputPath, Path.Combine(shapefileDirectory, "temp.shp"));
                    var exportShpTool = new GPToolInfo(
                        GeoprocessingLabels.ExportingShapefile,
                        "management.CopyFeatures",
                        ProjectWorkflowCategory.Product,
                        exportShpArgs);

                    // The tool's result is not checked; whatever files exist in the directory
                    // afterwards are added.
                    await gpProject.ExecuteGPToolAsync(exportShpTool);

                    if (Directory.Exists(shapefileDirectory))
                    {
                        // Each file here is later copied through OnBeforeCopyAuxFile, which
                        // renames temp.* to ProjectName_OutputName.* with the same extension.
                        AddSourceAuxFiles(Directory.GetFiles(shapefileDirectory));
                    }
                }
            }

            return baseResponse;
        }
    }
}
