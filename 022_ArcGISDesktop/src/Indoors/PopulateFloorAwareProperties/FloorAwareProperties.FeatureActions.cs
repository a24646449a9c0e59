/*
 * Fills in and maintains indoor attributes when features are created, pasted, duplicated
 * vertically, moved or deleted in the floor-aware layers of the active map or scene. Each *Action
 * method is an entry point. It classifies the feature's layer through the shared static
 * _defaultIndoorsLayers and hands the feature to Populate or Duplicate helpers. Those helpers find
 * the facility under the feature and then its level, from the floor filter's selection in a 2D map
 * or from Z values in a scene, and copy IDs, names and vertical orders onto the feature.
 * _defaultIndoorsLayers must be assigned before any action runs, and deleted IDs are collected in
 * static sets.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Indoors.Utilities;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Indoors.PopulateFloorAwareProperties
{
    /// <summary>
    /// Stateless apart from its static fields: every member is static, so all actions share the
    /// same layer lookup and deleted-ID sets.
    /// </summary>
    internal class FloorAwareProperties
    {
        /// <summary>
        /// Shared layer lookup used by almost every method here; it starts null, so calling an
        /// action before it is assigned throws on the first GetLayer call.
        /// </summary>
        public static DefaultIndoorsLayers _defaultIndoorsLayers = null;

        /// <summary>
        /// Signature of the name-joining lambda in CreateUniqueUnitName: it returns false when the
        /// suffix cannot fit in maxLength, and otherwise returns true with the joined, possibly
        /// shortened, text in appendedString.
        /// </summary>
        private delegate bool AppendStringHandler(string string1, string string2, int maxLength, out string appendedString);

        /// <summary>
        /// Fills attributes of a newly created feature according to which indoor layer it belongs
        /// to. The if/else order decides the outcome when a layer matches more than one test, so
        /// facility, level, transition and pathway checks win over the generic floor-aware branch.
        /// </summary>
        internal static void CreateFeatureAction(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);

            if (_defaultIndoorsLayers.IsFacilityLayer(featureLayer))
            {
                PopulateFacility(feature);
            }
            else if (_defaultIndoorsLayers.IsLevelsLayer(featureLayer))
            {
                var facilityFeature = GetOverlappingFacility(feature);
                PopulateLevels(feature, facilityFeature);
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer))
            {
                PopulateTransitions(feature);
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer))
            {
                PopulatePathways(feature);
            }
            else if (_defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                // Units and details are not exclusive here, so a layer that passes both tests gets
                // both IDs before its level is resolved.
                if (_defaultIndoorsLayers.IsUnitsLayer(featureLayer))
                {
                    PopulateUnits(feature);
                }
                if (_defaultIndoorsLayers.IsDetailsLayer(featureLayer))
                {
                    PopulateDetails(feature);
                }
                // The level is resolved in three tiers: first from the ID already in the floor
                // field, then from the floor filter in a 2D map, and otherwise from Z values in a
                // scene.
                var floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);
                // A non-string floor value becomes null, and GetLevelById returns null for a null
                // or blank ID, so the lookup then falls through to the spatial tiers.
                var val = feature[floorField] as string;
                using var levelFeature = GetLevelById(val) as Feature;

                if (levelFeature != null)
                {
                    PopulateFloorAwareLayer(feature, floorField, levelFeature);
                }
                else if (!MapView.Active.Map.IsScene)
                {

                    // In a 2D map the level comes from the floor filter's selection, and the
                    // feature's Z is then set to that level's Z.
                    using var levelFeatureMap = GetLevelForOverlappingFacility(feature, featureLayer);
                    PopulateFloorAwareLayer(feature, floorField, levelFeatureMap);
                }
                else
                {
                    // In a scene the level is chosen from the feature's own Z, so matchZvalue is
                    // false and the drawn heights stay as they are.
                    using var levelFeatureMap = GetLevelForOverlappingFacilityBasedOnZValue(feature);
                    PopulateFloorAwareLayer(feature, floorField, levelFeatureMap, false);
                }
            }
        }

        /// <summary>
        /// Gives a pasted feature fresh identity fields, so it does not share IDs or names with the
        /// feature it was copied from. Transitions and pathways are returned unchanged.
        /// </summary>
        internal static void PasteFeatureAction(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);

            if (_defaultIndoorsLayers.IsFacilityLayer(featureLayer))
            {
                // CreateUniqueGUID keeps the pasted ID only when it appears in _lastDeletedGUIDs;
                // otherwise it issues a new braced upper-case GUID.
                var guid = CreateUniqueGUID(featureLayer, feature, _defaultIndoorsLayers._facilityIDField);

                feature.SetFieldByName(_defaultIndoorsLayers._facilityIDField, guid);
                feature.SetFieldByName("NAME", CreateUniqueUnitName(featureLayer, feature, "NAME"));
            }
            else if (_defaultIndoorsLayers.IsLevelsLayer(featureLayer))
            {
                // The facility ID is taken from whatever facility the pasted level overlaps,
                // before the level gets its own new ID.
                using var facilityFeature = GetOverlappingFacility(feature);
                feature.TransferFieldValueBetweenFeatureClasses(_defaultIndoorsLayers._facilityIDField, facilityFeature, _defaultIndoorsLayers._facilityIDField);
                var guid = CreateUniqueGUID(featureLayer, feature, _defaultIndoorsLayers._levelIDField);
                feature.SetFieldByName(_defaultIndoorsLayers._levelIDField, guid);
                feature.SetFieldByName("NAME", CreateUniqueUnitName(featureLayer, feature, "NAME"));

            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer))
            {
                return;
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer))
            {
                return;
            }
            else if (_defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                var floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);

                // A scene picks the level by the feature's Z, and a 2D map picks it by the floor
                // filter; the floor field then receives that level's ID.
                using var levelFeature = MapView.Active.Map.IsScene ? GetLevelForOverlappingFacilityBasedOnZValue(feature) : GetLevelForOverlappingFacility(feature, featureLayer);
                feature.TransferFieldValueBetweenFeatureClasses(floorField, levelFeature, _defaultIndoorsLayers._levelIDField);

                if (_defaultIndoorsLayers.IsUnitsLayer(featureLayer))
                {
                    var guid = CreateUniqueGUID(featureLayer, feature, "UNIT_ID");
                    feature.SetFieldByName("UNIT_ID", guid);
                    feature.SetFieldByName("NAME", CreateUniqueUnitName(featureLayer, feature, "NAME"));
                    feature.SetFieldByName("NAME_LONG", CreateUniqueUnitName(featureLayer, feature, "NAME_LONG"));
                }

                if (_defaultIndoorsLayers.IsDetailsLayer(featureLayer))
                {
                    var guid = CreateUniqueGUID(featureLayer, feature, "DETAIL_ID");
                    feature.SetFieldByName("DETAIL_ID", guid);
                }

                // Z is aligned to the level only in a 2D map, because in a scene the level was
                // chosen from the feature's Z in the first place.
                if (!MapView.Active.Map.IsScene)
                {
                    SetFeatureZToMatchLevel(feature, levelFeature);
                }
            }
        }
        /// <summary>
        /// Re-attributes a feature that was copied to another level. IDs are always new GUIDs here,
        /// not values from CreateUniqueGUID, so a duplicate never keeps the source's ID. Names are
        /// made unique against the rest of the layer.
        /// </summary>
        internal static void DuplicateVerticalAction(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (_defaultIndoorsLayers.IsLevelsLayer(featureLayer))
            {
                using var facilityFeature = GetOverlappingFacility(feature);
                feature.TransferFieldValueBetweenFeatureClasses(_defaultIndoorsLayers._facilityIDField, facilityFeature, _defaultIndoorsLayers._facilityIDField);
                var guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                feature.SetFieldByName(_defaultIndoorsLayers._levelIDField, guid);

                feature.SetFieldByName("NAME", CreateUniqueUnitName(featureLayer, feature, "NAME"));

            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer))
            {
                DuplicateTransition(feature);
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer))
            {
                DuplicatePathways(feature);
            }
            else if (_defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                var floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);
                // The facility is found through the level ID the copied feature still carries from
                // its source. This lets the new level be picked within the same facility even if
                // the footprint overlaps several.
                var facilityId = GetFacilityIDFromLevelID(feature[floorField] as string);

                // With a known facility, the level is the highest one whose base is at or below
                // the feature's lowest Z. Without one, the facility is found spatially and the
                // level is then chosen by Z. The trailing "" argument on the next call is a
                // fallback value for the floor field.
                using var levelFeature = !string.IsNullOrEmpty(facilityId) ? GetLevelFeatureFromGeometry(feature.GetShape(), facilityId) : GetLevelForOverlappingFacilityBasedOnZValue(feature);
                feature.TransferFieldValueBetweenFeatureClasses(floorField, levelFeature, _defaultIndoorsLayers._levelIDField,"");

                if (_defaultIndoorsLayers.IsUnitsLayer(featureLayer))
                {
                    var guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    feature.SetFieldByName("UNIT_ID", guid);
                    feature.SetFieldByName("NAME", CreateUniqueUnitName(featureLayer, feature, "NAME"));
                    feature.SetFieldByName("NAME_LONG", CreateUniqueUnitName(featureLayer, feature, "NAME_LONG"));
                }

                if (_defaultIndoorsLayers.IsDetailsLayer(featureLayer))
                {
                    var guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    feature.SetFieldByName("DETAIL_ID", guid);
                }
            }
        }
        /// <summary>
        /// Only sets the facility ID when the field is empty, so a value supplied at creation is
        /// kept.
        /// </summary>
        internal static void PopulateFacility(Feature createdFeature)
        {
            createdFeature.SetFieldIfEmpty(_defaultIndoorsLayers._facilityIDField, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
        }

        /// <summary>
        /// The facility ID is copied from the overlapping facility, and a level ID is generated
        /// only when missing. Both are guarded so that values already set are not replaced.
        /// </summary>
        internal static void PopulateLevels(Feature createdFeature, Feature facilityFeature)
        {
            createdFeature.CopyValuesIfTargetEmpty(_defaultIndoorsLayers._facilityIDField, facilityFeature, _defaultIndoorsLayers._facilityIDField);
            createdFeature.SetFieldIfEmpty(_defaultIndoorsLayers._levelIDField, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
            if (createdFeature.GetShape() is Polygon polygon)
            {
                var grossArea = polygon.Area;
                // The gross area is written only when the field does not already hold a double, so
                // an area entered by the user or supplied by the template stays. The value is the
                // polygon's planar Area in the units of its spatial reference.
                if (((Row)createdFeature)["AREA_GROSS"] is not double)
                {
                    createdFeature.SetFieldIfEmpty("AREA_GROSS", grossArea);
                }
            }
        }

        /// <summary>
        /// Derives facility, level, level names, vertical order and length for a pathway polyline.
        /// overwriteIfNotChanged is passed through to every copy, so MoveFeatureAction can refresh
        /// values the user has not edited. A line with no points is skipped.
        /// </summary>
        internal static void PopulatePathways(Feature feature, bool overwriteIfNotChanged = false, bool matchZToLevel = true)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (featureLayer is not null && _defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer) && feature.GetShape() is Polyline line && _defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                var pointCount = line.PointCount;
                if (pointCount < 1)
                    return;
                var floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);
                var facilityFeature = GetOverlappingFacility(feature);

                Feature fromLevel = null;
                Feature toLevel = null;
                Feature level = null;
                // In a 2D map a single floor-filter level serves as from, to and main level. Z is
                // aligned to it only when matchZToLevel is true.
                if (!MapView.Active.Map.IsScene)
                {
                    var levelFeature = GetLevelForOverlappingFacility(feature, featureLayer);

                    if (levelFeature != null && matchZToLevel)
                    {
                        SetFeatureZToMatchLevel(feature, levelFeature);
                    }
                    fromLevel = levelFeature;
                    toLevel = levelFeature;
                    level = levelFeature;
                }
                else
                {
                    // In a scene the first and last vertices are looked up separately by Z within
                    // the overlapping facility. A pathway that climbs from Z 0 to Z 4 can
                    // therefore get different from and to levels.
                    if (facilityFeature != null)
                    {
                        fromLevel = GetLevelFeatureFromGeometry(line.Points[0], facilityFeature["FACILITY_ID"] as string);
                        toLevel = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityFeature["FACILITY_ID"] as string);
                    }
                    // The end level is preferred as the pathway's own level, with the start level
                    // as the fallback; both stay null if no facility overlaps.
                    level = toLevel ?? fromLevel;
                }
                // Source features may be null here, and each call carries a default ("" or 0) as
                // its fallback value.
                feature.CopyValuesIfTargetEmptyOrNotChagned("FACILITY_ID", facilityFeature, "FACILITY_ID", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("FACILITY_NAME", facilityFeature, "NAME", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned(floorField, level, _defaultIndoorsLayers._levelIDField, "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("VERTICAL_ORDER", level, "VERTICAL_ORDER", 0, overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("LEVEL_NAME_FROM", fromLevel, "NAME_SHORT", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("LEVEL_NAME_TO", toLevel, "NAME_SHORT", "", overwriteIfNotChanged);
                // The length stored in LENGTH_3D is the polyline's Length property.
                var length3D = line.Length;
                feature.SetFieldIfEmptyOrNotChanged("LENGTH_3D", length3D, overwriteIfNotChanged);
            }
        }
        /// <summary>
        /// Same attribute derivation as pathways, but for transitions (such as stairs or elevators
        /// joining levels). Levels always come from endpoint Z, never from the floor filter, and
        /// the endpoint heights and Length3D are stored as well.
        /// </summary>
        internal static void PopulateTransitions(Feature feature, bool overwriteIfNotChanged = false)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (featureLayer is not null && _defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer) && feature.GetShape() is Polyline line)
            {
                var line1 = feature.GetShape() as Polyline;
                var pointCount = line1.PointCount;
                if (pointCount < 1)
                    return;
                // If no facility overlaps, both level features stay null, so the name and
                // vertical-order copies get null sources with their "" or 0 fallbacks.
                var facilityFeature = GetOverlappingFacility(feature);
                Feature fromLevelFeature = null;
                Feature toLevelFeature = null;
                if (facilityFeature != null)
                {
                    fromLevelFeature = GetLevelFeatureFromGeometry(line.Points[0], facilityFeature["FACILITY_ID"] as string);
                    toLevelFeature = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityFeature["FACILITY_ID"] as string);
                }
                feature.CopyValuesIfTargetEmptyOrNotChagned("FACILITY_ID", facilityFeature, "FACILITY_ID", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("FACILITY_NAME", facilityFeature, "NAME", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("LEVEL_NAME_FROM", fromLevelFeature, "NAME_SHORT", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("VERTICAL_ORDER_FROM", fromLevelFeature, "VERTICAL_ORDER", 0, overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("LEVEL_NAME_TO", toLevelFeature, "NAME_SHORT", "", overwriteIfNotChanged);
                feature.CopyValuesIfTargetEmptyOrNotChagned("VERTICAL_ORDER_TO", toLevelFeature, "VERTICAL_ORDER", 0, overwriteIfNotChanged);
                // HEIGHT_FROM and HEIGHT_TO are the raw Z values of the first and last vertices.
                // For example, a ramp drawn from Z 0 to Z 3.5 stores 0 and 3.5.
                feature.SetFieldIfEmptyOrNotChanged("HEIGHT_FROM", line.Points[0].Z, overwriteIfNotChanged);
                feature.SetFieldIfEmptyOrNotChanged("HEIGHT_TO", line.Points[pointCount - 1].Z, overwriteIfNotChanged);
                var length3D = line.Length3D;
                feature.SetFieldIfEmptyOrNotChanged("LENGTH_3D", length3D, overwriteIfNotChanged);
            }
        }
        /// <summary>
        /// Re-attributes a vertically duplicated pathway from its new position. Unlike
        /// PopulatePathways, it calls TransferFieldValueBetweenFeatureClasses rather than the
        /// copy-if-empty helpers. useZValue defaults to true, which is what DuplicateVerticalAction
        /// uses.
        /// </summary>
        internal static void DuplicatePathways(Feature feature, bool useZValue = true)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (featureLayer is not null && _defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer) && feature.GetShape() is Polyline line && _defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                var pointCount = line.PointCount;
                if (pointCount < 1)
                    return;
                var floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);
                
                Feature level = null;
                Feature fromLevelFeature = null;
                Feature toLevelFeature = null;

                // The 2D path mirrors PopulatePathways: one floor-filter level for all three
                // roles, with Z aligned to it.
                if (!useZValue)
                {
                    var levelFeature = GetLevelForOverlappingFacility(feature, featureLayer);
                    if (levelFeature != null)
                    {
                        SetFeatureZToMatchLevel(feature, levelFeature);
                    }
                    fromLevelFeature = levelFeature;
                    toLevelFeature = levelFeature;
                    level = levelFeature;
                }
                else
                {
                    // The facility ID the duplicate already carries is preferred to a spatial
                    // search, so levels are looked up only within the source's facility.
                    var facilityId = feature["FACILITY_ID"] as string;
                    if (!string.IsNullOrEmpty(facilityId))
                    {
                        fromLevelFeature = GetLevelFeatureFromGeometry(line.Points[0], facilityId);
                        toLevelFeature = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityId);
                    }
                    else
                    {

                        var facilityFeature = GetOverlappingFacility(feature);
                        if (facilityFeature != null)
                        {
                            fromLevelFeature = GetLevelFeatureFromGeometry(line.Points[0], facilityFeature["FACILITY_ID"] as string);
                            toLevelFeature = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityFeature["FACILITY_ID"] as string);
                        }
                    }
                    level = toLevelFeature ?? fromLevelFeature;
                }

                // The level and both level names are taken from the features found above, and ""
                // or 0 is the fallback when a level is null.
                feature.TransferFieldValueBetweenFeatureClasses(floorField, level, _defaultIndoorsLayers._levelIDField,"");
                feature.TransferFieldValueBetweenFeatureClasses("VERTICAL_ORDER", level, "VERTICAL_ORDER", 0);
                feature.TransferFieldValueBetweenFeatureClasses("LEVEL_NAME_FROM", fromLevelFeature, "NAME_SHORT", "");
                feature.TransferFieldValueBetweenFeatureClasses("LEVEL_NAME_TO", toLevelFeature, "NAME_SHORT", "");
            }
        }
        /// <summary>
        /// Re-attributes a vertically duplicated transition from the Z values of its first and last
        /// vertices. The facility comes from the copied FACILITY_ID when present, otherwise from
        /// the overlapping facility.
        /// </summary>
        internal static void DuplicateTransition(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (featureLayer is not null && _defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer) && feature.GetShape() is Polyline line)
            {
                var pointCount = line.PointCount;
                if (pointCount < 1)
                    return;
                Feature fromLevelFeature = null;
                Feature toLevelFeature = null;

                var facilityId = feature["FACILITY_ID"] as string;
                if (!string.IsNullOrEmpty(facilityId))
                {
                    fromLevelFeature = GetLevelFeatureFromGeometry(line.Points[0], facilityId);
                    toLevelFeature = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityId);
                }
                else
                {
                    var facilityFeature = GetOverlappingFacility(feature);
                    if (facilityFeature != null)
                    {
                        fromLevelFeature = GetLevelFeatureFromGeometry(line.Points[0], facilityFeature["FACILITY_ID"] as string);
                        toLevelFeature = GetLevelFeatureFromGeometry(line.Points[pointCount - 1], facilityFeature["FACILITY_ID"] as string);
                    }
                }
                feature.TransferFieldValueBetweenFeatureClasses("LEVEL_NAME_FROM", fromLevelFeature, "NAME_SHORT", "");
                feature.TransferFieldValueBetweenFeatureClasses("VERTICAL_ORDER_FROM", fromLevelFeature, "VERTICAL_ORDER", 0);
                feature.TransferFieldValueBetweenFeatureClasses("LEVEL_NAME_TO", toLevelFeature, "NAME_SHORT", "");
                feature.TransferFieldValueBetweenFeatureClasses("VERTICAL_ORDER_TO", toLevelFeature, "VERTICAL_ORDER", 0);
                // Heights are written unconditionally with SetFieldByName, so the duplicate's
                // endpoint Z always replaces the copied values.
                feature.SetFieldByName("HEIGHT_FROM", line.Points[0].Z);
                feature.SetFieldByName("HEIGHT_TO", line.Points[pointCount - 1].Z);
            }
        }
        /// <summary>
        /// Updates attributes after an edit changes a feature's shape. It acts only on moves that
        /// keep the shape's length, then re-resolves facility or level for the feature's layer
        /// type.
        /// </summary>
        internal static void MoveFeatureAction(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            var shape = feature.GetShape() as Geometry;
            var shapeField = featureLayer.GetFeatureClass().GetDefinition().GetShapeField();
            var shapeFieldIndex = feature.FindField(shapeField);
            // The pre-edit geometry is read through the shape field's original value, which is
            // what lets a move be detected as a change.
            var oldShape = feature.GetOriginalValue(shapeFieldIndex) as Geometry ;
            if (shape == null||oldShape==null || shape.IsEqual(oldShape))
            {
                return;
            }
            // A change in length, such as a line going from 10 to 12, is treated as a reshape and
            // skipped. A shift that keeps the length within 0.0001 counts as a move and continues.
            if (!AreEqual(shape.Length, oldShape.Length, 0.0001)) return;
            if (_defaultIndoorsLayers.IsLevelsLayer(featureLayer))
            {
                using var facilityFeature = GetOverlappingFacility(feature);
                if (facilityFeature != null)
                    feature.SetFieldByName(_defaultIndoorsLayers._facilityIDField, facilityFeature[_defaultIndoorsLayers._facilityIDField]);
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsTransitions(featureLayer))
            {
                PopulateTransitions(feature, overwriteIfNotChanged: true);
            }
            else if (_defaultIndoorsLayers.IsLayerIndoorsPathways(featureLayer))
            {
                PopulatePathways(feature, overwriteIfNotChanged: true);
            }
            else if (_defaultIndoorsLayers.IsFloorAwareLayer(featureLayer))
            {
                string floorField = _defaultIndoorsLayers.GetFloorField(featureLayer);
                if (feature is not null && shape is not null && oldShape is not null && !shape.IsEqual(oldShape))
                {
                    // The floor filter is used only for a planar move in a 2D map, where both ZMin
                    // and ZMax are unchanged. A move in a scene, or any change in Z, is handled by
                    // Z-based lookup below.
                    if (!MapView.Active.Map.IsScene && shape.Extent.ZMax == oldShape.Extent.ZMax && shape.Extent.ZMin == oldShape.Extent.ZMin)
                    {
                        using var ilevelFeature = GetLevelForOverlappingFacility(feature, featureLayer);
                        
                        if (ilevelFeature==null)
                        {
                            // When no level is found, the facility ID and floor field are cleared
                            // so that no level the feature has left stays recorded on it.
                            feature.SetFieldToNull(_defaultIndoorsLayers._facilityIDField, "");
                            feature.SetFieldToNull(floorField, "");
                        }
                        else
                        {
                            feature.TransferFieldValueBetweenFeatureClasses(floorField, ilevelFeature, _defaultIndoorsLayers._levelIDField);
                            SetFeatureZToMatchLevel(feature, ilevelFeature);
                        }
                    }
                    else
                    {
                        using (Feature levelFeature = GetLevelForOverlappingFacilityBasedOnZValue(feature))
                        {
                            if (levelFeature == null)
                            {
                                feature.SetFieldToNull(_defaultIndoorsLayers._facilityIDField, "");
                                feature.SetFieldToNull(floorField, "");
                            }
                            else
                            {
                                feature.TransferFieldValueBetweenFeatureClasses(floorField, levelFeature, _defaultIndoorsLayers._levelIDField);
                            }
                        }
                    }
                }
            }
            // Runs for every layer type; PopulateTransitions does nothing unless the feature is a
            // transition polyline, and its copy-if-empty rules leave existing values alone.
            PopulateTransitions(feature);
        }
        /// <summary>
        /// Looks up a level by its ID in the level layer named by the map's floor-aware properties,
        /// and returns the first match. Null, empty or whitespace IDs return null without a query.
        /// </summary>
        private static Feature GetLevelById(string id)
        {
            if (id != null && id.Trim().Length > 0)
            {
                var levelURI = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.LevelLayerProperties.LayerURI;
                var levelIdField = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.LevelLayerProperties.LevelIDField;
                var layer = MapView.Active.Map.FindLayer(levelURI, true) as FeatureLayer;
                // Single quotes are doubled so an ID containing ' still forms a valid SQL string
                // literal; for example, O'Hara becomes 'O''Hara'.
                var whereClause = String.Format("{0} = '{1}'", levelIdField, id.Replace("'", "''"));
                QueryFilter qf = new QueryFilter { WhereClause = whereClause };
                using RowCursor rc = layer.Search(qf);
                if (rc.MoveNext())
                {
                    return rc.Current as Feature;
                }
            }
            return null;
        }
        /// <summary>
        /// Reads the floor field name from the layer's CIM floor-aware table properties; it returns
        /// null for a null layer or one without those properties.
        /// </summary>
        public static string GetFloorField(FeatureLayer layer)
        {
            string floorField = null;
            if (layer is not null)
            {
                floorField = (layer.GetDefinition() as ICIMBasicFeatureLayer)?.FeatureTable?.FloorAwareTableProperties?.FloorField;
            }
            return floorField;
        }
        /// <summary>
        /// Returns the level feature currently selected in the active view's floor filter, or null
        /// if the map has no level layer or nothing matches.
        /// </summary>
        private static Feature GetFloorFilterLevelFeature()
        {
            var floorFilter = MapView.Active.Map.GetDefinition().FloorAwareMapProperties;

            if (floorFilter?.LevelLayerProperties is not null)
            {
                var URI = floorFilter.LevelLayerProperties.LayerURI;
                var levelField = floorFilter.LevelLayerProperties.LevelIDField;
                var layer = MapView.Active.Map.FindLayer(URI, true);
                if (layer is not null)
                {
                    // .Result blocks until the layer's table is available, so the query runs
                    // synchronously on the calling thread.
                    var levelTable = layer.GetTable().Result;
                    QueryFilter qf = new() { WhereClause = levelField + " = '" + MapView.Active.FloorFilter.SelectedLevelID?.Replace("'", "''") + "'" };
                    using var selection = levelTable.Select(qf, SelectionType.ObjectID, SelectionOption.OnlyOne);
                    using var resultsCursor = selection.Search(null, true);
                    if (resultsCursor.MoveNext())
                    {
                        return resultsCursor.Current as Feature;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the level in the given facility whose vertical order equals the floor filter's
        /// selected vertical order. For example, with order 2 selected, the second facility's level
        /// with order 2 is returned rather than the selected facility's level.
        /// </summary>
        private static Feature GetFloorFilterLevelFeatureFromVerticalOrder(string facilityId)
        {
            var floorFilter = MapView.Active.Map.GetDefinition().FloorAwareMapProperties;

            if (floorFilter?.LevelLayerProperties is not null)
            {
                var URI = floorFilter.LevelLayerProperties.LayerURI;
                var facilityField = floorFilter.FacilityLayerProperties.FacilityIDField;
                var verticalOrderField = floorFilter.LevelLayerProperties.VerticalOrderField;
                var layer = MapView.Active.Map.FindLayer(URI, true);
                if (layer is not null)
                {
                    var levelTable = layer.GetTable().Result;
                    QueryFilter qf = new QueryFilter { WhereClause = $"{facilityField} = '{facilityId?.Replace("'", "''")}' AND {verticalOrderField} = {MapView.Active.FloorFilter.SelectedVerticalOrder} " };
                    using var selection = levelTable.Select(qf, SelectionType.ObjectID, SelectionOption.OnlyOne);
                    using var resultsCursor = selection.Search(null, true);
                    if (resultsCursor.MoveNext())
                    {
                        return resultsCursor.Current as Feature;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the level of the given facility that sits at the geometry's height, or null when
        /// none has its base at or below the geometry.
        /// </summary>
        private static Feature GetLevelFeatureFromGeometry(Geometry geometry, string facilityId)
        {
            var floorFilter = MapView.Active.Map.GetDefinition().FloorAwareMapProperties;

            if (floorFilter?.LevelLayerProperties is not null)
            {
                var URI = floorFilter.LevelLayerProperties.LayerURI;
                var facilityField = floorFilter.FacilityLayerProperties.FacilityIDField;
                var layer = MapView.Active.Map.FindLayer(URI, true);
                if (layer is not null)
                {
                    var levelTable = layer.GetTable().Result;
                    QueryFilter qf = new QueryFilter { WhereClause = facilityField + " = '" + facilityId?.Replace("'", "''") + "'" };
                    // All levels of the facility are scanned, since the best candidate can only be
                    // known after comparing every level's ZMin.
                    using var selection = levelTable.Select(qf, SelectionType.ObjectID, SelectionOption.Normal);
                    using var resultsCursor = selection.Search(null, true);
                    // -1 marks that no level qualified; min starts at the lowest double, so the
                    // first qualifying level always replaces it.
                    long objectId = -1;
                    var min = double.MinValue;
                    while (resultsCursor.MoveNext())
                    {
                        using Row row = resultsCursor.Current;
                        var feature = row as Feature;
                        var currentMinZ = feature.GetShape().Extent.ZMin;
                        // Picks the level whose lowest Z is the largest one at or below the
                        // geometry's lowest Z. For example, with levels at Z 0, 4 and 8, a
                        // geometry at Z 3 gets the level at 0, one at Z 4 gets the level at 4,
                        // and one at Z 9 gets the level at 8.
                        if (currentMinZ > min && currentMinZ <= geometry.Extent.ZMin)
                        {
                            min = currentMinZ;
                            objectId = row.GetObjectID();
                        }                        
                    }
                    if (objectId != -1)
                    {
                        // Each scanned row is disposed at the end of its iteration, so the chosen
                        // level is read again by its OBJECTID to return a live feature.
                        var queryFilter = new QueryFilter { WhereClause = $"OBJECTID = {objectId}" };
                        using var selection2 = levelTable.Select(queryFilter, SelectionType.ObjectID, SelectionOption.OnlyOne);
                        using var resultsCursor2 = selection2.Search(null, true);
                        if (resultsCursor2.MoveNext())
                        {
                            return resultsCursor2.Current as Feature;
                        }
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Finds the facility a feature lies in. A point must be within the facility; other shapes
        /// need only intersect it.
        /// </summary>
        private static Feature GetOverlappingFacility(Feature feature)
        {
            SpatialQueryFilter filter = new SpatialQueryFilter();
            filter.FilterGeometry = feature.GetShape().Clone();
            if (feature.GetShape() is MapPoint)
            {
                filter.SpatialRelationship = SpatialRelationship.Within;
            }
            else
            {
                filter.SpatialRelationship = SpatialRelationship.Intersects;
            }
            using var cursor = _defaultIndoorsLayers._facilityLayer.GetTable().Search(filter, false);
            List<Feature> validFeatures = new();

            while (cursor.MoveNext())
            {
                var cursorFeature = cursor.Current as Feature;

                // A polyline that merely touches a facility's boundary counts only when every
                // vertex intersects that facility polygon. This keeps lines running along a shared
                // edge from matching the neighbour.
                if (feature.GetShape() is Polyline && GeometryEngine.Instance.Touches(feature.GetShape(), cursorFeature.GetShape()))
                {
                    bool toCriteria = true;
                    var toPointCount = (feature.GetShape() as Polyline).PointCount;
                    var line = feature.GetShape() as Polyline;

                    var levelExtent = cursorFeature.GetShape() as Polygon;
                    for (int i = 0; i < toPointCount; i++)
                    {
                        if (!GeometryEngine.Instance.Intersects(line.Points[i], levelExtent))
                        {
                            toCriteria = false;
                            break;
                        }
                    }
                    if (toCriteria)
                    {
                        validFeatures.Add(cursorFeature);
                    }
                }
                else
                {
                    validFeatures.Add(cursorFeature);
                }
            }

            // With several candidates, the floor filter's selected facility wins when present
            // among them; otherwise the first one the cursor returned is used.
            if (validFeatures.Count == 1)
            {
                return validFeatures[0];
            }

            if (validFeatures.Count > 1)
            {
                if (string.IsNullOrEmpty(MapView.Active?.FloorFilter?.SelectedFacilityID))
                    return validFeatures[0];

                foreach (var overlappingFeature in validFeatures)
                {
                    if (overlappingFeature[MapView.Active.Map.GetDefinition().FloorAwareMapProperties.FacilityLayerProperties.FacilityIDField] as string == MapView.Active.FloorFilter.SelectedFacilityID)
                    {
                        return overlappingFeature;
                    }
                }
                return validFeatures[0];
            }
            return null;
        }




        /// <summary>
        /// Picks the level for a feature in a 2D map from the floor filter state. With
        /// vertical-order mode on, it takes the same vertical order in the overlapping facility. If
        /// the overlapping facility is the selected one, it takes the selected level; otherwise it
        /// takes that facility's level with VERTICAL_ORDER 0.
        /// </summary>
        internal static Feature GetLevelForOverlappingFacility(Feature row, FeatureLayer tableLayer)
        {
            try
            {
                using var overlappingFacility = GetOverlappingFacility(row);
                if (overlappingFacility == null)
                    return null;

                string overlappingFacilityId = overlappingFacility[MapView.Active.Map.GetDefinition().FloorAwareMapProperties.FacilityLayerProperties.FacilityIDField] as string;
                string selectedFacilityId = MapView.Active.FloorFilter.SelectedFacilityID;
                // Any exception inside the try, including one from a missing layer or field, is
                // swallowed and null is returned, so callers must handle a null level.
                if (MapView.Active.FloorFilter.UseVerticalOrder)
                {
                    return GetFloorFilterLevelFeatureFromVerticalOrder(overlappingFacilityId);
                }
                else
                {

                    if (overlappingFacilityId != selectedFacilityId)
                    {
                        return GetLowestLevelOfFacility(overlappingFacilityId);
                    }
                    else
                    {
                        return GetFloorFilterLevelFeature();
                    }
                }
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Scene counterpart of GetLevelForOverlappingFacility: it finds the overlapping facility
        /// and chooses its level by the feature's Z. Any exception, such as from a feature with no
        /// overlapping facility, makes it return null.
        /// </summary>
        internal static Feature GetLevelForOverlappingFacilityBasedOnZValue(Feature feature)
        {
            try
            {
                using var overlappingFacility = GetOverlappingFacility(feature);
                string overlappingFacilityId = overlappingFacility[_defaultIndoorsLayers._facilityIDField] as string;
                return GetLevelFeatureFromGeometry(feature.GetShape(), overlappingFacilityId);
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Reads the facility ID stored on the level with the given ID. It returns null when no
        /// level matches or the level layer has no facility ID field.
        /// </summary>
        private static string GetFacilityIDFromLevelID(string levelID)
        {
            var whereClause = _defaultIndoorsLayers._levelIDField + " = '" + levelID?.Replace("'", "''") + "'";
            QueryFilter qf = new QueryFilter { WhereClause = whereClause };
            using RowCursor rc = _defaultIndoorsLayers._LevelLayer.Search(qf);
            if (rc.MoveNext())
            {
                using var currentFeature = rc.Current as Feature;
                if (currentFeature.FindField(_defaultIndoorsLayers._facilityIDField) != -1)
                {
                    return currentFeature[_defaultIndoorsLayers._facilityIDField] as string;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the facility's level with VERTICAL_ORDER 0, using fixed field names rather than
        /// the names configured in the map.
        /// </summary>
        private static Feature GetLowestLevelOfFacility(string facilityId)
        {
            var whereClause = "FACILITY_ID = '" + facilityId?.Replace("'", "''") + "' And VERTICAL_ORDER = 0";
            QueryFilter qf = new QueryFilter { WhereClause = whereClause };
            using RowCursor rc = _defaultIndoorsLayers._LevelLayer.Search(qf);
            if (rc.MoveNext())
            {
                return rc.Current as Feature;
            }
            return null;
        }
        /// <summary>
        /// New units get a UNIT_ID only when it is empty, and a gross area only when none is stored
        /// yet, as in PopulateLevels.
        /// </summary>
        private static void PopulateUnits(Feature createdFeature)
        {
            createdFeature.SetFieldIfEmpty("UNIT_ID", "{" + Guid.NewGuid().ToString().ToUpper() + "}");
            if (createdFeature.GetShape() is Polygon polygon)
            {
                var grossArea = polygon.Area;
                if (((Row)createdFeature)["AREA_GROSS"] is not double)
                {
                    createdFeature.SetFieldIfEmpty("AREA_GROSS", grossArea);
                }
            }
        }
        private static void PopulateDetails(Feature createdFeature)
        {
            createdFeature.SetFieldIfEmpty("DETAIL_ID", "{" + Guid.NewGuid().ToString().ToUpper() + "}");
        }
        /// <summary>
        /// Fills the floor field from the level's ID when it is empty and, unless matchZvalue is
        /// false, moves the feature to the level's height. A null level leaves the feature
        /// untouched.
        /// </summary>
        private static void PopulateFloorAwareLayer(Feature createdFeature, string floorField, Feature levelFeature, bool matchZvalue = true)
        {
            if (levelFeature == null)
                return;
            createdFeature.CopyValuesIfTargetEmpty(floorField, levelFeature, _defaultIndoorsLayers._levelIDField);

            if (matchZvalue)
            {
                SetFeatureZToMatchLevel(createdFeature, levelFeature);
            }
        }
        /// <summary>
        /// Skips tables without Z. The height used is the Z of the level polygon's first vertex, so
        /// a level whose outline has varying Z values takes only that one value.
        /// </summary>
        private static void SetFeatureZToMatchLevel(Feature toChange, Feature levelFeature)
        {
            if(levelFeature == null)
                return;
            if (!toChange.GetTable().GetDefinition().HasZ())
                return;
            var z = (levelFeature.GetShape() as Polygon).Points[0].Z;
            toChange.SetFeatureZ(z);
        }
        /// <summary>
        /// Returns the ID to give a pasted feature: a new braced upper-case GUID unless the layer
        /// is null or the current value is in _lastDeletedGUIDs, in which case the existing value
        /// is kept when present. A missing field always gets a new GUID.
        /// </summary>
        public static string CreateUniqueGUID(FeatureLayer featureLayer, Feature feature, string guidField)
        {
            if (feature.FindField(guidField) == -1) return "{" + Guid.NewGuid().ToString().ToUpper() + "}";

            if (featureLayer is null)
                return feature[guidField] as string ?? ("{" + Guid.NewGuid().ToString().ToUpper() + "}");

            if (_lastDeletedGUIDs.Contains(feature[guidField] as string))
                return feature[guidField] as string ?? ("{" + Guid.NewGuid().ToString().ToUpper() + "}");

            return "{" + Guid.NewGuid().ToString().ToUpper() + "}";
        }
        /// <summary>
        /// Returns a name for the feature that no other row of the layer already uses, keeping the
        /// current name when it is free. Null or empty names come back unchanged as null or "".
        /// </summary>
        public static string CreateUniqueUnitName(FeatureLayer featureLayer, Feature feature, string nameField)
        {
            if (feature == null || feature[nameField] is null) return null;
            var featureName = feature[nameField] as string;
            if (featureName == "") return "";
            if (featureName == null) return "";
            // Candidates are fetched by their first five characters; for example, "Conference A"
            // searches NAME LIKE 'Confe%'. Every possible clash, such as "Conference A (copy)", is
            // then in the set.
            var searchName = featureName.Length < 5 ? featureName : featureName.Substring(0, 5);
            var whereclause = nameField + " LIKE '" + searchName.Replace("'", "''") + "%'";
            QueryFilter qf = new QueryFilter { WhereClause = whereclause, SubFields = nameField };
            using var nameSelection = featureLayer.Select(qf);
            using var selection = nameSelection.Search();
            HashSet<string> names = new HashSet<string>();
            while (selection.MoveNext())
            {
                using var locFeature = selection.Current as Row;
                // The feature's own row is excluded, so a feature never clashes with itself.
                if (feature.GetObjectID() == locFeature.GetObjectID())
                    continue;
                names.Add(locFeature[nameField] as string);
            }
            if (!names.Contains(featureName))
                return featureName;

            var fieldindex = feature.FindField(nameField);
            // The field's declared length caps the generated name, and the lambda below shortens
            // names that would overflow it.
            var maxLength = feature.GetFields()[fieldindex].Length;

            AppendStringHandler appendString = (string string1, string string2, int maxLength, out string appendedString) =>
           {
               // A field shorter than the suffix plus 8 characters cannot hold a useful shortened
               // name, so the lambda reports failure and the caller keeps the original name.
               if (maxLength < string2.Length + 8)
               {
                   appendedString = string1;
                   return false;
               }
               // When the name would overflow, its end is replaced by "..." plus the suffix. The
               // result is as long as the field allows. For example, an 18-character field with a
               // 6-character suffix keeps 9 characters, then "...", then the suffix, for 18 in
               // total.
               if (string1.Length + string2.Length > maxLength)
               {
                   var substring = string1.Substring(0, maxLength - (string2.Length + 3));
                   appendedString = substring + "..." + string2;
                   return true;
               }
               appendedString = string1 + string2;
               return true;
           };

            var duplicateString = ArcGIS.Desktop.Internal.Indoors.FloorAwareRes.UnitNameDuplicateString;
            var newname = "";
            // The first attempt appends only the duplicate marker from resources; later attempts
            // add a counter starting at 2, giving the marker followed by (2), then (3), and so on,
            // until a name is free.
            if (!appendString(featureName, duplicateString, maxLength, out newname)) return featureName;

            var copyIndex = 2;
            while (names.Contains(newname))
            {
                if (!appendString(featureName, duplicateString+"(" + (copyIndex++).ToString()+")", maxLength, out newname))
                {
                    return featureName;
                }
            }
            return newname;
        }
        /// <summary>
        /// Compares two nullable doubles within an absolute tolerance. Two nulls are equal and a
        /// single null is unequal. For example, 10.00005 and 10 with tolerance 0.0001 differ by
        /// 0.00005 and count as equal.
        /// </summary>
        private static bool AreEqual(double? grossArea1, double? grossArea2, double tolerance)
        {
            if (!grossArea1.HasValue && !grossArea2.HasValue)
                return true;

            if (!grossArea1.HasValue || !grossArea2.HasValue)
                return false;

            return Math.Abs(grossArea1.Value - grossArea2.Value) < tolerance;
        }

        #region Is Deleted
        /// <summary>
        /// IDs of deleted details, units, levels and facilities, added by DeleteFeatureAction. A
        /// null ID can be added as well, since HashSet accepts null.
        /// </summary>
        public static HashSet<string> _deletedGUIDs = new();
        /// <summary>
        /// CreateUniqueGUID reads this set to decide whether a pasted feature may keep its ID;
        /// DeleteFeatureAction adds to _deletedGUIDs instead.
        /// </summary>
        public static HashSet<string> _lastDeletedGUIDs = new();
        /// <summary>
        /// Records the ID of a feature being deleted in _deletedGUIDs. It checks details, units,
        /// levels, then facilities, and records an ID only when that layer's ID field exists.
        /// </summary>
        internal static void DeleteFeatureAction(Feature feature)
        {
            var featureLayer = _defaultIndoorsLayers.GetLayer(feature);
            if (_defaultIndoorsLayers.IsDetailsLayer(featureLayer))
            {
                if (feature.FindField("DETAIL_ID") != -1)
                {
                    string guid = (feature as Row)["DETAIL_ID"] as string;
                    _deletedGUIDs.Add(guid);
                }
            }
            else if (_defaultIndoorsLayers.IsUnitsLayer(featureLayer))
            {
                if (feature.FindField("UNIT_ID") != -1)
                {
                    string guid = (feature as Row)["UNIT_ID"] as string;
                    _deletedGUIDs.Add(guid);
                }
            }
            else if (_defaultIndoorsLayers.IsLevelsLayer(featureLayer))
            {
                if (feature.FindField(_defaultIndoorsLayers._levelIDField) != -1)
                {
                    string guid = (feature as Row)[_defaultIndoorsLayers._levelIDField] as string;
                    _deletedGUIDs.Add(guid);
                }
            }
            else if (_defaultIndoorsLayers.IsFacilityLayer(featureLayer))
            {
                if (feature.FindField(_defaultIndoorsLayers._facilityIDField) != -1)
                {
                    string guid = (feature as Row)[_defaultIndoorsLayers._facilityIDField] as string;
                    _deletedGUIDs.Add(guid);
                }
            }

        }
        #endregion
    }
}
