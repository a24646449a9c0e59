/*
 * Sets up the shared polygon-creation workflow for the project area, which is the single
 * ProjectArea polygon output of a drone project. The overrides give the base class its product
 * type, messages and validator. They also place processing shapefiles in an ROI subfolder and
 * write accepted geometries to the ProjectArea output. The internal entry points turn a null
 * project into the current project and hand off to the base-class clear, create and import
 * operations.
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
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System.IO;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Services.SURE {
    using Geometry = ArcGIS.Core.Geometry.Geometry;
    internal class ProjectAreaService : PolygonGeometryCreationService {
        internal static ProjectAreaService Instance {
            get {
                return _instance.Value;
            }
        }

        #region Constants and Readonly variables
        /// <summary>
        /// Created once, on first access to Instance. Lazy in its default mode keeps creation to a
        /// single run even under concurrent reads.
        /// </summary>
        private static readonly Lazy<ProjectAreaService> _instance = new Lazy<ProjectAreaService>(() => new ProjectAreaService());
        #endregion

        /// <summary>
        /// The list is built once per instance and does not depend on the current project.
        /// </summary>
        protected override IReadOnlyList<ProjectProductTypeEnum> ProductTypes { get; } = new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.ProjectArea };
        protected override string CreatingOutputMessage => Messages.CreatingProjectAreaFeatureClass;
        protected override string CouldNotCreateOutputMessage => Messages.CouldNotCreateProjectAreaFeatureClass;
        protected override string ClearConfirmationMessage => Messages.AreYouSureYouWantToClearProjectArea;
        protected override string ClearConfirmationHeader => Messages.ClearProjectArea;
        protected override PolygonGeometryCreationValidator Validator => ProjectAreaValidator.Instance;

        internal override string GetProcessingShapefileDirectory(IOMDroneProject project) {
            string geometryShapefileFolder = base.GetProcessingShapefileDirectory(project);

            if (String.IsNullOrWhiteSpace(geometryShapefileFolder)) {
                return geometryShapefileFolder;
            }

            // A blank base folder is returned unchanged. Otherwise project-area shapefiles get an
            // ROI subfolder, so a base folder X becomes X\ROI on Windows.
            return Path.Combine(geometryShapefileFolder, "ROI");
        }

        protected override async Task AddFeaturesToOutput(IDroneProject project, List<Geometry> geometries) {
            if (project == null) { return; }
            ProjectAreaOutput projectAreaOutputOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProjectArea)
                as ProjectAreaOutput;

            if (projectAreaOutputOutput != null) {
                // Every geometry must be a Polygon, because Cast throws InvalidCastException when
                // ToList reaches any other type. A null list is passed on as null. If there is no
                // ProjectArea output, the write is skipped.
                await projectAreaOutputOutput.AddFeaturesAsync(project, geometries?.ToList().Cast<Polygon>().ToList());
            }


        }
        internal Task ClearProjectAreaAsync(IDroneProject project) {
            // A null project falls back to the current project.
            return ClearProjectOutputAsync(project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject, true);
        }
        internal Task ShowCreateProjectAreaDockPane() {
            return ShowCreateGeometryDockPaneAsync();
        }
        internal Task ImportProjectAreaAsync(IDroneProject project) {
            return ImportGeometriesAsync(project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject);
        }
    }
}
