/*
 * Turns an imported feature class item into the polygons that may become the project area,
 * reporting how many survived. ValidateAsync wraps the real check so that any exception is logged
 * and answered as invalid. The check reads the item's data connection and has the engine return
 * its geometries as a bag. It brings them into the project area's spatial reference and keeps the
 * non-empty polygons that ProjectUtils reports as intersecting the project. The share kept sets
 * the result code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Drone2Map.Services.SURE {
    using Geometry = ArcGIS.Core.Geometry.Geometry;
    /// <summary>
    /// Checks the polygons of an imported feature class against the project's images before they
    /// become the project area.
    /// </summary>
    internal class ProjectAreaValidator : PolygonGeometryCreationValidatorBase {
        internal static ProjectAreaValidator Instance => _instance.Value;

        private static readonly Lazy<ProjectAreaValidator> _instance = new Lazy<ProjectAreaValidator>(() => new ProjectAreaValidator());

        /// <summary>
        /// Result codes: 0 when every polygon is valid, 1 when only some are, -1 when none are or the
        /// data cannot be read (any exception is logged and answered so).
        /// </summary>
        public override async Task<PreprocessingGeometryCreationValidationResult> ValidateAsync(Item item, IDroneProject project) {
            // This call sits outside the try, so anything it raises is passed on to the caller
            // rather than logged and answered as invalid.
            Drone2MapModule.EnsureWorkerThread();
            try {
                return await ValidateFeatureClassItemAsync(item, project);
            } catch (Exception e) {
                Drone2MapLogger.Error(e, nameof(ProjectAreaValidator), nameof(ValidateAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
            // Reached only after a caught exception; a completed check returns from inside the
            // try.
            return Invalid(Messages.ProjectAreaGeometryInvalid, Strings.ProjectAreaInvalid);
        }

        /// <summary>
        /// Every failure answer has code -1 and an empty list, never a null one, so callers can
        /// read ValidGeometries without a null check.
        /// </summary>
        private static PreprocessingGeometryCreationValidationResult Invalid(string message, string heading) {
            return new PreprocessingGeometryCreationValidationResult {
                ErrorCode = -1,
                ErrorMessage = message,
                ErrorHeading = heading,
                ValidGeometries = new List<Geometry>()
            };
        }

        private async Task<PreprocessingGeometryCreationValidationResult> ValidateFeatureClassItemAsync(Item item, IDroneProject project) {
            // A null item passes null on, which leaves the connection string null and leads to the
            // invalid answer below.
            var dataConnectionStr =
                (await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(item?.ItemInfoValue))?.ToXml();
            if (project == null || string.IsNullOrWhiteSpace(dataConnectionStr)) {
                return Invalid(Messages.ProjectAreaGeometryInvalid, Strings.ProjectAreaInvalid);
            }

            var geomWrapper =
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetGeometriesFromDataConnection(dataConnectionStr);
            // The engine's handle is wrapped as a Pro geometry; anything other than a bag with a
            // geometry list is rejected.
            if (ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geomWrapper) is not GeometryBag geometryBag
                || geometryBag.Geometries == null) {
                return Invalid(Messages.ProjectAreaGeometryInvalid, Strings.ProjectAreaInvalid);
            }

            // The polygons are taken in the spatial reference of the project area's feature class,
            // else in the project's.
            var output = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProjectArea);
            var sr = !string.IsNullOrWhiteSpace(output?.OutputPath)
                ? await DatasetUtils.Instance.GetFeatureClassSpatialReferenceAsync(output.OutputPath)
                : project.ProjectSpatialReference;
            // With no spatial reference the geometries are used as read. If CheckSpatialReference
            // returns something other than a bag, the list is null and the no-features answer
            // follows.
            var allGeometries = (sr != null ? (CheckSpatialReference(geometryBag, sr) as GeometryBag)?.Geometries : geometryBag.Geometries)?.ToList();
            if (allGeometries == null || !allGeometries.Any()) {
                return Invalid(Messages.FeatureClassContainsNoFeatures, Strings.EmptyFeatureClass);
            }

            var validGeometries = new List<Geometry>();
            foreach (var geometry in allGeometries) {
                // Points, lines and empty polygons count in allGeometries but are never kept, so
                // their presence alone lowers the code to 1.
                if (geometry is Polygon polygon && !polygon.IsEmpty
                    && await ProjectUtils.Instance.ProjectAreaIntersectsAsync(project, polygon)) {
                    validGeometries.Add(polygon.Clone());
                }
            }

            if (validGeometries.Count == 0) {
                return Invalid(Messages.NoValidGeometriesInImageCollection, Strings.ProjectAreaInvalid);
            }
            // For example, 5 geometries with 3 kept give code 1 with the not-all-valid message; 5
            // kept give code 0 with no message or heading.
            return new PreprocessingGeometryCreationValidationResult {
                ErrorCode = validGeometries.Count < allGeometries.Count ? 1 : 0,
                ErrorMessage = validGeometries.Count < allGeometries.Count ? Messages.ProjectAreaNotAllValid : null,
                ErrorHeading = validGeometries.Count < allGeometries.Count ? Strings.ProjectAreaInvalid : null,
                ValidGeometries = validGeometries
            };
        }
    }
}
