/*
 * Provides shared helpers for the reviewer rule UI: unit and operator keys with their display
 * lists, lookups of the active map and of a map view by URI, and the mapping from a
 * ReviewerRuleType to its caption and to the view model that edits it. GetSupportedMapMembers is
 * the main data path. It takes a map, or the active one, and keeps feature layers and standalone
 * tables that pass geometry, connection and optional datum tests. It then runs each survivor
 * through an optional resource filter and HasValidDETable. HasValidDETable reads the member's data
 * connection on the QueuedTask worker, gates non-file workspaces on a current-user registry value
 * that IsRunDataCheckSupportedDefaultGeodatabase also reads, and rejects traditionally versioned
 * tables and known error tables. The two switches over ReviewerRuleType are independent, so a new
 * rule type needs a case in each.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Note = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal static partial class ReviewerRulesUtilities
    {
        #region Units
        /// <summary>
        /// Geometry and component keywords, kept as plain lowercase strings.
        /// </summary>
        public const string POLYGON = "polygon";
        public const string POLYLINE = "polyline";
        public const string PARTS = "parts";
        public const string SEGMENTS = "segments";

        /// <summary>
        /// Unit keys must each appear as a key in _pluralUnitNames, because AreaUnits and
        /// LinearUnits index that dictionary directly and a missing key would throw
        /// KeyNotFoundException when the list is enumerated.
        /// </summary>
        public const string UNIT_KILOMETER = "kilometer";
        public const string UNIT_METER = "meter";
        public const string UNIT_MILE = "mile";
        public const string UNIT_YARD = "yard";
        public const string UNIT_FEET = "foot";
        public const string UNIT_USFEET = "foot_us";
        public const string UNIT_SQ_KILOMETER = "square-kilometer";
        public const string UNIT_SQ_METER = "square-meter";
        public const string UNIT_SQ_MILE = "square-mile";
        public const string UNIT_SQ_YARD = "square-yard";
        public const string UNIT_SQ_FOOT = "square-foot";
        public const string UNIT_SQ_USFOOT = "square-foot-us";
        public const string UNIT_ACRE = "acre";
        public const string UNIT_HECTARE = "hectare";
        #endregion

        #region Operators
        /// <summary>
        /// Operator keys are matched with exact, case-sensitive string equality in
        /// IsSingleDefaultEvaluateCheckParameter, so changing any value here changes which entry a
        /// stored key matches. In DefaultEvaluateCheckParameters the four null and empty operators
        /// pass true and the ten comparison operators pass false.
        /// </summary>
        public const string IsNull = "is null";
        public const string IsNotNull = "is not null";
        public const string IsEmpty = "is empty";
        public const string IsNotEmpty = "is not empty";
        public const string EVALUATE_OPERATOR_EQ = "is equal to";
        public const string EVALUATE_OPERATOR_NEQ = "is not equal to";
        public const string EVALUATE_OPERATOR_LT = "is less than";
        public const string EVALUATE_OPERATOR_LTE = "is less than or equal to";
        public const string EVALUATE_OPERATOR_GT = "is greater than";
        public const string EVALUATE_OPERATOR_GTE = "is greater than or equal to";
        public const string EVALUATE_OPERATOR_BI = "is between (including bounds)";
        public const string EVALUATE_OPERATOR_BE = "is between (excluding bounds)";
        public const string EVALUATE_OPERATOR_NBI = "is not between (including bounds)";
        public const string EVALUATE_OPERATOR_NBE = "is not between (excluding bounds)";
        #endregion

        #region Static Class Members

        /// <summary>
        /// This dictionary contains translations of unit names to their plural display names.  For example, "meter" to "meters".
        /// </summary>
        private static Dictionary<String, String> _pluralUnitNames = new Dictionary<String, String>()
        {
            { UNIT_KILOMETER, ReviewerRulesRes.KilometersText },
            { UNIT_METER, ReviewerRulesRes.MetersText },
            { UNIT_MILE, ReviewerRulesRes.MilesText },
            { UNIT_YARD, ReviewerRulesRes.YardsText },
            { UNIT_FEET, ReviewerRulesRes.FeetText },
            { UNIT_USFEET, ReviewerRulesRes.USFeetText },
            { UNIT_SQ_KILOMETER, ReviewerRulesRes.SquareKilometersText },
            { UNIT_SQ_METER, ReviewerRulesRes.SquareMetersText },
            { UNIT_SQ_MILE, ReviewerRulesRes.SquareMilesText },
            { UNIT_SQ_YARD, ReviewerRulesRes.SquareYardsText },
            { UNIT_SQ_FOOT, ReviewerRulesRes.SquareFeetText },
            { UNIT_SQ_USFOOT, ReviewerRulesRes.SquareUSFeetText },
            { UNIT_ACRE, ReviewerRulesRes.AcresText },
            { UNIT_HECTARE, ReviewerRulesRes.HectaresText }
        };

        /// <summary>
        /// This dictionary contains all the different operators available when evaluating fields, and whether that function is considered
        /// to be a "single-value parameter" (ie does it require a value to be associated with it, as opposed to something like "is not null")
        /// </summary>
        public static readonly System.Collections.ObjectModel.ReadOnlyCollection<EvaluateCheckParameterViewModel> DefaultEvaluateCheckParameters = new List<EvaluateCheckParameterViewModel>()
        {
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNull, ReviewerRulesUtilities.IsNull, true),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNotNull, ReviewerRulesUtilities.IsNotNull, true),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsEmpty, ReviewerRulesUtilities.IsEmpty, true),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNotEmpty, ReviewerRulesUtilities.IsNotEmpty, true),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsEqualTo, ReviewerRulesUtilities.EVALUATE_OPERATOR_EQ, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNotEqualTo, ReviewerRulesUtilities.EVALUATE_OPERATOR_NEQ, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsLessThan, ReviewerRulesUtilities.EVALUATE_OPERATOR_LT, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsLessThanOrEqualTo, ReviewerRulesUtilities.EVALUATE_OPERATOR_LTE, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsGreaterThan, ReviewerRulesUtilities.EVALUATE_OPERATOR_GT, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsGreaterThanOrEqualTo, ReviewerRulesUtilities.EVALUATE_OPERATOR_GTE, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsBetweenIncludingBounds, ReviewerRulesUtilities.EVALUATE_OPERATOR_BI, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsBetweenExcludingBounds, ReviewerRulesUtilities.EVALUATE_OPERATOR_BE, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNotBetweenIncludingBounds, ReviewerRulesUtilities.EVALUATE_OPERATOR_NBI, false),
            new EvaluateCheckParameterViewModel(LocalizableStrings.IsNotBetweenExcludingBounds, ReviewerRulesUtilities.EVALUATE_OPERATOR_NBE, false)
        }.AsReadOnly();

        /// <summary>
        /// Gets all the units for determining area extents.
        /// </summary>
        public static IEnumerable<UnitVM> AreaUnits
        {
            // Each enumeration reruns this iterator and builds fresh UnitVM objects, so two
            // enumerations yield distinct instances. Each pairs the localized plural name with the
            // unit key, starting with square kilometers and ending with acres and hectares.
            get
            {
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_KILOMETER], UNIT_SQ_KILOMETER);
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_METER], UNIT_SQ_METER);
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_MILE], UNIT_SQ_MILE);
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_YARD], UNIT_SQ_YARD);
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_FOOT], UNIT_SQ_FOOT);
                yield return new UnitVM(_pluralUnitNames[UNIT_SQ_USFOOT], UNIT_SQ_USFOOT);
                yield return new UnitVM(_pluralUnitNames[UNIT_ACRE], UNIT_ACRE);
                yield return new UnitVM(_pluralUnitNames[UNIT_HECTARE], UNIT_HECTARE);
            }
        }

        /// <summary>
        /// Gets all the units for determining linear extents.
        /// </summary>
        public static IEnumerable<UnitVM> LinearUnits
        {
            // Same pattern as AreaUnits but for lengths. This list starts with meters rather than
            // kilometers, and that is the order a bound list shows.
            get
            {
                yield return new UnitVM(_pluralUnitNames[UNIT_METER], UNIT_METER);
                yield return new UnitVM(_pluralUnitNames[UNIT_KILOMETER], UNIT_KILOMETER);
                yield return new UnitVM(_pluralUnitNames[UNIT_MILE], UNIT_MILE);
                yield return new UnitVM(_pluralUnitNames[UNIT_YARD], UNIT_YARD);
                yield return new UnitVM(_pluralUnitNames[UNIT_FEET], UNIT_FEET);
                yield return new UnitVM(_pluralUnitNames[UNIT_USFEET], UNIT_USFEET);
            }
        }

        #endregion

        /// <summary>
        /// Gets the current active map.
        /// </summary>
        internal static ArcGIS.Desktop.Mapping.Map GetCurrentActiveMap()
        {
            // Stays null when the framework has no pane collection or there is no active map view.
            ArcGIS.Desktop.Mapping.Map activeMap = null;

            if (FrameworkApplication.Panes != null)
            {
                Pane activePane = FrameworkApplication.Panes.ActivePane;
                // The map is taken from the active map view, not from activePane. Either
                // null-conditional link in the chain yields null.
                activeMap = MapUtilities.InternalMapping?.ActiveMapView?.Map;
            }

            // In test mode a non-null UnitTestActiveMap overrides whatever the UI reported, so
            // code under test sees a map without an open view.
            if (FrameworkApplication.TestMode && UnitTestActiveMap != null)
            {
                return UnitTestActiveMap;
            }

            return activeMap;
        }

        /// <summary>
        /// Finds the InternalMapView whose MapURI corresponds to the supplied MapURI
        /// </summary>
        /// <param name="mapURI">The MapURI to search for</param>
        /// <param name="pane">This outputs the IMapPane that the MapView which that MapURI is located in</param>
        /// <returns>Returns the InternalMapView that has the corresponding MapURI.</returns>
        internal static MapViewInternal FindMapView(string mapURI, out IMapPane pane)
        {
            // pane stays null on the fast path below, so callers cannot rely on it being set
            // whenever a view is returned.
            pane = null;

            // Fast path: if the active view already shows the requested map, it is returned at
            // once. The URI comparison is ordinal and case-sensitive.
            if (MapUtilities.InternalMapping.ActiveMapView?.MapURI.Equals(mapURI) == true)
                return MapUtilities.InternalMapping.ActiveMapView;

            // Otherwise the map is resolved by URI and the first pane showing it is used. An
            // unknown URI, or a map open in no pane, gives null.
            ArcGIS.Desktop.Mapping.Map map = MapUtilities.InternalMapping?.FindMap(mapURI);
            if (map != null)
            {
                pane = MapUtilities.InternalMapping?.GetMapPanes(map)?.FirstOrDefault();
                if (pane == null)
                    return null;

                // The pane's public MapView is turned into its internal counterpart, the type
                // CreateNewReviewerRuleVM takes.
                return MapUtilities.InternalMapping?.GetInternalMapView(pane.MapView);
            }

            return null;
        }

        /// <summary>
        /// Gets the human readable title of a reviewer rule from the type.
        /// </summary>
        /// <param name="type">The type.</param>
        internal static string GetTitleOfReviewerRule(this ReviewerRuleType type)
        {
            // Unmapped rule types fall to the default and get an empty string rather than an
            // exception or null. The cases here must stay aligned with those in
            // CreateNewReviewerRuleVM.
            switch (type)
            {
                case ReviewerRuleType.AttributeC:
                    return ReviewerRulesRes.QueryAttributesCheckCaption;
                case ReviewerRuleType.DuplicateGeometryC:
                    return ReviewerRulesRes.DuplicateGeometryCheckCaption;
                case ReviewerRuleType.FeatureOnFeatureC:
                    return ReviewerRulesRes.FeatureOnFeatureCheckCaption;
                case ReviewerRuleType.FieldC:
                    return ReviewerRulesRes.CutbacksCheckCaption;
                case ReviewerRuleType.GeometricC:
                    return ReviewerRulesRes.InvalidGeometryCheckCaption;
                case ReviewerRuleType.DomainC:
                    return ReviewerRulesRes.DomainCheckCaption;
                case ReviewerRuleType.SubtypeC:
                    return ReviewerRulesRes.SubtypeCheckCaption;
                case ReviewerRuleType.TableToTableC:
                    return ReviewerRulesRes.TableToTableCheckCaption;
                case ReviewerRuleType.DuplicateVertexC:
                    return ReviewerRulesRes.DuplicateVertexCheckCaption;
                case ReviewerRuleType.EvaluatePartCountC:
                    return ReviewerRulesRes.EvaluatePartCountCheckCaption;
                case ReviewerRuleType.EvaluatePerimeterAreaRatioC:
                    return ReviewerRulesRes.EPPA_CheckCaption;
                // The two self-overlap types get different captions, gap and overlap, while
                // CreateNewReviewerRuleVM builds the same view model class for both.
                case ReviewerRuleType.EvaluatePolygonSelfOverlapC:
                    return ReviewerRulesRes.PolygonGapIsSliverCheckCaption;
                case ReviewerRuleType.EvaluateSelfOverlapC:
                    return ReviewerRulesRes.PolygonOverlapIsSliverCheckCaption;
                case ReviewerRuleType.PolylineOrPathClosesOnSelfC:
                    return ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckCaption;
                case ReviewerRuleType.UnnecessaryNodesC:
                    return ReviewerRulesRes.UnnecessaryNodesCheckCaption;
                case ReviewerRuleType.NonLinearSegmentC:
                    return ReviewerRulesRes.NonLinearSegmentCheckCaption;
                case ReviewerRuleType.EvaluatePolylineLengthC:
                    return ReviewerRulesRes.EPL_CheckCaption;
                case ReviewerRuleType.RegularExpressionC:
                    return ReviewerRulesRes.RegularExpressionCheckCaption;
                case ReviewerRuleType.PolygonSliverC:
                    return ReviewerRulesRes.PolygonSliverCheckCaption;
                case ReviewerRuleType.EvaluateVertexCountC:
                    return ReviewerRulesRes.EvaluateVertexCountCheckCaption;
                case ReviewerRuleType.FindPolygonsWithHolesC:
                    return ReviewerRulesRes.FindPolygonsWithHolesCheckCaption;
                // Gross feature overlap uses the EIC caption, and its view model is
                // EvaluateIntersectionCountCheckViewModel.
                case ReviewerRuleType.GrossFeatureOverlapC:
                    return ReviewerRulesRes.EIC_CheckCaption;
                case ReviewerRuleType.AdjacentVertexElevationChangeC:
                    return ReviewerRulesRes.AdjacentVertexElevationChangeCheckCaption;
                case ReviewerRuleType.UnnecessaryPolygonBoundariesC:
                    return ReviewerRulesRes.UnnecessaryPolygonBoundariesCheckCaption;
                case ReviewerRuleType.MonotonicityC:
                    return ReviewerRulesRes.MonotonicityCheckCaption;
                case ReviewerRuleType.UnclosedPolygonC:
                    return ReviewerRulesRes.UnclosedPolygonCheckCaption;
                case ReviewerRuleType.EvaluateZValuesC:
                    return ReviewerRulesRes.EvaluateZValuesCheckCaption;
                case ReviewerRuleType.FindDisconnectedPolylinesC:
                    return ReviewerRulesRes.FindDisconnectedPolylinesCheckCaption;
                case ReviewerRuleType.DifferentZIntersectionC:
                    return ReviewerRulesRes.DifferentZIntersectionCheckCaption;
                case ReviewerRuleType.RelationshipCheckC:
                    return ReviewerRulesRes.RelationshipCheckCheckCaption;
                case ReviewerRuleType.FindEventOverlapsC:
                    return ReviewerRulesRes.FindEventOverlapsCheckCaption;
                case ReviewerRuleType.FindEventMeasuresC:
                    return ReviewerRulesRes.FindInvalidEventMeasuresCheckCaption;
                case ReviewerRuleType.FindEventOrphanC:
                    return ReviewerRulesRes.FindEventOrphanCheckCaption;
                case ReviewerRuleType.FindEventGapsC:
                    return ReviewerRulesRes.FindEventGapsCheckCaption;
                case ReviewerRuleType.FindDanglesC:
                    return ReviewerRulesRes.FindDanglesCheckCaption;
                case ReviewerRuleType.UniqueFieldValueC:
                    return ReviewerRulesRes.UniqueFieldValueCheckCaption;
                case ReviewerRuleType.ValencyC:
                    return ReviewerRulesRes.ValencyCheckCaption;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Creates a new reviewer rule view model depending on the reviewer rule definition.
        /// </summary>
        /// <param name="rule">The reviewer rule.</param>
        /// <param name="mapView">The internal map view.</param>
        internal static BaseCheckViewModel CreateNewReviewerRuleVM(RunDataCheckRule rule, MapViewInternal mapView)
        {
            // rule is dereferenced before any check, so it must be non-null. Unknown types return
            // null, so callers must handle the case of no view model.
            switch (rule.RuleType)
            {
                case ReviewerRuleType.AttributeC:
                    return new QueryAttributesCheckViewModel(rule, mapView);
                case ReviewerRuleType.DuplicateGeometryC:
                    return new DuplicateFeaturesCheckViewModel(rule, mapView);
                case ReviewerRuleType.FeatureOnFeatureC:
                    return new FeatureOnFeatureCheckViewModel(rule, mapView);
                case ReviewerRuleType.FieldC:
                    return new CutbacksCheckViewModel(rule, mapView);
                case ReviewerRuleType.GeometricC:
                    return new CheckGeometryCheckViewModel(rule, mapView);
                case ReviewerRuleType.DomainC:
                    return new DomainCheckViewModel(rule, mapView);
                case ReviewerRuleType.SubtypeC:
                    return new SubtypeCheckViewModel(rule, mapView);
                case ReviewerRuleType.TableToTableC:
                    return new TableToTableCheckViewModel(rule, mapView);
                case ReviewerRuleType.DuplicateVertexC:
                    return new DuplicateVertexCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluatePartCountC:
                    return new EvaluatePartCountCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluatePerimeterAreaRatioC:
                    return new EvaluatePolygonPerimeterAreaCheckViewModel(rule, mapView);
                // Both self-overlap rule types build the same view model class; only the rule
                // object passed in differs.
                case ReviewerRuleType.EvaluatePolygonSelfOverlapC:
                    return new PolygonGapOrOverlapIsSliverCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluateSelfOverlapC:
                    return new PolygonGapOrOverlapIsSliverCheckViewModel(rule, mapView);
                case ReviewerRuleType.PolylineOrPathClosesOnSelfC:
                    return new PolylineOrPathClosesOnSelfCheckViewModel(rule, mapView);
                case ReviewerRuleType.UnnecessaryNodesC:
                    return new UnnecessaryNodesCheckViewModel(rule, mapView);
                case ReviewerRuleType.NonLinearSegmentC:
                    return new NonLinearSegmentCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluatePolylineLengthC:
                    return new EvaluatePolylineLengthCheckViewModel(rule, mapView);
                case ReviewerRuleType.RegularExpressionC:
                    return new RegularExpressionCheckViewModel(rule, mapView);
                case ReviewerRuleType.PolygonSliverC:
                    return new PolygonSliverCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluateVertexCountC:
                    return new EvaluateVertexCountCheckViewModel(rule, mapView);
                case ReviewerRuleType.FindPolygonsWithHolesC:
                    return new FindPolygonsWithHolesCheckViewModel(rule, mapView);
                case ReviewerRuleType.GrossFeatureOverlapC:
                    return new EvaluateIntersectionCountCheckViewModel(rule, mapView);
                case ReviewerRuleType.AdjacentVertexElevationChangeC:
                    return new AdjacentVertexElevationChangeCheckViewModel(rule, mapView);
                case ReviewerRuleType.UnnecessaryPolygonBoundariesC:
                    return new UnnecessaryPolygonBoundariesCheckViewModel(rule, mapView);
                case ReviewerRuleType.MonotonicityC:
                    return new MonotonicityCheckViewModel(rule, mapView);
                case ReviewerRuleType.UnclosedPolygonC:
                    return new UnclosedPolygonCheckViewModel(rule, mapView);
                case ReviewerRuleType.EvaluateZValuesC:
                    return new EvaluateZValuesCheckViewModel(rule, mapView);
                case ReviewerRuleType.FindDisconnectedPolylinesC:
                    return new FindDisconnectedPolylinesCheckViewModel(rule, mapView);
                case ReviewerRuleType.DifferentZIntersectionC:
                    return new DifferentZIntersectionCheckViewModel(rule, mapView);
                case ReviewerRuleType.RelationshipCheckC:
                    return new RelationshipCheckViewModel(rule, mapView);
                // Overlap, measure and orphan event checks share one view model despite having
                // separate captions, while event gaps get their own.
                case ReviewerRuleType.FindEventOverlapsC:
                case ReviewerRuleType.FindEventMeasuresC:
                case ReviewerRuleType.FindEventOrphanC:
                    return new FindInvalidEventCheckViewModel(rule, mapView);
                case ReviewerRuleType.FindEventGapsC:
                    return new FindEventGapsCheckViewModel(rule, mapView);
                case ReviewerRuleType.FindDanglesC:
                    return new FindDanglesCheckViewModel(rule, mapView);
                case ReviewerRuleType.UniqueFieldValueC:
                    return new UniqueFieldValueCheckViewModel(rule, mapView);
                case ReviewerRuleType.ValencyC:
                    return new ValencyCheckViewModel(rule, mapView);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets all the supported FeatureClasses in the supplied map only if they match the supplied IReviewerRuleResourceFilter.
        /// </summary>
        /// <param name="parentMap">The map in which we are extracting FeatureClasses from.</param>
        /// <param name="revFilter">Optional: An IReviewerRuleResourceFilter that filters the resulting FeatureClasses.</param>
        /// <param name="specificDatumName">Optional: A string that specifies the datum that the returned layers should have</param>
        internal static async Task<List<MapMember>> GetSupportedMapMembers(Map parentMap, IReviewerRuleResourceFilter revFilter = null, String specificDatumName = null)
        {
            // A null parentMap falls back to the active map. With neither, an empty list is
            // returned rather than null.
            var useMap = parentMap ?? GetCurrentActiveMap();

            if (useMap == null)
                return new List<MapMember>();

            // The layer predicate short-circuits left to right. Cheap type and connection tests
            // run before the awaited shape lookup, and the datum lookup runs only when
            // specificDatumName is non-empty. Layers inside a SubtypeGroupLayer are skipped, and
            // only point, polyline and polygon shapes pass. A layer whose datum name comes back
            // null never equals a non-empty specificDatumName, so it is dropped.
            var supportedLayers = useMap.GetLayersAsFlattenedList()
                                    .WhereAsync(async layer =>
                                        layer is FeatureLayer &&
                                        !(layer.Parent is SubtypeGroupLayer) &&
                                        (layer as MapMember).ConnectionStatus != ConnectionStatus.Broken &&
                                        SupportedGeometryTypes.Contains(await ReviewerUtils.GetShapeTypeFromObjectAsync(layer)) &&
                                        (String.IsNullOrEmpty(specificDatumName) || await GetDatumName(layer) == specificDatumName));

            // Standalone tables skip the geometry and datum tests; only null entries and broken
            // connections are dropped.
            var supportedTables = useMap.GetStandaloneTablesAsFlattenedList()
                                        .Where(table => table != null &&
                                                        (table as MapMember).ConnectionStatus != ConnectionStatus.Broken);

            // Layers and tables are merged, and each member must pass revFilter (skipped when
            // null) and then HasValidDETable. Because of the && order, CanAdd is awaited first and
            // a rejection avoids the workspace lookup. Example: a polygon layer from a file
            // geodatabase that the filter accepts is kept; the same layer from another workspace
            // type is dropped unless the registry value is set.
            List<MapMember> resFiltered = await supportedLayers.ConcatAsync<MapMember>(supportedTables)
                                        .WhereAsync(async mapMember => (revFilter == null || await revFilter.CanAdd(mapMember)) &&
                                                                        await HasValidDETable(mapMember))
                                        .ToListAsync();
            return resFiltered;
        }

        /// <summary>
        /// Shape types a layer must report to be listed; multipoint and any other type are
        /// excluded.
        /// </summary>
        private static List<GeometryType> SupportedGeometryTypes { get; } = new List<GeometryType>()
            {
                GeometryType.Point,
                GeometryType.Polyline,
                GeometryType.Polygon
            };

        /// <summary>
        /// Returns true only when every test below passes. Any exception, from reading the
        /// connection, the workspace factory or the table metadata, yields false, so one bad member
        /// is dropped without failing the whole list.
        /// </summary>
        private static async Task<bool> HasValidDETable(MapMember mapMember)
        {
            try
            {
                // The data connection and its workspace factory are read inside QueuedTask.Run,
                // the ArcGIS Pro worker on which such map member calls are made, and are returned
                // together as a tuple.
                var (dataConnection, wsFactory) = await QueuedTask.Run(() => 
                {
                    var conn = mapMember.GetDataConnection();
                    return (conn, ReviewerUtils.GetWorkspaceFactory(conn));
                 });
                // A member with no data connection, or with an unrecognized workspace factory
                // (None), is rejected before any metadata is read.
                if (dataConnection is null || wsFactory == WorkspaceFactory.None)
                    return false;

                // Without the registry value only file geodatabase and SQLite workspaces continue.
                // With it, any factory other than None goes on to the table tests.
                if (!IsEGDBAdhocRegkeySet() && wsFactory != WorkspaceFactory.FileGDB && wsFactory != WorkspaceFactory.SQLite)
                    return false;

                // The connection is serialized to XML to fetch the table's metadata. The table is
                // then rejected if it is traditionally versioned or if its name matches a
                // validation, run-data-check or sketch error table.
                var deTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(XmlUtil.ToXml(dataConnection));
                return !HasTraditionalVersioning(deTable) && !IsValidationErrorTable(deTable) && !IsAdhocErrorTable(deTable) && !IsSketchErrorTable(deTable);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads SupportEGDBInReviewerAdhoc from the product's Settings key under the current user.
        /// A missing key or value gives false; otherwise the value is converted to an integer and
        /// any positive number counts, e.g. 1 gives true and 0 gives false.
        /// </summary>
        private static bool IsEGDBAdhocRegkeySet()
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Settings");
            object value = key?.GetValue("SupportEGDBInReviewerAdhoc");

            return value != null && Convert.ToInt32(value) > 0;
        }

        /// <summary>
        /// Traditional versioning means Versioned is true and IsBranch is not true. A
        /// branch-versioned table, with both true, passes this test, as does a null table, since
        /// the first comparison is then false.
        /// </summary>
        private static bool HasTraditionalVersioning(DETable deTable)
        {
            return deTable?.Versioned == true && deTable?.IsBranch != true;
        }

        /// <summary>
        /// Only the part after the last dot is compared, case-insensitively, so a qualified name
        /// such as owner.gdb_validationlineerrors still matches GDB_ValidationLineErrors. A name
        /// without a dot is compared whole.
        /// </summary>
        private static bool IsValidationErrorTable(DETable deTable)
        {
            var tableName = deTable.Name.Split(".".ToCharArray()).Last();
            if (tableName.Equals("GDB_ValidationPointErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("GDB_ValidationLineErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("GDB_ValidationPolygonErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("GDB_ValidationObjectErrors", StringComparison.OrdinalIgnoreCase)) { return true; }
            return false;
        }

        /// <summary>
        /// The same last-segment, case-insensitive test, here for the four run-data-check error
        /// tables: multipoint, line, polygon and object.
        /// </summary>
        private static bool IsAdhocErrorTable(DETable deTable)
        {
            var tableName = deTable.Name.Split(".".ToCharArray()).Last();
            if (tableName.Equals("RunDataCheckMultipointErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("RunDataCheckLineErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("RunDataCheckPolygonErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("RunDataCheckObjectErrors", StringComparison.OrdinalIgnoreCase)) { return true; }
            return false;
        }

        /// <summary>
        /// Sketch error tables have three names (point, line and polygon) and no object table.
        /// </summary>
        private static bool IsSketchErrorTable(DETable deTable)
        {
            var tableName = deTable.Name.Split(".".ToCharArray()).Last();
            if (tableName.Equals("SketchPointErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("SketchLineErrors", StringComparison.OrdinalIgnoreCase) ||
                tableName.Equals("SketchPolygonErrors", StringComparison.OrdinalIgnoreCase)) { return true; }
            return false;
        }

        /// <summary>
        /// The registry value overrides everything and gives true. Otherwise a default geodatabase
        /// path ending in .sde, in any letter case, gives false. Any other path, a missing path or
        /// no current project gives true.
        /// </summary>
        internal static bool IsRunDataCheckSupportedDefaultGeodatabase()
        {
            if (ReviewerRulesUtilities.IsEGDBAdhocRegkeySet())
            {
                return true;
            }
            if (ArcGIS.Desktop.Core.Project.Current?.DefaultGeodatabasePath?.EndsWith(".sde", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The operator is looked up by its Key, compared as a string. An unknown key, or a Key
        /// that is not a string, finds no entry and defaults to true. Example: "is null" gives
        /// true, "is equal to" gives false, and an unlisted "foo" gives true.
        /// </summary>
        internal static bool IsSingleDefaultEvaluateCheckParameter(string key)
        {
            return ReviewerRulesUtilities.DefaultEvaluateCheckParameters.FirstOrDefault(x => (x.Key as string) == key)?.IsSingleValue ?? true;
        }

        /// <summary>
        /// Returns the name of the layer's geographic coordinate system, read on the QueuedTask
        /// worker. A null layer or a missing spatial reference gives an empty string, while a
        /// spatial reference with no Gcs gives null.
        /// </summary>
        internal static async Task<string> GetDatumName(Layer mapLayer)
        {
            var datumName = string.Empty;
            if (mapLayer != null)
            {
                ArcGIS.Core.Geometry.SpatialReference layerSpatialReference = null;
                // The lambda writes datumName through the closure. Awaiting the task ensures that
                // write has finished before the value is returned below.
                await QueuedTask.Run(() =>
                {
                    layerSpatialReference = mapLayer.GetSpatialReference();
                    if (layerSpatialReference != null)
                    {
                        datumName = layerSpatialReference.Gcs?.Name;
                    }
                });
            }

            return datumName;
        }
    }
}
