using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Contour lines generated from an elevation surface into the project data; regeneration backs
    /// up the old data into a DEM-specific folder.
    /// </summary>
    internal abstract class ContourOutput : ProjectDataVectorOutput<Polyline>, ICatalogable, IProduct2D, ICustomBackupDirectoryOutput
    {
        private readonly ContoursOutputBase _contourBase = new ContoursOutputBase();
        internal ContourOutput()
        {
            Flags |= ProjectOutputFlags.SupportsMapLayer | ProjectOutputFlags.ShowInOutputTab | ProjectOutputFlags.HasSymbolizer | ProjectOutputFlags.AlwaysShowInCatalog;
        }

        /// <summary>
        /// Provides direction about where to backup the data file when the output is regenerated to prevent loss of data.
        /// </summary>
        /// <param name="project"></param> 
        /// <returns></returns>
        public string GetBackupDirectory(IDroneProject project)
        {
            // An empty result means no backup location is available, either because the project is
            // not an OM project or because it has no surface reconstruction results folder.
            if (!(project is IOMDroneProject omProject) || string.IsNullOrWhiteSpace(omProject.SurfaceReconResultsDirectory))
            {
                return string.Empty;
            }

            // For example, results "R", DEMFolder "dsm" gives "R\dsm\backup\contours".
            return Path.Combine(omProject.SurfaceReconResultsDirectory, this.DEMFolder, "backup", "contours");
        }

        [JsonIgnore]
        protected abstract string DEMFolder { get; }

        protected override bool HasShapeAuxFiles => true;

        [JsonIgnore]
        CatalogableItemTypeEnum ICatalogable.CatalogDatasetItemType => CatalogableItemTypeEnum.FeatureClass;

        [JsonIgnore]
        public string CatalogItemName => OutputName;

        [JsonIgnore]
        public string CatalogItemLabel => Label;

        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(Type);

        /// <summary>
        /// Stays null until the first override is added; the overrides last across runs because
        /// nothing here clears them.
        /// </summary>
        private Dictionary<string, object> _settingsOverride;

        /// <summary>
        /// Protocol for settings override key to allow callers to supply a CancellationToken via settings override.
        /// </summary>
        public const string CancellationTokenOverrideKey = "CancellationToken";

        /// <summary>
        /// Add a settings override entry used when processing this output.
        /// </summary>
        /// <param name="key">Setting key (case sensitive as used below)</param>
        /// <param name="value">Setting value</param>
        public void AddSettingsOverride(string key, object value)
        {
            // Blank keys are dropped without notice.
            if (string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            if (_settingsOverride == null)
            {
                _settingsOverride = new Dictionary<string, object>();
            }

            // A repeated key replaces the earlier value, so the last value given is the one used.
            if (_settingsOverride.ContainsKey(key))
            {
                _settingsOverride[key] = value;
            }
            else
            {
                _settingsOverride.Add(key, value);
            }
        }

        #region Override Methods

        /// <summary>
        /// Used to determine where to copy aux files to for the Product.
        /// </summary>
        /// <param name="droneProject"></param>
        /// <returns></returns>
        protected override Task<string> GetProjectAuxOutputTargetPathAsync(IDroneProject droneProject)
        {
            return _contourBase.GetProjectAuxOutputTargetPathAsync(droneProject, this);
        }

        protected override string OnBeforeCopyAuxFile(IDroneProject droneProject, string sourceAuxPath)
        {
            return _contourBase.OnBeforeCopyAuxFile(droneProject, this, sourceAuxPath);
        }

        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            if (project == null)
            {
                return false;
            }

            // Project settings act as defaults; the overrides below replace them only when the
            // stored value has exactly the expected type.
            double contourInterval = project.GetOutputProductSetting<double>(base.Type, "contourInterval");
            double? contourBase = project.GetOutputProductSetting<double?>(base.Type, "contourBase");
            double? contourZFactor = project.GetOutputProductSetting<double?>(base.Type, "contourZFactor");
            bool contourExportSHP = project.GetOutputProductSetting<bool>(base.Type, "contourExportSHP");
            CancellationToken? cancelToken = null;

            // Check for runtime settings overrides supplied by callers (e.g., CatalogDatasetUtils)
            if (_settingsOverride != null)
            {
                // Only a boxed double is accepted here, so an override given as an int or float is
                // ignored and the project value is kept.
                if (_settingsOverride.TryGetValue("contourInterval", out var tmp) && tmp is double)
                {
                    double ci = (double)tmp;
                    contourInterval = ci;
                }
                if (_settingsOverride.TryGetValue("contourBase", out tmp) && tmp is double)
                {
                    double cb = (double)tmp;
                    contourBase = cb;
                }
                if (_settingsOverride.TryGetValue("contourZFactor", out tmp) && tmp is double)
                {
                    double cz = (double)tmp;
                    contourZFactor = cz;
                }
                if (_settingsOverride.TryGetValue("contourExportSHP", out tmp) && tmp is bool)
                {
                    bool es = (bool)tmp;
                    contourExportSHP = es;
                }
                // A cancellation token can only arrive through the overrides, and it is checked
                // only before the shapefile export.
                if (_settingsOverride.TryGetValue(CancellationTokenOverrideKey, out tmp) && tmp is CancellationToken)
                {
                    CancellationToken ct = (CancellationToken)tmp;
                    cancelToken = ct;
                }
            }

            // First check to see if there is a clip area and do the contour off of that
            IProjectOutput clipAreaOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ClipArea);
            // The positional order must match the 3d.Contour parameters: input surface, output,
            // interval, base, then z factor. A z factor given with no base gets an empty base
            // (the tool's default) so it keeps its own position.
            var inputElements = new List<object> { SourceProductPath, outputFile, contourInterval };
            if (contourBase != null)
            {
                inputElements.Add(contourBase.GetValueOrDefault());
            }
            else if (contourZFactor != null)
            {
                inputElements.Add(string.Empty);
            }
            if (contourZFactor != null)
            {
                inputElements.Add(contourZFactor.GetValueOrDefault());
            }

            var args = Geoprocessing.MakeValueArray(inputElements.ToArray());

            string shapefileDirectory = string.Empty;
            IReadOnlyList<KeyValuePair<string, string>> environments = null;
            // When a clip area exists, its path becomes the workspace environment. If several
            // exist, the first one found is used.
            if (clipAreaOutput != null)
            {
                string fullpath = clipAreaOutput.OutputPath;
                environments = Geoprocessing.MakeEnvironmentArray(workspace: fullpath);
            }
            var toolInputs = new GPToolInfo(
                GeoprocessingLabels.CreatingContours,
                "3d.Contour",
                ProjectWorkflowCategory.Product, args, environments: environments);

            var toolList = new List<GPToolInfo>(1) { toolInputs };

            // This flag must be cleared on every exit path; each return below resets it first,
            // and so does a thrown tool run.
            Drone2MapModule.Instance.D2MService.IsGeneratingProduct = true;

            if (!(project is IGeoprocessingProject gpProject))
            {
                Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                return false;
            }

            bool res;
            try
            {
                res = await gpProject.ExecuteGPToolsAsync(toolList);
            }
            catch
            {
                Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                throw;
            }

            if (contourExportSHP && res)
            {
                // Get the gdb feature class path exported above and it to shp
                // First, check if the operation was cancelled.
                if (cancelToken != null && cancelToken.GetValueOrDefault().IsCancellationRequested)
                {
                    Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                    return false;
                }
                
                // Forcing an empty temp folder keeps stale files out of the aux list.
                shapefileDirectory = Drone2MapModule.Instance.GetEmptyTempDirectory(force: true);
                var exportShpArgs = Geoprocessing.MakeValueArray(outputFile, Path.Combine(shapefileDirectory, "temp.shp"));
                var exportShpTool = new GPToolInfo(
                    GeoprocessingLabels.ExportingShapefile,
                    "management.CopyFeatures",
                    ProjectWorkflowCategory.Product,
                    exportShpArgs);
                await gpProject.ExecuteGPToolAsync(exportShpTool);
            }

            Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;

            if (res)
            {
                base.OutputPath = outputFile;
                // shapefileDirectory stays empty when no export ran, and the Directory.Exists
                // check then fails, so no aux files are added.
                if (Directory.Exists(shapefileDirectory))
                {
                    base.AddSourceAuxFiles(Directory.GetFiles(shapefileDirectory));
                }
                return true;
            }

            return false;
        }
        #endregion
    }
}
