/*
 * Checks correction-feature geometries before they are added, either one drawn geometry or every
 * feature of an imported feature-class item. A single geometry passes only if the current
 * project's area intersects it. An item is read through its data connection into a geometry bag,
 * checked against the target output's spatial reference, and then each non-empty member is tested.
 * Results use ErrorCode 0 when all are valid, 1 when some are valid, and -1 when none are valid or
 * the check failed. ValidGeometries holds the accepted geometries in every result except the
 * null-geometry one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Core;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Services.SURE {
    using Geometry = ArcGIS.Core.Geometry.Geometry;
    internal class CorrectionFeatureValidator : PolygonGeometryCreationValidatorBase {
        internal static CorrectionFeatureValidator Instance {
            get {
                return _instance.Value;
            }
        }

        /// <summary>
        /// A null geometry returns ErrorCode 0 with ValidGeometries left unset, so a caller reading
        /// the list must allow for null.
        /// </summary>
        public async Task<PreprocessingGeometryCreationValidationResult> ValidateAsync(Geometry geometry) {
            Drone2MapModule.EnsureWorkerThread();

            if (geometry != null) {
                return await ValidateCorrectionFeatureGeometryIsInImageCollection(geometry);
            }
            return new PreprocessingGeometryCreationValidationResult { ErrorCode = 0 };
        }

        public override async Task<PreprocessingGeometryCreationValidationResult> ValidateAsync(Item item,
            IDroneProject project) {
            Drone2MapModule.EnsureWorkerThread();
            // Any exception from the item check is logged and converted into an ErrorCode -1
            // result with an empty list, so exceptions from that check never propagate to the
            // caller.
            try {
                return await ValidateFeatureClassItemAsync(item, project);
            } catch (Exception e) {
                Drone2MapLogger.Error(e,nameof(CorrectionFeatureService), nameof(ValidateAsync), ApplicationLoggerType.Main);
            }
            return new PreprocessingGeometryCreationValidationResult {
                ErrorCode = -1,
                ErrorMessage = Messages.CorrectionFeatureGeometryInvalid,
                ErrorHeading = Strings.CorrectionFeatureInvalid,
                ValidGeometries = new List<Geometry>()
            };
        }

        #region Private members
        private static readonly Lazy<CorrectionFeatureValidator> _instance = new Lazy<CorrectionFeatureValidator>(() => new CorrectionFeatureValidator());

        private async Task<PreprocessingGeometryCreationValidationResult>
            ValidateCorrectionFeatureGeometryIsInImageCollection(Geometry geometry) {
            Drone2MapModule.EnsureWorkerThread();
            // Uses the current project, not the project passed to the item overload.
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;

            var validGeometries = new List<Geometry>();

            // Having no project at all is treated the same as a geometry that misses the project
            // area.
            if (project == null || !await ProjectUtils.Instance.ProjectAreaIntersectsAsync(project, geometry)) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.NoValidGeometriesInImageCollection,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            validGeometries.Add(geometry);
            return new PreprocessingGeometryCreationValidationResult {
                ErrorCode = 0,
                ValidGeometries = validGeometries
            };
        }

        private async Task<PreprocessingGeometryCreationValidationResult> ValidateFeatureClassItemAsync(Item item,
            IDroneProject project) {
            Drone2MapModule.EnsureWorkerThread();
            var validGeometries = new List<Geometry>();
            // A null item makes the connection string null, so it fails through the same
            // blank-string check below.
            var dataConnectionStr =
                (await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(item?.ItemInfoValue))?.ToXml();
            if (string.IsNullOrWhiteSpace(dataConnectionStr)) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.NoValidGeometriesInImageCollection,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            var geomWrapper =
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetGeometriesFromDataConnection(
                    dataConnectionStr);

            // Anything other than a geometry bag with a non-null member list is treated as
            // containing no valid geometries.
            if (ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geomWrapper) is not
                GeometryBag geometryBag || geometryBag.Geometries == null) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.NoValidGeometriesInImageCollection,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            // The first non-null member decides the target output. A Polygon selects
            // CorrectionFeature; any other type, or a bag with no non-null member, selects
            // MultipatchCorrectionFeature.
            var isPolygonGeometryType =
                geometryBag.Geometries.FirstOrDefault(x => x != null)?.GeometryType ==
                GeometryType.Polygon;
            var cfOutput = project?.ProjectOutputs.FirstOrDefault(x =>
                x.Type == (isPolygonGeometryType
                    ? ProjectProductTypeEnum.CorrectionFeature
                    : ProjectProductTypeEnum.MultipatchCorrectionFeature));

            // Without that output's path there is no spatial reference to compare against, so the
            // item is rejected.
            if (string.IsNullOrWhiteSpace(cfOutput?.OutputPath)) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.NoValidGeometriesInImageCollection,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            var fcSr =
                await DatasetUtils.Instance.GetFeatureClassSpatialReferenceAsync(cfOutput.OutputPath);

            // If CheckSpatialReference does not return a geometry bag, geoms is null and the
            // empty-feature-class error below follows.
            var geoms = CheckSpatialReference(geometryBag, fcSr) as GeometryBag;
            var allGeometries = geoms?.Geometries?.ToList();

            if (allGeometries == null || !allGeometries.Any()) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.FeatureClassContainsNoFeatures,
                    ErrorHeading = Strings.EmptyFeatureClass,
                    ValidGeometries = validGeometries
                };
            }

            // Null and empty members are skipped but still count in totalCount, so they can turn a
            // full pass into ErrorCode 1. Multipatches are accepted without the project-area test.
            // Other types go through the single-geometry check, which adds exactly one geometry
            // when it succeeds.
            foreach (var geometry in allGeometries) {
                if (geometry != null && !geometry.IsEmpty) {
                    var clone = geometry.Clone();
                    if (clone is Multipatch) {
                        validGeometries.Add(clone);
                    } else {
                        var result = await ValidateAsync(clone);
                        if (result.ErrorCode == 0) {
                            validGeometries.AddRange(result.ValidGeometries);
                        }
                    }
                }
            }

            // Example: 5 members with 3 passing gives ErrorCode 1 and 3 geometries. If 0 pass the
            // result is -1, and if all 5 pass it is 0.
            var totalCount = allGeometries.Count;
            var validCount = validGeometries.Count;

            if (validCount == 0) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = -1,
                    ErrorMessage = Messages.NoValidGeometriesInImageCollection,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            if (validCount < totalCount) {
                return new PreprocessingGeometryCreationValidationResult {
                    ErrorCode = 1,
                    ErrorMessage = Messages.CorrectionFeatureNotAllValid,
                    ErrorHeading = Strings.CorrectionFeatureInvalid,
                    ValidGeometries = validGeometries
                };
            }

            return new PreprocessingGeometryCreationValidationResult {
                ErrorCode = 0,
                ValidGeometries = validGeometries
            };
        }

        #endregion
    }
}
