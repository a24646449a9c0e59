/*
 * Sets up the shared polygon-creation workflow for correction features. These exist either as 2D
 * polygons or as 3D multipatches, depending on the current project's IsCorrectionFeature2D flag.
 * The overridden properties give the base class its product types, messages, validator and clear
 * behaviour. The overridden methods pick the matching layer, map, browse filter and output for the
 * active mode. Incoming geometries are split by runtime type, so polygons go to the
 * CorrectionFeature output and multipatches go to the MultipatchCorrectionFeature output. The
 * internal entry points turn a null project into the current project before handing off to
 * base-class operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Settings = ArcGIS.Desktop.Drone2Map.Properties.Settings;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Services.SURE {
    using Geometry = ArcGIS.Core.Geometry.Geometry;
    internal class CorrectionFeatureService : PolygonGeometryCreationService {
        /// <summary>
        /// Returns the single shared instance, which the Lazy field builds on first access.
        /// </summary>
        internal static CorrectionFeatureService Instance {
            get {
                return _instance.Value;
            }
        }

        #region Constants and Readonly variables
        /// <summary>
        /// Lazy in its default mode creates the instance at most once, even when several threads
        /// read Instance at the same moment.
        /// </summary>
        private static readonly Lazy<CorrectionFeatureService> _instance = new Lazy<CorrectionFeatureService>(() => new CorrectionFeatureService());
        #endregion


        protected override IReadOnlyList<ProjectProductTypeEnum> ProductTypes {
            get {
                var omProj = Drone2MapModule.Instance.D2MService.CurrentD2MProject as IOMDroneProject;
                // The property pattern matches only a non-null IOMDroneProject whose flag is
                // false. A missing project or a non-OM project therefore falls back to the 2D
                // CorrectionFeature type.
                if (omProj is { IsCorrectionFeature2D: false }) {
                    return new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.MultipatchCorrectionFeature };
                }
                return new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.CorrectionFeature };
            }
        }

        /// <summary>
        /// Uses the same mode rule as ProductTypes, returned as a single value instead of a list.
        /// </summary>
        protected override ProjectProductTypeEnum CurrentProductType {
            get {
                var omProj = Drone2MapModule.Instance.D2MService.CurrentD2MProject as IOMDroneProject;
                if (omProj is { IsCorrectionFeature2D: false }) {
                    return ProjectProductTypeEnum.MultipatchCorrectionFeature;
                }
                return ProjectProductTypeEnum.CorrectionFeature;
            }
        }

        /// <summary>
        /// Tells the base class to delete the feature class itself when clearing.
        /// </summary>
        protected override bool DeleteFeatureClassOnClear => true;
        protected override string CreatingOutputMessage => Messages.CreatingCorrectionFeatureFeatureClass;
        protected override string CouldNotCreateOutputMessage => Messages.CouldNotCreateCorrectionFeatureFeatureClass;
        protected override string ClearConfirmationMessage => Messages.AreYouSureYouWantToClearCorrectionFeature;
        protected override string ClearConfirmationHeader => Messages.ClearCorrectionFeature;
        protected override PolygonGeometryCreationValidator Validator => CorrectionFeatureValidator.Instance;

        protected override async Task<Layer> GetCurrentActiveLayer() {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            if (project != null) {
                // A missing piece (no active view or no map) counts as 3D, and so does a scene, so
                // all of these choose the multipatch layer. Only an active, non-scene map selects
                // the polygon layer.
                var is2dMap = Drone2MapModule.MappingInternal.ActiveMapView != null
                              && Drone2MapModule.MappingInternal.ActiveMapView.Map != null
                              && !Drone2MapModule.MappingInternal.ActiveMapView.Map.IsScene;
                var layers = await GetLayersAsync(project, false);

                // Each entry pairs a product type (Item1) with its layer (Item2). If nothing
                // matches, or GetLayersAsync yields null, the result is null.
                var layer = layers?.FirstOrDefault(x => x.Item1 == (is2dMap ? ProjectProductTypeEnum.CorrectionFeature : ProjectProductTypeEnum.MultipatchCorrectionFeature))?.Item2;

                return layer;
            }
            return null;
        }

        protected override async Task MakeSureProductLayersAreVisibleAsync() {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;

            if (project is MapSupportDroneProject msdp) {
                // Map activation runs on the QueuedTask worker. The runtime type of the first
                // correction output found decides whether the 2D or 3D map becomes active, not the
                // project flag.
                await QueuedTask.Run(() => {
                    var op = msdp.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.CorrectionFeature || x.Type == ProjectProductTypeEnum.MultipatchCorrectionFeature);

                    if (op is CorrectionFeatureOutput) {
                        msdp.TryToSet2DMapAsActiveMap();
                    }

                    if (op is MultipatchCorrectionFeatureOutput) {
                        msdp.TryToSet3DMapAsActiveMap();
                    }
                });
            }

            // The base visibility step runs only after the map switch has completed.
            await base.MakeSureProductLayersAreVisibleAsync();
        }

        protected override IReadOnlyList<BrowseProjectFilter> GetBrowseDialogFilters() {
            var is2d = true;
            var omProj = Drone2MapModule.Instance.D2MService.CurrentD2MProject as OMDroneProject;
            // Uses the same fallback as ProductTypes, but this cast is to OMDroneProject: anything
            // other than an OMDroneProject whose flag is false keeps the polygon filter.
            if (omProj is { IsCorrectionFeature2D: false }) {
                is2d = false;
            }
            var filters = new List<BrowseProjectFilter>();
            if (is2d) {
                filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon"));
            } else {
                filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_multipatch"));
            }
            return filters;
        }

        internal override string GetProcessingShapefileDirectory(IOMDroneProject project) {
            string geometryShapefileFolder = base.GetProcessingShapefileDirectory(project);

            if (String.IsNullOrWhiteSpace(geometryShapefileFolder)) {
                return geometryShapefileFolder;
            }

            // A blank base folder is returned unchanged. Otherwise correction-feature shapefiles
            // get a CF subfolder, so a base folder X becomes X\CF on Windows.
            return Path.Combine(geometryShapefileFolder, "CF");
        }

        protected override async Task AddFeaturesToOutput(IDroneProject project, List<Geometry> geometries) {
            if (project == null)
                return;

            List<Polygon> polygonFeatures = new();
            List<Multipatch> multiPatchFeatures = new();
            // Polygons and multipatches are collected separately. A geometry of any other type
            // matches neither test and is dropped.
            foreach (var item in geometries) {
                if (item is Polygon polygon) {
                    polygonFeatures.Add(polygon);
                }
                if (item is Multipatch multiPatch) {
                    multiPatchFeatures.Add(multiPatch);
                }
            }

            if (polygonFeatures.Any()) {
                var cfOutput =
                    project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.CorrectionFeature)
                    as CorrectionFeatureOutput;

                // If the project has no CorrectionFeature output, the polygons are skipped
                // silently instead of raising an error. The multipatch branch below behaves the
                // same way.
                if (cfOutput != null) {
                    await cfOutput.AddFeaturesAsync(project, polygonFeatures);
                }
            }

            if (multiPatchFeatures.Any()) {
                var cfOutput =
                    project.ProjectOutputs.FirstOrDefault(x =>
                        x.Type == ProjectProductTypeEnum.MultipatchCorrectionFeature)
                    as MultipatchCorrectionFeatureOutput;

                if (cfOutput != null) {
                    await cfOutput.AddFeaturesAsync(project, multiPatchFeatures);
                }
            }
        }

        protected override IReadOnlyList<ProjectProductTypeEnum> GetOutputsTypesToClear() {
            // Lists both product types regardless of whether the project is currently in 2D or 3D
            // mode.
            return new List<ProjectProductTypeEnum> {
                    ProjectProductTypeEnum.CorrectionFeature, ProjectProductTypeEnum.MultipatchCorrectionFeature
                };
        }

        internal Task ClearCorrectionFeatureAsync(IDroneProject project) {
            // A null project falls back to the current project.
            return ClearProjectOutputAsync(project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject, true);
        }

        internal Task ShowCreateCorrectionFeatureDockPane() {
            var omProj = Drone2MapModule.Instance.D2MService.CurrentD2MProject as IOMDroneProject;
            // The map switch happens only when the current project is both an IOMDroneProject and
            // a MapSupportDroneProject. Otherwise the dock pane opens on whatever map is already
            // active.
            if (omProj != null) {
                var dp = omProj as MapSupportDroneProject;
                if (dp != null) {
                    if (omProj.IsCorrectionFeature2D) {
                        dp.TryToSet2DMapAsActiveMap();
                    } else {
                        dp.TryToSet3DMapAsActiveMap();
                    }
                }
            }

            return ShowCreateGeometryDockPaneAsync();
        }
        internal Task ImportCorrectionFeatureAsync(IDroneProject project) {
            return ImportGeometriesAsync(project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject);
        }
        internal Task<bool> ClipCorrectionsFeaturesFeatureClassAsync(IDroneProject project, string correctionFeaturesFc, string clipPolygonFc, string outputFc, SpatialReference outputSr = null) {
            // Delegates directly to DatasetUtils; a null outputSr is passed through unchanged.
            return DatasetUtils.Instance.ClipFeatureClassAsync(project, correctionFeaturesFc, clipPolygonFc, outputFc, outputSr);
        }
    }
}
