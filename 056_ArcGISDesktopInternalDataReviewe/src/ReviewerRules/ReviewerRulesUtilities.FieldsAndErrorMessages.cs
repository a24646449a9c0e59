/*
 * Gathers Data Reviewer rule helpers: sorting a table's fields into system, user and ignored
 * names, deciding whether a field takes part in attribute comparison, mapping each rule type to a
 * localized error message and numeric code, picking the active map's layers that can feed the
 * flag-missing inspector, converting spatial reference tolerances to meters, and producing
 * localized plural unit names. The DETable field helpers exclude names returned by
 * GetSystemFieldNames, while GetSystemFields builds its own list from a FeatureClassDefinition.
 * The tolerance readers do their work inside QueuedTask.Run, and the layer filter awaits several
 * async checks per layer, cheapest first. The unit-name dictionary is built on first use and kept
 * for later calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using AngularUnit = ArcGIS.Core.Geometry.AngularUnit;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.DataReviewer.VisualReview;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Field = ArcGIS.Core.Internal.CIM.Field;
using IInternalMapMember = ArcGIS.Desktop.Internal.Mapping.IInternalMapMember;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal static partial class ReviewerRulesUtilities
    {
        /// <summary>
        /// Returns names of non-system fields that either carry a domain directly or carry one in
        /// at least one subtype's field info; a table without a field array yields an empty list
        /// rather than null.
        /// </summary>
        internal static List<string> GetUserFieldsWithDomain(DETable dETable)
        {
            //get fields with domain but not system fields
            Field[] fields = dETable?.Fields?.FieldArray;
            if (fields == null)
            {
                return new List<string>();
            }
            // Collects subtype field names that have a domain; infos without a domain become empty
            // entries, and Distinct collapses repeats across subtypes. A table with no subtypes
            // falls back to an empty array so the later Any check simply finds nothing.
            string[] domainInSubtypes = dETable.Subtypes?
                .SelectMany(y => y.FieldInfos)
                .Select(x => string.IsNullOrEmpty(x.DomainName) ? "" : x.FieldName)
                .Distinct().ToArray()??Array.Empty<string>();
            List<string> systemFields = GetSystemFieldNames(dETable);
            // Both name checks use case-insensitive comparison, so a system field listed as
            // "OBJECTID" also excludes a field named "ObjectId".
            var userFieldsWithDomain = fields.Where(x => !systemFields.Any(y => string.Compare(y, x.Name, true) == 0))
                .Where(x => x.Domain != null || domainInSubtypes.Any(y => string.Compare(y, x.Name, true) == 0))
                .Select(x => x.Name).ToList();
            return userFieldsWithDomain;
        }

        /// <summary>
        /// Splits the table's field names into three out lists: system names (the full
        /// GetSystemFieldNames result), user names, and names the caller's predicate rejects. The
        /// lists are always created, so callers get empty lists, not null, when the table has no
        /// fields.
        /// </summary>
        internal static void GetFields(DETable dETable, out List<string> systemFields, out List<string> userFields, out List<string> ignoredFields,

           Func<Field, bool> ignoreFn = null)
        {
            systemFields = new List<string>();
            userFields = new List<string>();
            ignoredFields = new List<string>();
            // Defaulting the predicate to "never ignore" lets the loop call it without a null
            // check; with no predicate every non-system field lands in userFields.
            ignoreFn ??= _ => false;
            var fields = dETable?.Fields?.FieldArray;
            if ((fields?.Length ?? 0) == 0)
            {
                return;
            }
            // systemFields receives every name GetSystemFieldNames returns, even ones that are not
            // in this table's field array.
            systemFields.AddRange(GetSystemFieldNames(dETable));
            // The set gives current-culture, case-insensitive lookups so the loop does not rescan
            // the list for each field.
            HashSet<string> systemFieldSet = new HashSet<string>(systemFields, StringComparer.CurrentCultureIgnoreCase);
            foreach (var field in fields)
            {
                // System fields are never passed to ignoreFn, so a field can appear in at most one
                // of the three lists.
                if (!systemFieldSet.Contains(field.Name))
                {
                    if (ignoreFn(field))
                    {
                        ignoredFields.Add(field.Name);
                    }
                    else
                    {
                        userFields.Add(field.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a field should be compared between rows; returns false when table or
        /// field is null, when the name is in ignoreFields, when the type is excluded by the flags,
        /// or when it is the shape, area or length field of a feature class. Callers must pass a
        /// non-null ignoreFields list.
        /// </summary>
        internal static bool IsComparableField(DETable table, Field field, bool ignoreOID, bool ignoreGUID, bool compareNewFieldTypes32, List<String> ignoreFields)
        {
            if (table == null || field == null)
            {
                return false;
            }

            string fieldName = field.Name;
            // The ignore list is matched ordinal and case-insensitive, unlike the
            // shape/area/length check further down, which uses exact ==.
            if (ignoreFields.Contains(fieldName, StringComparer.OrdinalIgnoreCase))
            {
                return false;
            }
            if (ignoreGUID)
            {
                if (field.Type == esriFieldType.esriFieldTypeGUID || field.Type == esriFieldType.esriFieldTypeGlobalID)
                {
                    return false;
                }
            }
            if (ignoreOID)
            {
                if (field.Type == esriFieldType.esriFieldTypeOID)
                {
                    return false;
                }
            }

            // When the newer field types are not to be compared, big integer, date-only, time-only
            // and timestamp-offset fields are treated as non-comparable regardless of name.
            if (!compareNewFieldTypes32)
            {
                switch (field.Type)
                {
                    case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBigInteger:
                    case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDateOnly:
                    case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimeOnly:
                    case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimestampOffset:
                        return false;
                    default: break;
                }
            }

            // Plain tables skip this block and fall through to true; only DEFeatureClass has
            // geometry-derived fields to exclude.
            var dss = table as DEFeatureClass;
            if (dss != null)
            {
                string shp = dss.ShapeFieldName;
                string area = "";
                string length = "";
                // Area and length names are filled only for the geometry types that maintain them:
                // mitaDorPolygon gives both, mitaDorPolyline gives length only, other types leave
                // both empty. For example, a polygon class with fields SHAPE, SHAPE_Area and
                // SHAPE_Length rejects all three, while a point class rejects only SHAPE.
                if (dss.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
                {
                    area = dss.AreaFieldName;
                    length = dss.LengthFieldName;
                }
                if (dss.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline)
                {
                    length = dss.LengthFieldName;
                }

                if (fieldName == shp || fieldName == length || fieldName == area)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a rule to its localized error message and numeric code; several rule types pick
        /// their message from the geometry type of the primary layer, or for engineering rules the
        /// first secondary layer. Unlisted rule types succeed only when the rule has composite
        /// rules; otherwise NotImplementedException is thrown.
        /// </summary>
        internal static (string ErrorMessage, int Code) GetErrorMessageAndNumber(RunDataCheckRule rule)
        {
            var ruleType = rule.RuleType;
            var checkParameters = rule.CheckParameters;
            // Both map members are resolved up front because the geometry types are needed by
            // several cases below; with no secondary layers FirstOrDefault passes null to the
            // lookup.
            MapMember primaryMapMember = MapUtilities.InternalMapping.GetMapMember(rule.LayerURI);
            MapMember secondaryMapMember = MapUtilities.InternalMapping.GetMapMember(rule.SecondaryLayers.FirstOrDefault());

            var primaryGeomType = ReviewerUtils.GetShapeTypeFromObject(primaryMapMember);
            var secondaryGeomtype = ReviewerUtils.GetShapeTypeFromObject(secondaryMapMember);
            var isCompositeRule = rule.CompositeRules.Count != 0;

            switch (ruleType)
            {
                case ReviewerRuleType.CutbacksRuleType:
                    return (ReviewerRulesRes.Cutbacks_ErrMsg, 207);
                case ReviewerRuleType.DuplicateGeometryRuleType:
                    // If the Duplicate Geometry rule is a point/multipoint
                    // then the error message is for overlaps.
                    // Else we use the message for identical.
                    return primaryGeomType is GeometryType.Point or GeometryType.Multipoint
                        ? (ReviewerRulesRes.Overlaps_ErrMsg, 168)
                        : (ReviewerRulesRes.Identical_ErrMsg, 168);
                // The query expression from the rule's check parameters is formatted into the
                // message, so the rule must carry a "QueryExpression" entry.
                case ReviewerRuleType.QueryAttributesRuleType:
                    return (
                        string.Format(ReviewerRulesRes.QueryAttributes_ErrMsg,
                            checkParameters["QueryExpression"]), 228);
                // Polygons and all other non-multipatch types share the same message; only
                // multipatch switches to the polygon self-intersection text, and all three keep
                // code 172.
                case ReviewerRuleType.NoSelfIntersectionRuleType:
                    if (primaryGeomType == GeometryType.Polygon)
                    {
                        return (ReviewerRulesRes.SelfIntersect_ErrMsg, 172);
                    }
                    else if (primaryGeomType == GeometryType.Multipatch)
                    {
                        return (ReviewerRulesRes.SelfInterectingPolygon_ErrMsg, 172);
                    }
                    return (ReviewerRulesRes.SelfIntersect_ErrMsg, 172);

                case ReviewerRuleType.InvalidEventsRuleType: // NOT SUPPORTED
                    return (ReviewerRulesRes.InvalidEvents_ErrMsg, 899);
                // Polygon layers report this rule as self overlap with code 167, the same pair
                // SelfOverlapRuleType returns; every other geometry type reports self intersection
                // with code 172.
                case ReviewerRuleType.NoIntersectionRuleType:
                    // If the primary layer geometry type is Polygon, we will get:
                    // Self Overlap
                    return primaryGeomType switch
                    {
                        GeometryType.Polygon => (ReviewerRulesRes.SelfOverlap_ErrMsg, 167),
                        _ => (ReviewerRulesRes.SelfIntersect_ErrMsg, 172),
                    };
                case ReviewerRuleType.InvalidGeometryRuleType:
                    return (ReviewerRulesRes.InvalidGeometry_ErrMsg, 165);
                case ReviewerRuleType.EventOnEventRuleType: // NOT SUPPORTED
                    return (ReviewerRulesRes.EventOnEvent_ErrMsg, 228);
                case ReviewerRuleType.DuplicateVertexRuleType:
                    return (ReviewerRulesRes.DuplicateVertex_ErrMsg, 181);
                case ReviewerRuleType.RegularExpressionRuleType:
                    return (ReviewerRulesRes.RegularExpression_ErrMsg, 368);
                case ReviewerRuleType.TableToTableRuleType:
                    return (ReviewerRulesRes.TableToTable_ErrMsg, 258);
                case ReviewerRuleType.UniqueIDRuleType:
                    return (ReviewerRulesRes.UniqueID_ErrMsg, 277);

                // Chooses point, line or polygon wording from the first secondary layer's
                // geometry; any other type, including an unresolved layer, falls back to the
                // generic error message with code 201.
                case ReviewerRuleType.EngineeringRuleType:
                    return secondaryGeomtype switch
                    {
                        GeometryType.Point => (ReviewerRulesRes.EngineeringPoint_ErrMsg, 210),
                        GeometryType.Polyline => (ReviewerRulesRes.EngineeringLine_ErrMsg, 212),
                        GeometryType.Polygon => (ReviewerRulesRes.EngineeringPolygon_ErrMsg, 211),
                        _ => (ReviewerRulesRes.Error_ErrMsg, 201),
                    };
                case ReviewerRuleType.DuplicateRoutesRuleType:
                    return (ReviewerRulesRes.DuplicateRoutes_ErrMsg, 239);
                case ReviewerRuleType.SelfOverlapRuleType:
                    return (ReviewerRulesRes.SelfOverlap_ErrMsg, 167);
                case ReviewerRuleType.DuplicateReferenceLinearMeasureRuleType:
                    return (ReviewerRulesRes.DuplicateReferenceLinearMeasure_ErrMsg, 378);
                case ReviewerRuleType.NullRouteMeasureErrorRuleType:
                    return (ReviewerRulesRes.NullRouteMeasure_ErrMsg, 379);
                case ReviewerRuleType.FieldIntersectsGridCellRuleType:
                    return (ReviewerRulesRes.FieldIntersectsGridCell_ErrMsg, 1031);
                case ReviewerRuleType.UnnecessaryPolygonBoundariesRuleType:
                    return (ReviewerRulesRes.UnnecessaryPolygonBoundaries_ErrMsg, 227);
                case ReviewerRuleType.UnnecessaryNodesRuleType:
                    return (ReviewerRulesRes.UnnecessaryNodes_ErrMsg, 208);
                case ReviewerRuleType.DomainRuleType:
                    return (ReviewerRulesRes.Domain_ErrMsg, 202);
                case ReviewerRuleType.SubtypeRuleType:
                    return (ReviewerRulesRes.Subtype_ErrMsg, 210);
                case ReviewerRuleType.GapRuleType:
                    return (ReviewerRulesRes.PolygonGap_ErrMsg, 224);
                case ReviewerRuleType.UnclosedPolygonRuleType:
                    return (ReviewerRulesRes.UnclosedPolygon_ErrMsg, 247);
                case ReviewerRuleType.PolygonSliverRuleType:
                    return (ReviewerRulesRes.PolygonSliver_ErrMsg, 182);
                case ReviewerRuleType.PolygonOverlapIsSliverRuleType:
                    return (ReviewerRulesRes.PolygonOverlapIsSliver_ErrMsg, 262);
                case ReviewerRuleType.FindDanglesRuleType:
                    return (ReviewerRulesRes.FindDangles_ErrMsg, 233);
                case ReviewerRuleType.PolygonGapIsSliverRuleType:
                    return (ReviewerRulesRes.PolygonGapIsSliver_ErrMsg, 264);
                // Orphan polygons get a missing-related-polygon message and code 249; all other
                // geometry types use the generic orphan message with 266.
                case ReviewerRuleType.FindOrphansRuleType:
                    if (primaryGeomType == GeometryType.Polygon)
                    {
                        return (ReviewerRulesRes.Missing_Related_Polygon_ErrMsg, 249);
                    }

                    return (ReviewerRulesRes.FindOrphans_ErrMsg, 266);
                case ReviewerRuleType.AdjacentVertexElevationChangeRuleType:
                    return (ReviewerRulesRes.AdjacentVertexElevationChange_ErrMsg, 214);
                case ReviewerRuleType.RelationshipRuleType:
                    return (ReviewerRulesRes.Relationship_ErrMsg, 279);
                case ReviewerRuleType.FindOrphanEventsRuleType: // NOT SUPPORTED
                    return (ReviewerRulesRes.FindOrphanEvents_ErrMsg, 899);
                case ReviewerRuleType.FindTableRecordsWithNoGeometryMatchesRuleType:
                    return (ReviewerRulesRes.RecordsWithNoGeometryMatches_ErrMsg, 617);
                case ReviewerRuleType.FindEventOverlapsRuleType: // NOT SUPPORTED
                    return (ReviewerRulesRes.FindEventOverlaps_ErrMsg, 905);
                case ReviewerRuleType.FindInvalidEventMeasuresRuleType: // NOT SUPPORTED
                    return (ReviewerRulesRes.FindInvalidEventMeasures_ErrMsg, 900);
                case ReviewerRuleType.FindDuplicateStringsRuleType:
                    return (ReviewerRulesRes.FindDuplicateStrings_ErrMsg, 362);
                case ReviewerRuleType.FindPolygonWithHolesRuleType:
                    return (ReviewerRulesRes.FindPolygonWithHoles_ErrMsg, 364);
                case ReviewerRuleType.LineFollowsFeatureRuleType:
                    return (ReviewerRulesRes.FeatureOffset_ErrMsg, 283);
                // Composite rules are recognised by a non-empty CompositeRules list, checked only
                // after every explicit rule type has failed to match.
                default:
                    if (isCompositeRule)
                    {
                        return (ReviewerRulesRes.CompositeRuleErrorMessage, 998);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
            }
        }
        #region HasErrorLayer
        /// <summary>
        /// Picks the map from the view first, then the explicit map, then the active map, and
        /// reports whether any layer in its flattened tree is a geodatabase error layer whose
        /// connection status is Connected; no map means false.
        /// </summary>
        internal static bool HasErrorLayerOnActiveMap(MapView mapView = null, Map map = null)
        {
            var currentMap = mapView?.Map ?? map ?? GetCurrentActiveMap();
            if (currentMap == null)
            {
                return false;
            }
            return currentMap.GetLayersAsFlattenedList()
                .Any(x => x is GeodatabaseErrorLayer && x.ConnectionStatus == ConnectionStatus.Connected);
        }
        #endregion HasErrorLayer

        #region GetFlagMissingErrorInspectorSupportedLayers
        /// <summary>
        /// Filters layers to the possible ones that can be used for Flag Missing Error Inspector Features
        /// </summary>
        /// <returns></returns>
        internal static async Task<List<FlagMissingSourceLayer>> GetFlagMissingErrorInspectorSupportedLayers()
        {
            // A missing active map and a map with no layers both produce an empty result.
            var layers = GetCurrentActiveMap()?.GetLayersAsFlattenedList();
            if (layers == null || layers.Count <= 0)
            {
                return new List<FlagMissingSourceLayer>();
            }
            // Keeps feature layers that are not children of topology, mosaic or error layers, then
            // applies an async predicate to each and wraps survivors as FlagMissingSourceLayer
            // entries carrying name, URI and the layer.
            var layerOfType = await layers.OfType<BasicFeatureLayer>()
                .Where(x => x.Parent is not TopologyLayer)
                .Where(x => x.Parent is not MosaicLayer)
                .Where(x => x.Parent is not GeodatabaseErrorLayer)
                .WhereAsync(async x =>
                {
                    // Stays at its default when the layer has no data connection; the connection
                    // check below then rejects the layer on its own.
                    WorkspaceFactory wksFactory = default;
                    ArgumentNullException.ThrowIfNull(x, nameof(x));
                    CIMDataConnection connection = ((IInternalMapMember)x).DataConnection;
                    if (connection != null)
                    {
                        wksFactory = ReviewerUtils.GetWorkspaceFactory(connection);
                    }
                    
                    // Accepts SDE or any workspace factory value ordered from FileGDB through
                    // FeatureService inclusive, so the result depends on the enum's declared
                    // order.
                    bool isValid = connection != null
                                   && wksFactory is WorkspaceFactory.SDE or
                                       >= WorkspaceFactory.FileGDB and <= WorkspaceFactory.FeatureService;
                    
                    
                    // Each step is chained with && so later awaits are skipped once the layer
                    // fails; this also keeps connection.ToXml from running when connection is
                    // null.
                    isValid = isValid && (await ReviewerUtils.GetShapeTypeFromObjectAsync(x) is GeometryType.Polygon or GeometryType.Polyline or GeometryType.Multipatch);
                    isValid = isValid && await
                        MapUtilities.DesignViewItem.HasDataReviewerVisualReviewRuleAsync(
                            connection.ToXml());
                    // Feature service layers must also support the Archive capability; other
                    // workspace types pass this step unchanged.
                    isValid = isValid && (wksFactory != WorkspaceFactory.FeatureService ||
                                          await MapUtilities.InternalMapping.GetIsCapabilitySupported(x,
                                              esriServerCapability.Archive));
                    return isValid;
                }).SelectAsync(x =>
                    new FlagMissingSourceLayer
                    { Name = x.Name, URI = x.URI, Source = x })
                .ToListAsync();
            return layerOfType;
        }
        #endregion


        #region  CIM Spatial Reference Tolerance
        /// <summary>
        /// Converts the layer's XY tolerance to meters on the MCT, returning 0.0 when the layer or
        /// spatial reference is missing or when the unit kind does not match the coordinate system
        /// kind.
        /// </summary>
        internal static async Task<double> GetToleranceXYInMeters(Layer layer)
        {
            return await QueuedTask.Run(() =>
            {
                var spatialReference = layer?.GetSpatialReference();
                if (spatialReference != null)
                {
                    if (spatialReference.IsGeographic)
                    {
                        // determine xy-resolution
                        if (spatialReference.Unit is AngularUnit)
                        {
                            // Geographic tolerance is scaled by the unit's conversion factor and
                            // the fixed constant. Example: a factor of 0.5 and tolerance 0.001
                            // give 0.5 × 6370996.881829807 × 0.001 ≈ 3185.5.
                            var xyTolInMeters = spatialReference.Unit.ConversionFactor * 6370996.881829807 * spatialReference.XYTolerance;
                            return xyTolInMeters;
                        }
                    }
                    else
                    {
                        // projected coordinate system
                        if (spatialReference.Unit is LinearUnit)
                        {
                            // Projected tolerance is a straight unit conversion: tolerance 0.001
                            // in feet with factor 0.3048 gives 0.0003048 meters.
                            var xyTol = spatialReference.XYTolerance;
                            var unitConversionFactor = spatialReference.Unit.ConversionFactor;
                            var xyTolInMeters = unitConversionFactor * xyTol;
                            return xyTolInMeters;
                        }
                    }
                }
                return 0.0;
            });
        }

        /// <summary>
        /// Reads the Z tolerance and multiplies it by the Z unit's conversion factor on the MCT;
        /// for example 0.002 with a factor of 0.3048 returns 0.0006096.
        /// </summary>
        internal static async Task<double> GetToleranceZInMeters(Layer layer)
        {
            return await QueuedTask.Run(() =>
            {
                var spatialReference = layer?.GetSpatialReference();
                var tolerance = spatialReference?.ZTolerance ?? 0.0;
                var zUnitConversionFactor = spatialReference?.ZUnit.ConversionFactor;

                return tolerance * zUnitConversionFactor ?? 1.0;
            });
        }

        #endregion CIM Spatial Reference Tolerance
        #region SystemFileFields
        /// <summary>
        /// Gets a list of system fields based on the base FeatureClassDefinition
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        internal static List<string> GetSystemFields(FeatureClassDefinition table)
        {
            // Builds the system-field list straight from the definition: VALIDATIONSTATUS first,
            // then editor-tracking fields when tracking is on, global ID and object ID when
            // present, then shape, area and length.
            List<string> systemFields = new List<string>();
            systemFields.Add("VALIDATIONSTATUS");
            if (table.IsEditorTrackingEnabled())
            {
                systemFields.Add(table.GetCreatedAtField());
                systemFields.Add(table.GetCreatorField());
                systemFields.Add(table.GetEditorField());
                systemFields.Add(table.GetEditedAtField());
            }
            if (table.HasGlobalID())
            {
                systemFields.Add(table.GetGlobalIDField());
            }
            if (table.HasObjectID())
            {
                systemFields.Add(table.GetObjectIDField());
            }
            systemFields.Add(table.GetShapeField());
            // Area and length lookups are wrapped separately so an exception from one is traced
            // and the other is still tried; an empty or null name is left out of the list.
            try
            {
                string area = table.GetAreaField();
                if (area != null && area.Length > 0)
                {
                    systemFields.Add(area);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.TraceException(e);
            }
            try
            {
                string length = table.GetLengthField();
                if (length != null && length.Length > 0)
                {
                    systemFields.Add(length);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.TraceException(e);
            }
            return systemFields;
        }
        #endregion SystemFileFields
        #region GetUnitPlural
        /// <summary>
        /// Returns the localized plural name for a unit: null for a null unit or empty name, the US
        /// feet text for the UNIT_USFEET name or factory code 9003, a table entry for known names,
        /// and otherwise the unit's own name unchanged.
        /// </summary>
        internal static string GetUnitPluralString(ArcGIS.Core.Geometry.Unit unit)
        {
            if (string.IsNullOrEmpty(unit?.Name))
            {
                return null;
            }

            if (unit.Name.Equals(UNIT_USFEET, StringComparison.OrdinalIgnoreCase) || unit.FactoryCode == 9003)
            {
                return ReviewerRulesRes.UnitUSFeet;
            }

            // The table is built on the first call and reused afterwards; it is keyed by the
            // library's unit names with the default case-sensitive comparer, so a name differing
            // only in case misses and falls through to the raw name.
            _pluralUnitNames ??= new Dictionary<string, string>()
            {
                { AngularUnit.Degrees.Name, ReviewerRulesRes.UnitDecimalDegree},
                { LinearUnit.Centimeters.Name, ReviewerRulesRes.UnitCentimeter},
                { LinearUnit.Decimeters.Name, ReviewerRulesRes.UnitDecimeter},
                { LinearUnit.Feet.Name, ReviewerRulesRes.UnitFeet},
                { LinearUnit.Inches.Name, ReviewerRulesRes.UnitInches},
                { LinearUnit.Kilometers.Name, ReviewerRulesRes.UnitKilometer},
                { LinearUnit.Meters.Name, ReviewerRulesRes.UnitMeter},
                { LinearUnit.Miles.Name, ReviewerRulesRes.UnitMile},
                { LinearUnit.Millimeters.Name, ReviewerRulesRes.UnitMillimeter},
                { LinearUnit.NauticalMiles.Name, ReviewerRulesRes.UnitNauticalMile},
                { LinearUnit.Points.Name, ReviewerRulesRes.UnitPoint},
                { LinearUnit.Yards.Name, ReviewerRulesRes.UnitYard}
            };
            if (_pluralUnitNames.TryGetValue(unit.Name, out string value))
            {
                return value;
            }
            return unit.Name;
        }
        #endregion GetUnitPlural
    }
}
