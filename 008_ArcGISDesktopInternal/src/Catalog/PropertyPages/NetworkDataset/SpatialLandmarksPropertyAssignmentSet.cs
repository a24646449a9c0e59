using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class SpatialLandmarksPropertyAssignmentSet
    {
        #region constructors
        public SpatialLandmarksPropertyAssignmentSet(DirectionsLandmarkSource landmarksSourcePropsModel, SpatialLandmarksGuidanceType guidanceType,
            string edgeNetworkSourceName)
        {
            LandmarksSourcePropsModel = landmarksSourcePropsModel;
            GuidanceType = guidanceType;
            EdgeNetworkSourceName = edgeNetworkSourceName;
        }
        #endregion

        #region properties
        /// <summary>
        /// Landmarks data-source properties model.
        /// </summary>
        public DirectionsLandmarkSource LandmarksSourcePropsModel { get; set; }

        /// <summary>
        /// Guidance type.
        /// </summary>
        public SpatialLandmarksGuidanceType GuidanceType { get; set; }

        /// <summary>
        /// Name of the (active) network dataset's edge feature source from which the landmarks property model is retrieved from.
        /// </summary>
        public string EdgeNetworkSourceName { get; set; }

        /// <summary>
        /// Landmarks data-source name.
        /// </summary>
        public string LandmarksDataSourceName
        {
            get
            {
                // A missing model maps to an empty name instead of null, so grouping by name never
                // sees a null key.
                return LandmarksSourcePropsModel?.FeatureClassName ?? string.Empty;
            }
        }

        /// <summary>
        /// Y=A custom search tolerance can be used.
        /// N=The system default search tolerance is used.
        /// </summary>
        public bool HasCustomSearchTolerance
        {
            get
            {
                // This requires spatial search, known units and a magnitude above zero. The
                // default model from QueryDefaultLandmarksSourcePropsModel therefore reports
                // false.
                return SupportsCustomSearchTolerance && IsCustomSearchToleranceMagnitude(LandmarksSourcePropsModel.SearchTolerance);
            }
        }

        /// <summary>
        /// Y=The features that are identified by a spatial query, when a spatial query is performed, can be checked for locations
        /// that are within a field input search tolerance.
        /// N=It is not possible to check features identified by a spatial query, when a spatial query is performed, for locations
        /// that are within a field input search tolerance.
        /// It follows that the field input system default search tolerance will not be used--in either case.
        /// </summary>
        public bool SupportsCustomSearchTolerance
        {
            get
            {
                // Units of esriUnknownUnits mean no custom tolerance, whatever the magnitude.
                return LandmarksSourcePropsModel.UseSpatialSearch && IsCustomSearchToleranceUnits(LandmarksSourcePropsModel.SearchToleranceUnits);
            }
        }
        #endregion

        #region static property
        /// <summary>
        /// These are shared, settable statics, so a change affects every instance and caller in the
        /// process.
        /// </summary>
        internal static double SystemDefaultCustomSearchToleranceMagnitude { get; set; } = 50d;
        internal static ArcGIS.Core.CIM.esriUnits SystemDefaultCustomSearchToleranceUnitsEnumValue { get; set; } = esriUnits.esriMeters;
        #endregion

        #region static members
        internal static DirectionsLandmarkSource QueryDefaultLandmarksSourcePropsModel(string landmarksDataSourceName,
            string labelFieldName = "", string levelFieldName = "")
        {
            // Null or whitespace field names are normalised to empty so the model never carries
            // null or blank-only names.
            labelFieldName = !string.IsNullOrWhiteSpace(labelFieldName) ? labelFieldName : string.Empty;
            levelFieldName = !string.IsNullOrWhiteSpace(levelFieldName) ? levelFieldName : string.Empty;

            DirectionsLandmarkSource landmarksSourcePropsModel = new()
            {
                FeatureClassName = landmarksDataSourceName,
                LabelFieldName = labelFieldName,
                LevelFieldName = levelFieldName,
                UseSpatialSearch = true,
                SearchTolerance = 0,
                SearchToleranceUnits = esriUnits.esriUnknownUnits
            };
            return landmarksSourcePropsModel;
        }
        /// <summary>
        /// Gets an enumerable collection of property assignment sets supported by the specified network-source direction-source info package.
        /// The order of the enumeration is the same as that in NetworkSourceDirections.LandmarkEventSources followed by NetworkSourceDirections.LandmarkManeuverSources.
        /// </summary>
        internal static IEnumerable<SpatialLandmarksPropertyAssignmentSet> EnumerableFactory(DataSchemaSourceInfoPackage[] edgeNetworkSourceDataSchemaSourceInfoPackageArray)
        {
            SpatialLandmarksPropertyAssignmentSet[] slpAssignmentSetArray = [];
            // Null and empty input both return an empty array, never null.
            if (edgeNetworkSourceDataSchemaSourceInfoPackageArray == null || !edgeNetworkSourceDataSchemaSourceInfoPackageArray.Any())
            {
                return slpAssignmentSetArray;
            }

            List<SpatialLandmarksPropertyAssignmentSet> slpAssignmentSetList = [];

            foreach (DataSchemaSourceInfoPackage propsPkg in edgeNetworkSourceDataSchemaSourceInfoPackageArray)
            {
                NetworkSource edgeNetworkSourceModel = propsPkg.NetworkSourceModel;
                // Only active sources whose model is exactly EdgeFeatureSource contribute
                // assignments. The same filter is applied when counting candidates in the merged
                // factory, which keeps both sides consistent.
                if (edgeNetworkSourceModel?.GetType() != typeof(EdgeFeatureSource) ||
                    !propsPkg.IsActive)
                {
                    continue;
                }
                NetworkSourceDirections directionsModel = propsPkg.SourceDirectionsModel;
                if (directionsModel == null)
                {
                    continue;
                }

                string edgeNetworkSourceName = edgeNetworkSourceModel.Name;
                DirectionsLandmarkSource[] confrimationLandmarksSourcesArray = directionsModel.LandmarkManeuverSources ?? [];
                DirectionsLandmarkSource[] turnLandmarksSourcesArray = directionsModel.LandmarkEventSources ?? [];

                // Confirmation reads LandmarkEventSources and Turn reads LandmarkManeuverSources,
                // in that order. The order of the returned enumeration depends on this mapping.
                Dictionary<SpatialLandmarksGuidanceType, DirectionsLandmarkSource[]> guidanceTypeLandmarksSourcesArrayLUT = new()
                {
                    { SpatialLandmarksGuidanceType.Confirmation, turnLandmarksSourcesArray },
                    { SpatialLandmarksGuidanceType.Turn, confrimationLandmarksSourcesArray }
                };

                // This array fixes the output order per edge source: all Confirmation entries
                // first, then all Turn entries.
                SpatialLandmarksGuidanceType[] guidanceTypeEnumValuesArray = [
                    SpatialLandmarksGuidanceType.Confirmation,
                    SpatialLandmarksGuidanceType.Turn
                ];
                foreach (SpatialLandmarksGuidanceType guidanceType in guidanceTypeEnumValuesArray)
                {
                    DirectionsLandmarkSource[] guidanceTypeLandmarksSourcesArray = guidanceTypeLandmarksSourcesArrayLUT[guidanceType];
                    foreach (DirectionsLandmarkSource landmarksSourceModel in guidanceTypeLandmarksSourcesArray)
                    {
                        // Null entries are skipped, so every created set holds a non-null model.
                        if (landmarksSourceModel == null)
                        {
                            continue;
                        }
                        SpatialLandmarksPropertyAssignmentSet slpAssignmentSet = new(
                            landmarksSourceModel, guidanceType, edgeNetworkSourceName);
                        slpAssignmentSetList.Add(slpAssignmentSet);
                    }
                }
            }
            return slpAssignmentSetList.ToArray();
        }

        /// <summary>
        /// Gets the landmarks data-source properties models for the specified filter criteria.
        /// </summary>
        /// <returns>
        /// Null, if the combination of guidanceType, edgeNetworkSourceName, and slpAssignmentSets,
        /// if any, does not identify one or more spatial-landmark landmarks data sources applicable to the named direction-guidance source in the network dataset.
        /// </returns>
        internal static DirectionsLandmarkSource[] QueryDirectionsLandmarkSources(SpatialLandmarksGuidanceType guidanceType, string edgeNetworkSourceName,
            SpatialLandmarksPropertyAssignmentSet[] slpAssignmentSets)
        {
            // Null, rather than an empty array, signals that nothing matched. Callers must check
            // for null.
            if (slpAssignmentSets == null || !slpAssignmentSets.Any())
            {
                return null;
            }
            DirectionsLandmarkSource[] landmarksSourcePropsModelProjArray = slpAssignmentSets
                .Where(x => x.GuidanceType == guidanceType && x.EdgeNetworkSourceName == edgeNetworkSourceName)
                .Select(assignmentSet => assignmentSet.LandmarksSourcePropsModel)
                .ToArray();
            if (landmarksSourcePropsModelProjArray.Any())
            {
                return landmarksSourcePropsModelProjArray;
            }
            return null;
        }
        #endregion

        #region static support functions
        internal static bool IsCustomSearchTolerance(double magnitude, ArcGIS.Core.CIM.esriUnits units)
        {
            return IsCustomSearchToleranceMagnitude(magnitude) && IsCustomSearchToleranceUnits(units);
        }

        internal static bool IsCustomSearchToleranceMagnitude(double magnitude)
        {
            // Zero, negative values and NaN all count as not custom.
            return magnitude > 0;
        }

        internal static bool IsCustomSearchToleranceUnits(ArcGIS.Core.CIM.esriUnits units)
        {
            return units != ArcGIS.Core.CIM.esriUnits.esriUnknownUnits;
        }
        #endregion
    }
}
