/*
 * Builds the landmark assignment models for a network dataset's directions landmarks settings and
 * checks which data source schemas can serve as landmark sources. The property assignment factory
 * turns each active edge source's event and maneuver landmark sources into one row per landmark
 * source, tagged with Confirmation or Turn guidance. The merged assignment factory groups those
 * rows by relate type, guidance type and landmark source name, keeping only active edge source
 * names. The basic assignment factory groups the merged results again, by relate type and source
 * name alone. QueryDirectionsLandmarkSources collects the rows for one guidance type and edge
 * source back into an array. The static tolerance defaults are shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    // DirectionsLandmarksPropertyAssignmentSet

    public sealed class DirectionsLandmarksPropertyAssignmentSet
    {
        /// <summary>
        /// Seeds the shared default custom tolerance as 50 meters; because both properties have
        /// internal setters, reassigning either one changes the default for all instances at once.
        /// </summary>
        static DirectionsLandmarksPropertyAssignmentSet()
        {
            SystemDefaultCustomSearchToleranceMagnitude = 50;
            SystemDefaultCustomSearchToleranceUnitsEnumValue = esriUnits.esriMeters;
        }

        // public constructor

        public DirectionsLandmarksPropertyAssignmentSet(DirectionsLandmarkSource landmarksSourcePropsModel, NetworkSourceRelateType relateType, DirectionsLandmarksGuidanceType guidanceType, string edgeNetworkSourceName)
        {
            // Stores the arguments as given with no validation; RelateType is kept separately from
            // the model even though the factory derives it from the model's UseSpatialSearch flag.
            LandmarksSourcePropsModel = landmarksSourcePropsModel;
            RelateType = relateType;
            GuidanceType = guidanceType;
            EdgeNetworkSourceName = edgeNetworkSourceName;
        }

        // public properties

        public DirectionsLandmarkSource LandmarksSourcePropsModel { get; set; }

        public NetworkSourceRelateType RelateType { get; set; }

        public DirectionsLandmarksGuidanceType GuidanceType { get; set; }

        public string EdgeNetworkSourceName { get; set; }

        /// <summary>
        /// Null-safe, so a set without a model or without a feature class name reports an empty
        /// name, and such sets fall into one group in the merged factory.
        /// </summary>
        public string LandmarksDataSourceName => LandmarksSourcePropsModel?.FeatureClassName ?? string.Empty;

        /// <summary>
        /// True only when spatial search is on, the units are known and the magnitude is above
        /// zero; for example, spatial search in meters with tolerance 0 supports a custom tolerance
        /// but does not have one.
        /// </summary>
        public bool HasCustomSearchTolerance => SupportsCustomSearchTolerance && IsCustomSearchToleranceMagnitude(LandmarksSourcePropsModel.SearchTolerance);

        /// <summary>
        /// Reads the model without a null check, so the model must be set before this or
        /// HasCustomSearchTolerance is read; reference relates (UseSpatialSearch false) never
        /// support a custom tolerance, whatever units are stored.
        /// </summary>
        public bool SupportsCustomSearchTolerance => LandmarksSourcePropsModel.UseSpatialSearch && IsCustomSearchToleranceUnits(LandmarksSourcePropsModel.SearchToleranceUnits);

        // internal static properties

        internal static double SystemDefaultCustomSearchToleranceMagnitude { get; set; }

        /// <summary>
        /// Paired with the magnitude above.
        /// </summary>
        internal static esriUnits SystemDefaultCustomSearchToleranceUnitsEnumValue { get; set; }

        // internal static methods

        internal static DirectionsLandmarkSource QueryDefaultLandmarksSourcePropsModel(string landmarksDataSourceName, NetworkSourceRelateType relateType,
            string labelFieldName = "", string levelFieldName = "")
        {
            // For a spatial relate, null or whitespace-only field names become empty strings, and
            // any other name is kept as passed.
            if (relateType == NetworkSourceRelateType.Spatial)
            {
                labelFieldName = !string.IsNullOrWhiteSpace(labelFieldName) ? labelFieldName : string.Empty;
                levelFieldName = !string.IsNullOrWhiteSpace(levelFieldName) ? levelFieldName : string.Empty;
            }
            else
            {
                // Label and level field names are cleared for a reference relate, whatever the
                // caller passed.
                labelFieldName = string.Empty;
                levelFieldName = string.Empty;
            }

            // The new model has tolerance 0 and unknown units, so IsCustomSearchTolerance is false
            // for it until both are set.
            return new DirectionsLandmarkSource
            {
                FeatureClassName = landmarksDataSourceName,
                LabelFieldName = labelFieldName,
                LevelFieldName = levelFieldName,
                UseSpatialSearch = relateType == NetworkSourceRelateType.Spatial,
                SearchTolerance = 0,
                SearchToleranceUnits = esriUnits.esriUnknownUnits
            };
        }

        internal static IEnumerable<DirectionsLandmarksPropertyAssignmentSet> EnumerableFactory(DataSourceSchemaPackage[] edgeNetworkSourceDataSourceSchemaPackages)
        {
            // Returning an empty array here keeps callers free of null checks on the result.
            var emptyEnumerable = new DirectionsLandmarksPropertyAssignmentSet[0];

            if (edgeNetworkSourceDataSourceSchemaPackages == null || !edgeNetworkSourceDataSourceSchemaPackages.Any())
                return emptyEnumerable;

            var list = new List<DirectionsLandmarksPropertyAssignmentSet>();

            foreach (var dataSourceSchemaPackage in edgeNetworkSourceDataSourceSchemaPackages)
            {
                var networkSource = dataSourceSchemaPackage.NetworkSourceModel;
                // An exact type match, so subclasses of EdgeFeatureSource are skipped; a null
                // model is skipped as well, because null?.GetType() gives null.
                if (networkSource?.GetType() != typeof(EdgeFeatureSource))
                    continue;
                if (!dataSourceSchemaPackage.IsActive)
                    continue;
                var directionsSource = dataSourceSchemaPackage.SourceDirectionsModel;
                if (directionsSource == null)
                    continue;

                var edgeNetworkSourceName = networkSource.Name;
                // Missing landmark arrays are treated as empty, so an edge source without
                // landmarks adds no rows.
                var spatialLandmarkManeuverSources = directionsSource.LandmarkManeuverSources ?? new DirectionsLandmarkSource[0];
                var spatialLandmarkEventSources = directionsSource.LandmarkEventSources ?? new DirectionsLandmarkSource[0];
                // Confirmation guidance reads the event sources and Turn guidance reads the
                // maneuver sources.
                var propsGuidanceTypeDictionary = new Dictionary<DirectionsLandmarksGuidanceType, DirectionsLandmarkSource[]>
                {
                    { DirectionsLandmarksGuidanceType.Confirmation, spatialLandmarkEventSources },
                    { DirectionsLandmarksGuidanceType.Turn, spatialLandmarkManeuverSources }
                };

                // Fixed loop order: for each package, all Confirmation rows come before all Turn
                // rows, and that order is kept in the result.
                foreach (var guidanceType in new[] { DirectionsLandmarksGuidanceType.Confirmation, DirectionsLandmarksGuidanceType.Turn })
                {
                    foreach (var landmarksSourcePropsModel in propsGuidanceTypeDictionary[guidanceType])
                    {
                        if (landmarksSourcePropsModel == null)
                            continue;

                        // The relate type is derived from each model's own UseSpatialSearch flag:
                        // spatial when it is set, reference otherwise.
                        var relateType = landmarksSourcePropsModel.UseSpatialSearch ? NetworkSourceRelateType.Spatial : NetworkSourceRelateType.Reference;
                        var dlpAssignmentSet = new DirectionsLandmarksPropertyAssignmentSet(landmarksSourcePropsModel, relateType, guidanceType, edgeNetworkSourceName);
                        list.Add(dlpAssignmentSet);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// A schema qualifies if it fits either a spatial or a reference landmark source.
        /// </summary>
        internal static bool QueryHasLandmarksDataSourceSchema(NDSourceSchema dataSourceSchemaItemStruct)
        {
            return QueryHasSpatialLandmarksDataSourceSchema(dataSourceSchemaItemStruct) ||
                   QueryHasReferenceLandmarksDataSourceSchema(dataSourceSchemaItemStruct);
        }

        internal static bool QueryHasSpatialLandmarksDataSourceSchema(NDSourceSchema dataSourceSchemaItemStruct)
        {
            // A spatial candidate must be a point class with at least one string field;
            // GeometryType and FieldTypes hold the integer values of the network class enums.
            return dataSourceSchemaItemStruct.GeometryType == (int)NNetworkClassGeoType.esriNCGT_Point &&
                   dataSourceSchemaItemStruct.FieldTypes.Contains((int)NNetworkClassFieldType.esriNCFT_String);
        }

        internal static bool QueryHasReferenceLandmarksDataSourceSchema(NDSourceSchema dataSourceSchemaItemStruct)
        {
            // A reference candidate is recognized only by the directions-landmarks bit in the
            // auxiliary schema flags, whatever its geometry.
            return ((NDSourceAuxiliarySchemaTypesFlag)dataSourceSchemaItemStruct.AuxiliarySchemaTypesFlag).
                HasFlag(NDSourceAuxiliarySchemaTypesFlag.nssatDirectionsLandmarks);
        }

        internal static DirectionsLandmarkSource[] QueryDirectionsLandmarkSources(DirectionsLandmarksGuidanceType guidanceType, string edgeNetworkSourceName,
            DirectionsLandmarksPropertyAssignmentSet[] directionsLandmarksPropertyAssignmentSets)
        {
            // Returns null, not an empty array, both for missing input and when nothing matches,
            // so callers must test for null.
            if (directionsLandmarksPropertyAssignmentSets == null || !directionsLandmarksPropertyAssignmentSets.Any())
                return null;

            // Edge source names are compared with ordinary case-sensitive string equality, and the
            // input order of the sets is kept.
            var result = directionsLandmarksPropertyAssignmentSets
                .Where(x => x.GuidanceType == guidanceType && x.EdgeNetworkSourceName == edgeNetworkSourceName).Select(assignmentSet => assignmentSet.LandmarksSourcePropsModel)
                .ToArray();

            return result.Any() ? result : null;
        }

        /// <summary>
        /// A tolerance is custom only when both parts are set; for example, 10 with unknown units,
        /// or 0 meters, counts as the default.
        /// </summary>
        internal static bool IsCustomSearchTolerance(double magnitude, esriUnits units) => IsCustomSearchToleranceMagnitude(magnitude) && IsCustomSearchToleranceUnits(units);

        /// <summary>
        /// Zero and negative magnitudes both mean that no custom tolerance is set.
        /// </summary>
        internal static bool IsCustomSearchToleranceMagnitude(double magnitude) => magnitude > 0;

        internal static bool IsCustomSearchToleranceUnits(esriUnits units) => units != esriUnits.esriUnknownUnits;
    }

    // DirectionsLandmarksMergedAssignment

    public sealed class DirectionsLandmarksMergedAssignment
    {
        public NetworkSourceRelateType RelateType { get; set; }

        public DirectionsLandmarksGuidanceType GuidanceType { get; set; }

        public string LandmarksDataSourceName { get; set; }

        // The edge network source names that match this assignment property set.
        public string[] EdgeNetworkSourceNames { get; set; }

        // true if there is only a subset of applicable edge network sources to which this assignment applies
        public bool UsesSubsetOfEdgeNetworkSources { get; set; }

        // returns true if there is at least one applicable edge network source to which this assignment applies
        public bool UsesAnyEdgeNetworkSources => EdgeNetworkSourceNames.Any();

        // returns true if there are all applicable edge network sources to which this assignment applies
        public bool UsesAllEdgeNetworkSources => UsesAnyEdgeNetworkSources && !UsesSubsetOfEdgeNetworkSources;

        // internal static methods

        internal static IEnumerable<DirectionsLandmarksMergedAssignment> EnumerableFactory(
            DataSourceSchemaPackage[] edgeNetworkSourceDataSourceSchemaPackages,
            DirectionsLandmarksPropertyAssignmentSet[] directionsLandmarksPropertyAssignmentSets)
        {
            // Gathers the names of active edge sources that are exactly EdgeFeatureSource and have
            // non-blank names; their count is the total that the subset test compares against.
            var candidateEdgeNetworkSourceNames = new List<string>();

            foreach (var dataSourceSchemaPackage in edgeNetworkSourceDataSourceSchemaPackages)
            {
                if (dataSourceSchemaPackage.NetworkSourceModel?.GetType() != typeof(EdgeFeatureSource))
                    continue;
                if (!dataSourceSchemaPackage.IsActive)
                    continue;
                var edgeNetworkSourceName = dataSourceSchemaPackage.NetworkSourceModel?.Name;
                if (!string.IsNullOrWhiteSpace(edgeNetworkSourceName))
                    candidateEdgeNetworkSourceNames.Add(edgeNetworkSourceName);
            }

            var countCandidateEdgeNetworkSourceNames = candidateEdgeNetworkSourceNames.Count;

            // The anonymous-type key compares by value, so sets on edges A and B with Spatial,
            // Turn and the same source name merge into one assignment whose names are A and B.
            var mergedAssignments = directionsLandmarksPropertyAssignmentSets.GroupBy(dlpAssignmentSet => new
            {
                dlpAssignmentSet.RelateType,
                dlpAssignmentSet.GuidanceType,
                dlpAssignmentSet.LandmarksDataSourceName
            }
            ).Select(group =>
                new DirectionsLandmarksMergedAssignment
                {
                    RelateType = group.Key.RelateType,
                    GuidanceType = group.Key.GuidanceType,
                    LandmarksDataSourceName = group.Key.LandmarksDataSourceName,
                    EdgeNetworkSourceNames = group.Select(a => a.EdgeNetworkSourceName).Distinct().Where(n => candidateEdgeNetworkSourceNames.Contains(n)).ToArray()
                }
            ).ToArray();

            // Drops merged assignments whose edge sources all fell out of the candidate list, so
            // every result has at least one name and UsesAnyEdgeNetworkSources is true.
            mergedAssignments = mergedAssignments.Where(dlmAssignment => dlmAssignment.EdgeNetworkSourceNames.Any()).ToArray();

            // With candidates A, B and C, an assignment on A and B has 2 < 3 names, so it uses a
            // subset and UsesAllEdgeNetworkSources is false.
            foreach (var mergedAssignment in mergedAssignments)
                mergedAssignment.UsesSubsetOfEdgeNetworkSources = mergedAssignment.EdgeNetworkSourceNames.Length < countCandidateEdgeNetworkSourceNames;

            return mergedAssignments;
        }
    }

    // DirectionsLandmarksBasicAssignment

    public sealed class DirectionsLandmarksBasicAssignment
    {
        public NetworkSourceRelateType RelateType { get; set; }

        public string LandmarksDataSourceName { get; set; }

        // returns true if at least one assignment uses confirmation type of guidance, and one other assignment uses turn type of guidance
        public bool UsesBothGuidanceTypes { get; set; }

        // true if there is only a subset of applicable edge network sources to which this assignment applies
        public bool UsesSubsetOfEdgeNetworkSources { get; set; }

        // returns true if there is at least one applicable edge network source to which this assignment applies
        public bool UsesAnyEdgeNetworkSources { get; set; }

        // internal static methods

        internal static IEnumerable<DirectionsLandmarksBasicAssignment> EnumerableFactory(DirectionsLandmarksMergedAssignment[] directionsLandmarksMergedAssignments)
        {
            // Guidance type is left out of the key, so Turn on A, B and C plus Confirmation on A
            // for the same source gives one basic assignment that uses both guidance types, and it
            // counts as a subset because one member is.
            return directionsLandmarksMergedAssignments.GroupBy(dlmAssignment => new
            {
                dlmAssignment.RelateType,
                dlmAssignment.LandmarksDataSourceName
            }
            ).Select(group =>
                new DirectionsLandmarksBasicAssignment
                {
                    RelateType = group.Key.RelateType,
                    LandmarksDataSourceName = group.Key.LandmarksDataSourceName,
                    UsesBothGuidanceTypes = group.Any(dlmAssignment => dlmAssignment.GuidanceType == DirectionsLandmarksGuidanceType.Confirmation) &&
                        group.Any(dlmAssignment => dlmAssignment.GuidanceType == DirectionsLandmarksGuidanceType.Turn),
                    UsesSubsetOfEdgeNetworkSources = group.Any(dlmAssignment => dlmAssignment.UsesSubsetOfEdgeNetworkSources),
                    UsesAnyEdgeNetworkSources = group.Any(dlmAssignment => dlmAssignment.UsesAnyEdgeNetworkSources)
                }
            ).ToArray();
        }
    }

    // AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem

    public sealed class AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem : AddRemoveCategoryToggleItem<DirectionsLandmarksGuidanceType>
    {
        /// <summary>
        /// Each child item carries a guidance type as its toggle category, so one edge source row
        /// can be switched per guidance type.
        /// </summary>
        public AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem(string name, DirectionsLandmarksGuidanceType category, bool isActive)
            : base(name, category, isActive)
        {
        }
    }

    // AddRemoveReferenceLandmarksEdgeSourceContainerItem

    public sealed class AddRemoveReferenceLandmarksEdgeSourceContainerItem : AddRemoveToggleContainerItem<AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem>
    {
        /// <summary>
        /// Groups guidance-type child items under a name, with no category of its own at the
        /// container level.
        /// </summary>
        public AddRemoveReferenceLandmarksEdgeSourceContainerItem(string name, AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem[] children)
            : base(name, children)
        {
        }
    }

    // AddRemoveGuidanceTypeCategorySpatialLandmarksEdgeSourceContainerItem

    public sealed class AddRemoveGuidanceTypeCategorySpatialLandmarksEdgeSourceContainerItem
        : AddRemoveCategoryToggleContainerItem<AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem, DirectionsLandmarksGuidanceType>
    {
        /// <summary>
        /// Unlike the reference container, this container also carries a guidance type category
        /// next to its children.
        /// </summary>
        public AddRemoveGuidanceTypeCategorySpatialLandmarksEdgeSourceContainerItem(string name, DirectionsLandmarksGuidanceType category,
            AddRemoveToggleGuidanceTypeCategoryLandmarksEdgeSourceChildItem[] children) : base(name, category, children)
        {
        }
    }
}
