/*
 * Turns a user's polygon sketch into a structure feature, stored as a point, a line or a polygon
 * depending on its area. Mouse-up handling records the sketch's second vertex. SetDrawDirection
 * compares that vertex with the completed sketch to decide whether CreateStructure reverses the
 * ring, and CreateStructure can also complete a three-click sketch as a parallelogram.
 * OnFinishForIrregularPolygons then projects the shape to a UTM spatial reference, measures its
 * minimum-area rectangle, picks the geometry type and target template from the embeddable
 * control's settings, fills attribute fields and runs one EditOperation. The fields
 * _secondMapPoint, _drawDirection and m_centerLine carry state between these calls, so the order
 * mouse-up, sketch complete, metrics, final geometry matters.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Models;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.DefenseMapping.Tools;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Dialogs;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
    internal class CreateStructuresMapTool : MapTool
    {
        /// <summary>
        /// Long-axis line of the last minimum-area rectangle. CalculateMetrics writes it and
        /// GetFinalGeometry reads it. It is never cleared, so it keeps the value from the latest
        /// run that reached that step, or null before any such run.
        /// </summary>
        private LineSegment m_centerLine;
        /// <summary>
        /// Field names that receive the sketch's Z value as a height when the geometry has Z.
        /// UpdateFieldValue skips any name the target class lacks or cannot edit.
        /// </summary>
        private List<string> m_fieldNameHeightList = new List<string> { "HGT", "PFH" };
        /// <summary>
        /// Kept separate from the height list but filled with the same Z value.
        /// </summary>
        private List<string> m_fieldNameZVHList = new List<string> { "ZVH" };
        /// <summary>
        /// Starts as CCW. SetDrawDirection leaves it unchanged when no second vertex was recorded,
        /// so such a sketch uses the previous sketch's direction, or CCW (reversal) if there was
        /// none.
        /// </summary>
        private DrawDirection _drawDirection = DrawDirection.CCW;
        /// <summary>
        /// Second vertex of the sketch in progress. HandleMouseUpAsync captures it once per sketch,
        /// and SetDrawDirection or a cancel clears it.
        /// </summary>
        private MapPoint _secondMapPoint;

        /// <summary>
        /// Sketch properties live in Initialize so activation can reset them. The embeddable
        /// control that supplies StructureSettings is attached only when the module is licensed;
        /// otherwise CurrentSettings falls back to defaults.
        /// </summary>
        public CreateStructuresMapTool()
        {
            Initialize();

            if (DefenseMappingModule.IsLicensed)
                ControlID = "esri_defensemapping_createstructureembeddablecontrol";

            UseSnapping = true;

            MapToolExtensions.SetVertexEditingWhileSketchingOverride(this, EditingOptionOverride.SetIndependent);
        }

        /// <summary>
        /// Sets up a polygon sketch in map coordinates that uses the current editing template. It
        /// runs in the constructor and again on each activation.
        /// </summary>
        private void Initialize()
        {
            IsSketchTool = true;
            SketchType = SketchGeometryType.Polygon;
            SketchOutputMode = SketchOutputMode.Map;
            Cursor = DefenseMappingModule.CrosshairCursor.Value;
            GeomIsSimpleAsFeature = false;
            UsesCurrentTemplate = true;
        }

        /// <summary>
        /// Reads settings from the embeddable control's view model on every access. When no view
        /// model is attached, a fresh default StructureSettings is returned each time, so values
        /// set on it are not kept.
        /// </summary>
        public StructureSettings CurrentSettings
        {
            get
            {
                var vm = EmbeddableControl as CreateStructureViewModel;
                return vm != null ? vm.StructureSettings : new StructureSettings();
            }
        }

        /// <summary>
        /// The area thresholds below are stored as text in the settings. TryParse uses the current
        /// culture, and an empty or unparseable value yields 0. Each read fetches CurrentSettings
        /// again.
        /// </summary>
        private double PointAreaLessThan
        {
            get
            {
                var value = 0.0;
                double.TryParse(CurrentSettings.PointAreaLessThan, out value);
                return value;
            }
        }

        private double LineAreaLessThan
        {
            get
            {
                var value = 0.0;
                double.TryParse(CurrentSettings.LineAreaLessThan, out value);
                return value;
            }
        }

        private double LineAreaGreaterThan
        {
            get
            {
                var value = 0.0;
                double.TryParse(CurrentSettings.LineAreaGreaterThan, out value);
                return value;
            }
        }

        private double PolygonAreaGreaterThan
        {
            get
            {
                var value = 0.0;
                double.TryParse(CurrentSettings.PolygonAreaGreaterThan, out value);
                return value;
            }
        }

        /// <summary>
        /// Called when the tool is activated
        /// </summary>
        /// <returns>A Task returning a Boolean indicating if the activation succeeded.</returns>
        protected override async Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            // Reapplies the sketch setup before the base activation runs.
            Initialize();

            await base.OnToolActivateAsync(hasMapViewChanged);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Unlicensed: the tool stays disabled and its tooltip switches to the unlicensed text.
            if (!DefenseMappingModule.IsLicensed)
            {
                Enabled = false;
                Utils.SetUnlicensedTooltip(ID, true);
                return;
            }

            Enabled = false; //Default to disabled - explicitly opt in.

            var editTemplate = EditingTemplate.Current as EditingRowTemplate;
            if (editTemplate == null)
            {
                //No template selected - disable.
                Enabled = false;
                return;
            }

            // Only a row template whose default tool is the polygon sketch tool or this tool's own
            // ID enables the tool. Any other default tool, or a template that is not a row
            // template, leaves it disabled.
            if (editTemplate.DefaultToolID == "esri_editing_SketchPolygonTool" ||
                editTemplate.DefaultToolID == "esri_defensemapping_createstructures")
            {
                Enabled = true; //Only allow if SketchPolygon is the default tool.
            }
        }

        /// <summary>
        /// Marking a left-button release as handled here makes the framework call
        /// HandleMouseUpAsync for it. Other buttons pass through.
        /// </summary>
        protected override void OnToolMouseUp(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// After each left click, reads the sketch and stores its second vertex once the polygon
        /// has more than two points. Later clicks return at once because the vertex is already
        /// stored.
        /// </summary>
        protected override async Task HandleMouseUpAsync(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                if (_secondMapPoint != null)
                    return;

                var geometry = await GetCurrentSketchAsync();
                if (geometry != null && geometry is Polygon)
                {
                    var polygon = geometry as Polygon;
                    if (polygon.PointCount > 2)
                    {
                        // Index 1 is the second vertex the user placed. SetDrawDirection later
                        // looks for it at the end of the first segment.
                        _secondMapPoint = polygon.Points.ElementAt(1);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the stored vertex so the next sketch records its own.
        /// </summary>
        protected override Task<bool> OnSketchCanceledAsync()
        {
            _secondMapPoint = null;
            return base.OnSketchCanceledAsync();
        }

        protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            bool success;
            try
            {
                var sketch = geometry;
                // Must run before CreateStructure, which reads _drawDirection.
                SetDrawDirection(sketch);
                var structureResult = await CreateStructure(sketch);
                // Success is false without an exception when the area fits no geometry type and
                // AlwaysCreate is off, or when the edit operation fails.
                success = structureResult.Success;
            }
            catch (ArgumentException exc)
            {
                // ArgumentNullException derives from ArgumentException, so missing templates and
                // invalid geometry both land here. The message is logged and the sketch is
                // reported as failed. Other exception types propagate.
                EventLog.Write(EventLog.EventType.Error, string.Format("Error in {0}. {1}", GetType().FullName, exc.Message), false);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Checks whether the first segment of the completed sketch ends at the stored second
        /// vertex. A match within 1e-8 in both X and Y gives CW; anything else gives CCW.
        /// </summary>
        private void SetDrawDirection(Geometry geometry)
        {
            var polygon = geometry as Polygon;
            if (polygon == null || _secondMapPoint == null) return;

            var segment = polygon.Parts[0].ElementAt(0);
            const double doubleDelta = 0.00000001;
            if (Math.Abs(segment.EndPoint.X - _secondMapPoint.X) < doubleDelta && Math.Abs(segment.EndPoint.Y - _secondMapPoint.Y) < doubleDelta)
            {
                _drawDirection = DrawDirection.CW;
            }
            else
            {
                _drawDirection = DrawDirection.CCW;
            }

            // Cleared so the next sketch captures its own second vertex.
            _secondMapPoint = null;
        }

        /// <summary>
        /// Builds a polygon with the vertex order reversed, inside QueuedTask.Run. Non-polygons,
        /// multipart polygons and curved polygons come back unchanged, so CreateStructure then uses
        /// them as they are.
        /// </summary>
        private async Task<Geometry> Reverse(Geometry geometry)
        {
            var polygon = geometry as Polygon;
            if (polygon == null)
                return geometry;

            if (polygon.PartCount != 1 || polygon.HasCurves)
                return geometry; //Only support single part, non-curve geometries for default.

            return await QueuedTask.Run(() =>
            {
                var count = polygon.PointCount;
                var points = new List<MapPoint>(count);

                //Skip the last point on reverse, as it is identical to the first
                for (var k = count - 2; k >= 0; k--)
                {
                    // For a ring A,B,C,D,A (count 5), k runs from 3 to 0 and yields D,C,B,A.
                    // CreatePolygon then closes the ring again.
                    points.Add(polygon.Points[k].Clone() as MapPoint);
                }

                return PolygonBuilder.CreatePolygon(points, geometry.SpatialReference);

            });
        }

        /// <summary>
        /// Normalizes the sketch, applies the draw direction, optionally completes a parallelogram
        /// from three vertices, and hands the result to OnFinishForIrregularPolygons inside
        /// QueuedTask.Run. Invalid input is reported by throwing ArgumentException, which
        /// OnSketchCompleteAsync catches.
        /// </summary>
        internal async Task<StructureResult> CreateStructure(Geometry geometry)
        {
            if (geometry == null)
                throw new ArgumentException("Geometry is null");

            var geometries = await QueuedTask.Run(() =>
            {
                // Forced simplification, then a split into single-part geometries. Anything other
                // than exactly one part, including an empty result, is rejected below.
                var newGeometry = GeometryEngine.Instance.SimplifyAsFeature(geometry, true);
                return GeometryEngine.Instance.MultipartToSinglePart(newGeometry);
            });

            if (geometries.Count != 1)
                throw new ArgumentException("Geometry must be single part");

            var updatedGeometry = geometries[0];
            Polygon polygon = null;
            //Handle case where polygon is constructed in counter-clockwise order
            if (_drawDirection == DrawDirection.CCW)
            {
                // Reverse changes only single-part, curve-free polygons. Any other geometry is
                // used as it came from the simplification.
                var reversedGeom = await Reverse(updatedGeometry);
                polygon = reversedGeom as Polygon;
            }
            else
            {
                polygon = updatedGeometry as Polygon;
            }

            // A result that is not a polygon stops here with an ArgumentException.
            if (polygon == null)
                throw new ArgumentException("Polygon is null");

            // Parts[0].Count counts segments, so 3 means a triangle of three clicked vertices.
            // Such a sketch, or any sketch when SquareBuildings is on, is completed as a
            // four-sided shape.
            var segmentCount = polygon.Parts[0].Count;
            if (CurrentSettings.SquareBuildings || ((segmentCount == 3) && (polygon.PartCount == 1) && (!polygon.HasCurves)))
            {
                // These points come from the raw sketch, not the simplified or reversed polygon,
                // so the clicked order is kept. Four points means three vertices plus the closing
                // point; any other count, such as a five-vertex sketch with SquareBuildings on,
                // throws.
                var points = (geometry as Polygon).Points;

                //Vertex 3 is always supplied by user
                if (points.Count != 4)
                    throw new ArgumentException("Number of polygon points is invalid");

                var startPoint = points[0];
                var midPoint = points[1];
                var endPoint = points[2];

                #region Find supplied points
                // The fourth corner is endPoint minus the vector from start to mid, which
                // completes a parallelogram. For start (0,0), mid (10,0) and end (10,5), the delta
                // is (10,0) and the fourth corner is (0,5), a rectangle because the clicks formed
                // a right angle.
                var deltaX = midPoint.X - startPoint.X;
                var deltaY = midPoint.Y - startPoint.Y;
                var moveX = endPoint.X - deltaX;
                var moveY = endPoint.Y - deltaY;
                #endregion
                #region Find 4th point at operation's elevation
                MapPoint fourthPoint = null;
                // The fourth corner's Z follows the elevation capture mode: the constant value, or
                // a surface query. In any other mode, or when the sketch has no Z, the corner is
                // built without Z.
                if (ElevationCapturing.CaptureMode == ElevationCaptureMode.ConstantValue && geometry.HasZ)
                {
                    fourthPoint = MapPointBuilder.CreateMapPoint(moveX, moveY, ElevationCapturing.ElevationConstantValue, polygon.SpatialReference);
                }
                else if (ElevationCapturing.CaptureMode == ElevationCaptureMode.Surface && geometry.HasZ)
                {
                    fourthPoint = MapPointBuilder.CreateMapPoint(moveX, moveY, polygon.SpatialReference);

                    var activeElevationSurface = ElevationCapturing.ElevationSurfaceLayer;
                    var result = await MapView.Active.Map.GetZsFromSurfaceAsync(fourthPoint, activeElevationSurface);//find the Zs.
                    // When the surface query returns null or a status other than OK, the 2D point
                    // built above is kept.
                    if (result != null && result.Status == SurfaceZsResultStatus.OK)
                    {
                        MapPoint updatedPoint = result.Geometry as MapPoint;
                        fourthPoint = updatedPoint; //Assign back
                    }
                }
                else
                {
                    fourthPoint = MapPointBuilder.CreateMapPoint(moveX, moveY, polygon.SpatialReference);
                }
                #endregion

                //create polygon
                var newPolygon = await QueuedTask.Run(() =>
                    {
                        // The builder takes ID, M and Z awareness from the sketch so the new
                        // polygon has the same dimensions.
                        using (var polygonBuilder = new PolygonBuilder(geometry.SpatialReference))
                        {
                            polygonBuilder.HasID = geometry.HasID;
                            polygonBuilder.HasM = geometry.HasM;
                            polygonBuilder.HasZ = geometry.HasZ;
                            
                            //create vertex1 to vertex2
                            polygonBuilder.AddSegment(LineBuilder.CreateLineSegment(startPoint, midPoint, geometry.SpatialReference));
                            //create vertex2 to vertex3
                            polygonBuilder.AddSegment(LineBuilder.CreateLineSegment(midPoint, endPoint, geometry.SpatialReference));
                            //create vertex3 to fourthpoint
                            polygonBuilder.AddSegment(LineBuilder.CreateLineSegment(endPoint, fourthPoint, geometry.SpatialReference));
                            //create fourthpoint to vertex1
                            polygonBuilder.AddSegment(LineBuilder.CreateLineSegment(fourthPoint, startPoint, geometry.SpatialReference));

                            return polygonBuilder.ToGeometry();
                        }
                    });

                // Simplified without forcing. This four-sided result replaces the simplified
                // sketch for the rest of the method.
                polygon = GeometryEngine.Instance.SimplifyAsFeature(newPolygon, false) as Polygon;
            }
            // The map and the current template are read here, before the queued work starts.
            var map = MapView.Active.Map;

            var currentTemplate = EditingTemplate.Current as EditingRowTemplate;

            return await QueuedTask.Run(async () =>
            {
                return await OnFinishForIrregularPolygons(map, currentTemplate, polygon);
            });
        }

        /// <summary>
        /// Measures the polygon, chooses the output type and template, builds the attribute
        /// dictionary and creates the feature in one EditOperation. It returns a failed
        /// StructureResult without throwing when no type applies. It throws ArgumentNullException
        /// when the current or target template is missing.
        /// </summary>
        private async Task<StructureResult> OnFinishForIrregularPolygons(Map map, EditingRowTemplate currentTemplate, Geometry geometry)
        {
            if (currentTemplate == null)
                throw new ArgumentNullException("Current EditingTemplate is null");

            //Find the center point of the geometry to get a metric projection
            Geometry newGeometry = geometry;
            MapPoint centroid;
            // A polygon with fewer than four points has at most two distinct vertices plus the
            // closing one, so the centroid of its extent is used instead.
            if (geometry.PointCount < 4)
            {
                centroid = GeometryEngine.Instance.Centroid(geometry.Extent);
            }
            else
            {
                centroid = GeometryEngine.Instance.Centroid(geometry);
            }
            // The centroid picks a UTM zone so that length, width and area come out in meters. If
            // no UTM reference is returned, the geometry keeps its own units, and the area
            // thresholds are applied to those units.
            var metricProjection = GeometryUtilities.GetUTMSR(centroid);
            if (metricProjection != null)
            {
                newGeometry = GeometryEngine.Instance.Project(geometry, metricProjection);
            }

            var angle = 0.0;
            double length;
            double width;
            double area;

            // The projected polygon is measured; angle is the long-axis bearing in whole degrees.
            CalculateMetrics(newGeometry as Polygon, out length, out width, out area, out angle);

            var geomType = GetWhichGeometryToMake(area);
            //If 'geomType' is Unknown, always create is false - then don't create a feature.
            if (geomType == GeometryType.Unknown)
                return new StructureResult(null, 0, 0, 0, 0)
                {
                    Error = "Always create is false no geometry created based on properties defined.",
                    Success = false
                };

            // Point and line outputs use the templates named in the settings; polygons keep the
            // current template.
            EditingRowTemplate targetTemplate = await GetTemplateAsync(map, geomType, currentTemplate);

            if (targetTemplate == null)
                throw new ArgumentNullException(string.Format("EditingTemplate for geometry type {0} not found", Enum.GetName(typeof(GeometryType), geomType)));


            // Z comes from the first vertex of the unprojected geometry and stays 0 for 2D
            // sketches.
            double geometryZ = 0;
            if (geometry.HasZ)
            {
                geometryZ = GetGeometryZ(geometry);
            }

            Geometry finalGeo = await GetFinalGeometry(geomType, newGeometry, geometryZ);

            var attributes = new Dictionary<string, object>();
            var editOperation = new EditOperation();
            editOperation.Name = "create structure feature";

            // Fields come from the target template's feature class, and the cast requires its map
            // member to be a feature layer.
            FeatureClassDefinition featureClassDefinition = (targetTemplate.MapMember as FeatureLayer).GetFeatureClass().GetDefinition();

            var shapeFieldName = featureClassDefinition.GetShapeField();
            // The shape goes in first, so the template-populating methods, which skip existing
            // keys, never overwrite it.
            attributes.Add(shapeFieldName, finalGeo);

            var readOnlyListFields = featureClassDefinition.GetFields();

            // Each settings list is comma-separated. Dictionary.Add throws on a key already
            // present, so a name repeated within or across these lists, or one naming the shape
            // field, raises ArgumentException, which OnSketchCompleteAsync logs.
            var fieldNameList = GetFieldNameList(CurrentSettings.AreaFields);
            UpdateFieldValue(attributes, readOnlyListFields, fieldNameList, area);

            fieldNameList = GetFieldNameList(CurrentSettings.LengthFields);
            UpdateFieldValue(attributes, readOnlyListFields, fieldNameList, length);

            fieldNameList = GetFieldNameList(CurrentSettings.WidthFields);
            UpdateFieldValue(attributes, readOnlyListFields, fieldNameList, width);

            fieldNameList = GetFieldNameList(CurrentSettings.AOOFields);
            // AOO fields receive the angle measured clockwise from the Y axis, as computed by
            // CalculateMetrics.
            UpdateFieldValue(attributes, readOnlyListFields, fieldNameList, angle);

            // Height fields are written only for Z-aware sketches.
            if (geometry.HasZ)
            {
                UpdateFieldValue(attributes, readOnlyListFields, m_fieldNameZVHList, geometryZ);
                UpdateFieldValue(attributes, readOnlyListFields, m_fieldNameHeightList, geometryZ);
            }

            // Measurements are already in the dictionary before either populate method runs, and
            // both skip keys that are present, so computed values win over template values. The
            // two templates are compared by name only.
            var structureResult = new StructureResult(finalGeo, length, width, area, geometryZ);
            //Apply edit properties to inspecting structure
            if (targetTemplate.Name == currentTemplate.Name)
                PopulateFields(attributes, currentTemplate);
            else
                PopulateDefaultFields(attributes, currentTemplate, targetTemplate);

            // The feature goes to the target template's layer, which differs from the current
            // template's layer whenever a configured point or line template is used.
            editOperation.Create(targetTemplate.Layer, attributes);
            structureResult.Success = await editOperation.ExecuteAsync();
            // On failure, the operation's error message is passed back to the caller.
            if (!structureResult.Success)
                structureResult.Error = editOperation.ErrorMessage;

            return structureResult;
        }

        /// <summary>
        /// Trims only the whole string before splitting on commas, so spaces around commas stay in
        /// the names. For example, "AREA, LEN" gives "AREA" and " LEN", and the second does not
        /// match a field named LEN. Null or blank input gives an empty list.
        /// </summary>
        private List<string> GetFieldNameList(string areaFields)
        {
            if (string.IsNullOrWhiteSpace(areaFields))
                return new List<string>();

            return areaFields.Trim().Split(',').ToList();
        }

        /// <summary>
        /// Used when the target is the current template. Copies each editable, non-system inspector
        /// value that is not already set. Only null values are skipped, so DBNull values are
        /// copied.
        /// </summary>
        private void PopulateFields(Dictionary<string, object> attributes, EditingRowTemplate template)
        {
            if (template == null || template.Inspector == null || attributes == null)
                return;

            // create a list from the editable fields from the current inspector for currently selected template
            var fieldAttributesToPopulateForActiveTemplateInspector =
                template.Inspector.ToList().Where(attr => attr.IsEditable && !attr.IsSystemField && !attributes.ContainsKey(attr.FieldName));

            // loop thru each field from the inspector
            foreach (var inspectorAttribute in fieldAttributesToPopulateForActiveTemplateInspector)
            {
                //if value is not null then assign the value to the new edited feature.
                if (inspectorAttribute.CurrentValue != null)
                {
                    attributes.Add(inspectorAttribute.FieldName, inspectorAttribute.CurrentValue);
                }
            }
        }

        /// <summary>
        /// Used when the output goes to a different template. Fields the user changed on the
        /// current template are copied first, if the target has a field of the same name. The
        /// target's remaining editable fields then take its current value, or its default when the
        /// current value is DBNull. Fields where both are DBNull are left out.
        /// </summary>
        private void PopulateDefaultFields(Dictionary<string, object> attributes, EditingRowTemplate currentTemplate, EditingRowTemplate targetTemplate)
        {
            if (currentTemplate == null || targetTemplate == null || attributes == null)
                return;

            //Add updated field values from current template to target template
            if (currentTemplate.Inspector != null)
            {
                // Keyed by field name so the dirty-field loop can test whether the target has each
                // field.
                var targetFields = targetTemplate.Inspector != null ? targetTemplate.Inspector.ToDictionary(a => a.FieldName) : new Dictionary<string, Attribute>();

                foreach (var field in currentTemplate.Inspector.Where(a => a.IsDirty))
                {
                    if (targetFields.ContainsKey(field.FieldName) && field.IsEditable && !field.IsSystemField && !attributes.ContainsKey(field.FieldName))
                        attributes.Add(field.FieldName, field.CurrentValue);
                }
            }

            // Populate fields with the default target template values
            if (targetTemplate.Inspector != null)
            {
                var fieldAttributesToPopulateForActiveTemplateInspector = targetTemplate.Inspector.ToList();
                foreach (var inspectorAttribute in fieldAttributesToPopulateForActiveTemplateInspector)
                {
                    if (inspectorAttribute.IsEditable && !inspectorAttribute.IsSystemField && !attributes.ContainsKey(inspectorAttribute.FieldName))
                    {
                        if (inspectorAttribute.CurrentValue.GetType() != typeof(DBNull))
                        {
                            attributes.Add(inspectorAttribute.FieldName, inspectorAttribute.CurrentValue);
                        }
                        else if (inspectorAttribute.DefaultValue.GetType() != typeof(DBNull))
                        {
                            attributes.Add(inspectorAttribute.FieldName, inspectorAttribute.DefaultValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the value under each listed name that matches an editable field of the class other
        /// than GlobalID or OID. Names with no such field are ignored silently.
        /// </summary>
        private void UpdateFieldValue(Dictionary<string, object> attributes, IReadOnlyList<Field> readOnlyListFields, List<string> fieldNameList, double value)
        {
            foreach (string attributeName in fieldNameList)
            {
                if (readOnlyListFields.Any(a =>
                    a.Name == attributeName &&
                    a.IsEditable &&
                    a.FieldType != FieldType.GlobalID &&
                    a.FieldType != FieldType.OID))
                {
                    attributes.Add(attributeName, value);
                }
            }
        }

        /// <summary>
        /// Returns the Z of the first vertex for points, polylines and polygons, and 0 for any
        /// other geometry type.
        /// </summary>
        private double GetGeometryZ(Geometry geometry)
        {
            if ((geometry as MapPoint) != null)
            {
                return (geometry as MapPoint).Z;
            }
            if ((geometry as Polyline) != null)
            {
                return (geometry as Polyline).Points[0].Z;
            }
            if ((geometry as Polygon) != null)
            {
                return (geometry as Polygon).Points[0].Z;
            }
            return 0;
        }

        /// <summary>
        /// Maps the chosen type to the stored geometry: a centroid point for Point, the rectangle's
        /// center line for Polyline when one is stored, and the measured polygon in every other
        /// case.
        /// </summary>
        private async Task<Geometry> GetFinalGeometry(GeometryType geomType, Geometry geometry, double z)
        {
            if (geomType == GeometryType.Point)
            {
                // Same fewer-than-four-points rule as the centroid used for the projection.
                MapPoint centroid = geometry.PointCount < 4
                    ? GeometryEngine.Instance.Centroid(geometry.Extent)
                    : GeometryEngine.Instance.Centroid(geometry);

                if (geometry.HasZ)
                {
                    // Z-aware points take their Z from the elevation capture mode: the constant
                    // value, a surface query, or the sketch's first-vertex Z for any other mode.
                    switch (ElevationCapturing.CaptureMode)
                    {
                        case ElevationCaptureMode.ConstantValue:
                            centroid = MapPointBuilder.CreateMapPoint(centroid.X,centroid.Y,ElevationCapturing.ElevationConstantValue,centroid.SpatialReference);
                            break;
                        case ElevationCaptureMode.Surface:
                            {
                                var activeElevationSurface = ElevationCapturing.ElevationSurfaceLayer;
                                var result = await MapView.Active.Map.GetZsFromSurfaceAsync(centroid, activeElevationSurface);//find the Zs.
                                if (result != null)
                                {
                                    // A status other than OK falls back to the sketch Z. A null
                                    // result leaves the centroid as computed.
                                    centroid = result.Status == SurfaceZsResultStatus.OK ? result.Geometry as MapPoint : MapPointBuilder.CreateMapPoint(centroid.X, centroid.Y, z, centroid.SpatialReference);//z will be used if the surface is not working   
                                }
                                break;
                            }
                        default:
                            centroid = MapPointBuilder.CreateMapPoint(centroid.X, centroid.Y, z, centroid.SpatialReference);
                            break;
                    }
                }
                return centroid;
            }

            // m_centerLine is whatever CalculateMetrics last stored, in the reference it projected
            // the rectangle into. When it is null, the polygon is returned instead of a line.
            if (geomType == GeometryType.Polyline && m_centerLine != null)
            {
                return PolylineBuilder.CreatePolyline(m_centerLine, m_centerLine.SpatialReference);
            }

            return geometry;
        }

        /// <summary>
        /// Looks up the configured point or line template by name and layer URI; for Polygon, the
        /// passed-in template is kept. A failed lookup falls back to the default only when
        /// AlwaysCreate is on. Otherwise null is returned and the caller throws.
        /// </summary>
        private async Task<EditingRowTemplate> GetTemplateAsync(Map map, GeometryType geomType, EditingRowTemplate defaultTemplate = null)
        {
            EditingRowTemplate template = defaultTemplate;

            if (geomType == GeometryType.Point)
            {
                template = await GetEditingFeatureTemplateByName(map, CurrentSettings.SelectedPointEditingTemplateName,
                                                                 CurrentSettings.SelectedPointTemplateLayerURI);
            }
            else if (geomType == GeometryType.Polyline)
            {
                template = await GetEditingFeatureTemplateByName(map,CurrentSettings.SelectedLineEditingTemplateName ,CurrentSettings.SelectedLineTemplateLayerURI);
            }

            if (CurrentSettings.AlwaysCreate && template == null)
                template = defaultTemplate;

            return template;
        }

        //Gets the template of the layer that uses the passed in template name
        private async Task<EditingRowTemplate> GetEditingFeatureTemplateByName(Map map, string templateName, string layerUri)
        {
                EditingRowTemplate template = null;
                await QueuedTask.Run(() => 
                {
                    var layer = map.FindLayer(layerUri, true);
                    if (layer != null)
                    {
                        template = layer.GetTemplate(templateName) as EditingRowTemplate;
                    }
                });

                return template;
        }

        /// <summary>
        /// Fits a minimum-area rectangle and reports its length and width, the polygon's absolute
        /// area, and the bearing of the rectangle's long axis. If the rectangle cannot be computed,
        /// or no spatial reference is found, it returns early with every output still 0, so an area
        /// of 0 reaches GetWhichGeometryToMake. With no template or layer, only the angle stays 0.
        /// </summary>
        private void CalculateMetrics(Polygon polygon, out double length, out double width, out double area, out double angle)
        {
            length = width = area = angle = 0;
            //actual features to draw
            var mbrCalc = new MBRCalculator();
            mbrCalc.InputPolygon = polygon;
            mbrCalc.MBRCalculatorType = MBRCalculator.enumRectangleType.MinArea;

            if (!mbrCalc.Execute()) return;

            // The tool's own template is preferred, then the current editing template. Only its
            // layer's spatial reference is used, falling back to the active map's.
            var currentEditTemplate = base.CurrentTemplate;
            if (currentEditTemplate == null)
                currentEditTemplate = EditingTemplate.Current;

            if (currentEditTemplate != null)
            {
                if (currentEditTemplate?.Layer != null)
                {
                    var sr = currentEditTemplate.Layer.GetSpatialReference();
                    if (sr == null)
                    {
                        sr = MapView.Active?.Map?.SpatialReference;
                        if (sr == null) return;
                    }

                    // The rectangle is projected before its sides are compared, so m_centerLine
                    // and the angle are in the layer's or the map's coordinates.
                    var newgeo = GeometryEngine.Instance.Project(mbrCalc.MBRPolygon, sr) as Polygon;

                    // When side 0 is longer than side 1, sides 1 and 3 are the short ends, and
                    // joining their midpoints gives a line along the long axis. Otherwise sides 0
                    // and 2 are the short ends.
                    if (newgeo.Parts[0][0].Length > newgeo.Parts[0][1].Length)
                    {
                        m_centerLine = GetCenterLine(newgeo.Parts[0][1], newgeo.Parts[0][3]);
                    }
                    else
                    {
                        m_centerLine = GetCenterLine(newgeo.Parts[0][0], newgeo.Parts[0][2]);
                    }

                    // Example: a center line at 30 degrees from the X axis becomes a bearing of
                    // 60. A bearing of 359.6 rounds to 360, which is clamped to 359 so the value
                    // stays between 0 and 359.
                    angle = AngularUnit.Radians.ConvertTo(m_centerLine.Angle, AngularUnit.Degrees);
                    angle = GetAngleInDegrees360(angle);
                    angle = Math.Round(angle, 0);
                    if (angle >= 360d)
                        angle = 359.0;
                }
            }

            length = mbrCalc.MBRLength;
            width = mbrCalc.MBRWidth;
            area = Math.Abs(polygon.Area);
        }

        /// <summary>
        /// Converts an angle measured counterclockwise from the X axis into one measured clockwise
        /// from the Y axis. For example, -45 gives 135, 30 gives 60, 90 gives 0, 120 gives 330 and
        /// 180 gives 270.
        /// </summary>
        private double GetAngleInDegrees360(double angle)
        {
            var reflectAngle = 0.0;
            if (angle < 0d)
            {
                reflectAngle = Math.Abs(angle) + 90d;
            }
            else if (angle <= 90d)
            {
                reflectAngle = 90d - angle;
            }
            else
            {
                reflectAngle = 450d - angle;
            }
            return reflectAngle;
        }

        /// <summary>
        /// Finds each segment's midpoint with MovePointAlongLine at ratio 0.5 and no extension,
        /// then returns the segment between the two midpoints. The builder is emptied and reused
        /// for the second segment. Its ID, M and Z flags come from the first segment's end point.
        /// </summary>
        private LineSegment GetCenterLine(Segment segment1, Segment segment2)
        {
            using (var polylineBuilder = new PolylineBuilder(segment1))
            {
                polylineBuilder.HasID = segment1.EndPoint.HasID;
                polylineBuilder.HasM = segment1.EndPoint.HasM;
                polylineBuilder.HasZ = segment1.EndPoint.HasZ;
                var startPoint = GeometryEngine.Instance.MovePointAlongLine(polylineBuilder.ToGeometry(), 0.5, true, 0, SegmentExtensionType.NoExtension);

                polylineBuilder.SetEmpty();
                polylineBuilder.AddSegment(segment2);

                var endPoint = GeometryEngine.Instance.MovePointAlongLine(polylineBuilder.ToGeometry(), 0.5, true, 0, SegmentExtensionType.NoExtension);
                return LineBuilder.CreateLineSegment(startPoint, endPoint);
            }
        }

        /// <summary>
        /// Checks thresholds in a fixed order. Below PointAreaLessThan gives Point, at or above
        /// PolygonAreaGreaterThan gives Polygon, and inside [LineAreaGreaterThan, LineAreaLessThan)
        /// gives Polyline. Anything else is Polygon if AlwaysCreate is on, else Unknown. Because
        /// the polygon test precedes the line band, overlaps favour Polygon: with a line band of
        /// 100 to 300 and a polygon threshold of 150, an area of 160 becomes Polygon. Blank
        /// thresholds parse as 0, which makes every area a Polygon.
        /// </summary>
        private GeometryType GetWhichGeometryToMake(double area)
        {
            var polyType = GeometryType.Polygon; //default to polygon.

            double newArea = GetAreaInSettingsUnits(area);

            if (newArea < PointAreaLessThan)
            {
                polyType = GeometryType.Point; //point
            }
            else if (newArea >= PolygonAreaGreaterThan)
            {
                polyType = GeometryType.Polygon; //polygon
            }
            else if ((newArea >= LineAreaGreaterThan) && (newArea < LineAreaLessThan))
            {
                polyType = GeometryType.Polyline; //line
            }
            else if (!CurrentSettings.AlwaysCreate)
            {
                polyType = GeometryType.Unknown;
            }

            return polyType;
        }

        private double GetAreaInSettingsUnits(double area)
        {
            double areaMultiplier = 1;

            // The area from CalculateMetrics is in square meters and is divided by square
            // meters per unit; unknown names, including "Meters", keep a
            // factor of 1. The spelling "Milimeters" must match the settings value exactly.
            switch (CurrentSettings.UnitsOfMeasure)
            {
                case "Acres":
                    areaMultiplier = AreaUnit.Acres.SquareMetersPerUnit;
                    break;
                case "Ares":
                    areaMultiplier = AreaUnit.Ares.SquareMetersPerUnit;
                    break;
                case "Centimeters":
                    areaMultiplier = AreaUnit.SquareCentimeters.SquareMetersPerUnit;
                    break;
                case "Decimeters":
                    areaMultiplier = AreaUnit.SquareDecimeters.SquareMetersPerUnit;
                    break;
                case "Feet":
                    areaMultiplier = AreaUnit.SquareFeet.SquareMetersPerUnit;
                    break;
                case "Hectares":
                    areaMultiplier = AreaUnit.Hectares.SquareMetersPerUnit;
                    break;
                case "Inches":
                    areaMultiplier = AreaUnit.SquareInches.SquareMetersPerUnit;
                    break;
                case "Kilometers":
                    areaMultiplier = AreaUnit.SquareKilometers.SquareMetersPerUnit;
                    break;
                case "Miles":
                    areaMultiplier = AreaUnit.SquareMiles.SquareMetersPerUnit;
                    break;
                case "Milimeters":
                    areaMultiplier = AreaUnit.SquareMillimeters.SquareMetersPerUnit;
                    break;
                case "Yards":
                    areaMultiplier = AreaUnit.SquareYards.SquareMetersPerUnit;
                    break;
                case "Meters":
                    break;
            }

            // Example: with Acres, 8093.72 square meters divided by about 4046.86 square meters
            // per acre gives 2.
            return area / areaMultiplier;
        }

        /// <summary>
        /// Finds where two lines meet: one through the last segment's end point, parallel to the
        /// last segment, and one through the first segment's start point, perpendicular to the
        /// first segment. A vertical last segment takes the pivot's X and bPoint's Y; a horizontal
        /// one takes bPoint's X and the pivot's Y. Only when VectorTest passes are the segments
        /// ppPoint to new point and new point to bPoint returned; otherwise the list is empty.
        /// </summary>
        private async Task<List<LineSegment>> ParAndPerpSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegmentList = new List<LineSegment>();
            var pivotPoint = lastSegment.EndPoint;

            var ppPoint = lastSegment.StartPoint;
            var bPoint = firstSegment.StartPoint;
            var bbPoint = firstSegment.EndPoint;

            var deltaX = pivotPoint.X - ppPoint.X;
            var deltaY = pivotPoint.Y - ppPoint.Y;

            double newX = 0;
            double newY = 0;
            if (deltaX == 0)
            {
                newX = pivotPoint.X;
                newY = bPoint.Y;
            }
            else if (deltaY == 0)
            {
                newX = bPoint.X;
                newY = pivotPoint.Y;
            }
            else
            {//intersection from two 2 pontt slope equations
                //"A" in generic point-slope form
                var firstSlope = deltaY / deltaX;
                // Example: a last segment from (0,0) to (2,2) gives slope 1 and intercept 0. A
                // first segment from (6,0) to (7,1) gives perpendicular slope -1 and intercept 6,
                // so the lines meet at (3,3).
                var firstIntercept = pivotPoint.Y - firstSlope * pivotPoint.X;

                var deltaB_X = bPoint.X - bbPoint.X;
                var deltaB_Y = bPoint.Y - bbPoint.Y;

                //"B" in generic point-slope form (perpendicular result)
                //find slope of perpendicular connecting line
                var parSlope = -deltaB_X / deltaB_Y;
                //form point slope generic equation
                var parIntercept = bPoint.Y - parSlope * bPoint.X;

                //solve "A" and "B" equations via substitution
                //point slope for A and B eqauations
                //	y = a1x + b1
                //	y = a2x + b2
                //	a1x + b1 = a2x + b2 ==> y = ax + b
                newX = (parIntercept - firstIntercept) / (firstSlope - parSlope);
                newY = parSlope * newX + parIntercept;
            }

            var builder = await QueuedTask.Run(() =>
            {
                // The new point is built from bPoint, so it keeps bPoint's spatial reference and
                // other values; only X and Y are replaced.
                using (var mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint(bPoint)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });

            var newPoint = builder;
            // The first segment's end point serves as the pivot for the test.
            var intersectionAndBisectorInsideBuilding = VectorTest(bbPoint, bPoint, newPoint);

            if (intersectionAndBisectorInsideBuilding)
            {
                LineSegment first = null;
                LineSegment second = null;
                await QueuedTask.Run(() =>
                {
                    using (var lineBuilder = new LineBuilder(LineBuilder.CreateLineSegment(ppPoint, newPoint)))
                    {
                        first = lineBuilder.ToSegment();
                        lineBuilder.SetCoords(newPoint, bPoint);
                        second = lineBuilder.ToSegment();
                    }
                });

                lineSegmentList.Add(first);
                lineSegmentList.Add(second);
            }

            return lineSegmentList;
        }
        
        /// <summary>
        /// Intersects a line through bPoint, with the last segment's slope, and a line through the
        /// last segment's end point, with the first segment's slope. Vertical and horizontal last
        /// segments use bPoint's and pPoint's coordinates directly. Returns null, not an empty
        /// list, when the result has NaN coordinates. Otherwise it returns the two segments pPoint
        /// to new point and new point to bPoint, with no VectorTest.
        /// </summary>
        private async Task<List<LineSegment>> PerpendicularSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegmentList = new List<LineSegment>();
            var pPoint = lastSegment.EndPoint;

            var ppPoint = lastSegment.StartPoint;
            var bPoint = firstSegment.StartPoint;
            var bbPoint = firstSegment.EndPoint;

            var deltaX = pPoint.X - ppPoint.X;
            var deltaY = pPoint.Y - ppPoint.Y;

            //Solve for resuting point
            double newX = 0.0;
            double newY = 0.0;
            if (deltaX == 0)
            {
                newX = bPoint.X;
                newY = pPoint.Y;
            }
            else if (deltaY == 0)
            {
                newX = pPoint.X;
                newY = bPoint.Y;
            }
            else
            {
                //"A" in generic point-slope form
                var firstSlope = deltaY / deltaX;
                // Example: a last segment from (0,0) to (2,2) has slope 1, so the line through
                // bPoint (6,0) is y = x - 6. A first segment from (6,0) to (7,-1) has slope -1, so
                // its line through pPoint (2,2) is y = -x + 4. The two lines meet at (5,-1).
                var firstIntercept = bPoint.Y - (firstSlope * bPoint.X);

                //"B" in generic point-slope form (perpendicular result)
                var deltaX2 = bPoint.X - bbPoint.X;
                var deltaY2 = bPoint.Y - bbPoint.Y;
                var secondSlope = deltaY2 / deltaX2;

                double secondIntercept;

                // A vertical first segment has infinite slope. Dividing by 1e-8 instead gives a
                // very steep finite slope, so the intersection stays computable. When both deltas
                // are 0, the slope is NaN rather than infinite, and the NaN check below returns
                // null.
                if (double.IsInfinity(secondSlope))
                {
                    secondSlope = deltaY2 / 0.00000001;
                    secondIntercept = pPoint.Y - secondSlope * pPoint.X;
                }
                else
                {
                    //form point slop generic equation
                    secondIntercept = pPoint.Y - secondSlope * pPoint.X;
                }

                //solve "A" and "B" equations via substitution
                //point slope for A and B eqauations
                //	y = a1x + b1
                //	y = a2x + b2
                //	a1x + b1 = a2x + b2 ==> y = ax + b
                newX = (secondIntercept - firstIntercept) / (firstSlope - secondSlope);
                newY = secondSlope * newX + secondIntercept;
            }

            var builder = await QueuedTask.Run(() =>
            {
                using (var mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint((firstSegment as LineSegment).StartPoint)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });

            var newPoint = builder;
            LineSegment first = null;
            LineSegment second = null;

            if (double.IsNaN(newPoint.X) || double.IsNaN(newPoint.Y))
            {
                return null;
            }

            await QueuedTask.Run(() =>
            {
                using (var lineBuilder = new LineBuilder(LineBuilder.CreateLineSegment(pPoint, newPoint)))
                {
                    first = lineBuilder.ToSegment();
                    lineBuilder.SetCoords(newPoint, bPoint);
                    second = lineBuilder.ToSegment();
                }
            });

            lineSegmentList.Add(first);
            lineSegmentList.Add(second);
            return lineSegmentList;
        }

        /// <summary>
        /// Intersects the extension of the last segment, through pPoint, with the extension of the
        /// first segment, through bPoint: the corner where the two edges would meet. Vertical and
        /// horizontal last segments pair pPoint's and bPoint's coordinates directly. VectorTest
        /// decides whether the segments pPoint to new point and new point to bPoint are returned or
        /// the list is empty.
        /// </summary>
        private async Task<List<LineSegment>> ParallelSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegmentList = new List<LineSegment>();
            var pPoint = lastSegment.EndPoint;
            var ppPoint = lastSegment.StartPoint;

            var bPoint = firstSegment.StartPoint;
            var bbPoint = firstSegment.EndPoint;

            var deltaX = pPoint.X - ppPoint.X;
            var deltaY = pPoint.Y - ppPoint.Y;

            double newX = 0;
            double newY = 0;

            if (deltaX == 0)
            {
                newX = pPoint.X;
                newY = bPoint.Y;
            }
            else if (deltaY == 0)
            {
                newX = bPoint.X;
                newY = pPoint.Y;
            }
            else
            {
                //"A" in generic point-slope form
                var firstSlope = deltaY / deltaX;
                // Example: a last segment from (0,0) to (2,2) gives y = x. A first segment from
                // (6,0) to (7,-1) gives slope -1 and y = -x + 6. The lines meet at (3,3).
                var firstIntercept = pPoint.Y - firstSlope * pPoint.X;

                var cX = bPoint.X - bbPoint.X;
                var cY = bPoint.Y - bbPoint.Y;

                //"B" in generic point-slope form (perpendicular result)
                var secondSlope = cY / cX;
                //form point slop generic equation
                var secondIntercept = bPoint.Y - (secondSlope * bPoint.X);

                //solve "A" and "B" equations via substitution
                //point slope for A and B eqauations
                //	y = a1x + b1
                //	y = a2x + b2
                //	a1x + b1 = a2x + b2 ==> y = ax + b
                newX = (secondIntercept - firstIntercept) / (firstSlope - secondSlope);
                newY = secondSlope * newX + secondIntercept;
            }

            var builder = await QueuedTask.Run(() =>
            {
                using (var mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint((firstSegment as LineSegment).StartPoint)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });

            var newPoint = builder;
            var intersectionAndBisectorInsideBuilding = VectorTest(bbPoint, bPoint, newPoint);

            if (intersectionAndBisectorInsideBuilding)
            {
                LineSegment first = null;
                LineSegment second = null;

                await QueuedTask.Run(() =>
                {
                    using (var lineBuilder = new LineBuilder(LineBuilder.CreateLineSegment(pPoint, newPoint)))
                    {
                        first = lineBuilder.ToSegment();
                        lineBuilder.SetCoords(newPoint, bPoint);
                        second = lineBuilder.ToSegment();
                    }
                });

                lineSegmentList.Add(first);
                lineSegmentList.Add(second);
            }
            return lineSegmentList;
        }

        /// <summary>
        /// The test reduces to comparing signs: bisectVector equals t2 minus t1, and the test
        /// passes when its X or Y sign differs from that of pivot minus t1. Example: pivot (7,1),
        /// t1 (6,0) and t2 (3,3) give (1,1) against (-3,3), so it passes; t2 at (8,2) gives (2,2),
        /// with matching signs, so it fails. A zero component has sign 0 and so differs from any
        /// nonzero one.
        /// </summary>
        private bool VectorTest(MapPoint pivot, MapPoint t1, MapPoint t2)
        {
            //if new point is where the first old point is, it wont be good
            //need to mirror it over slope of "bPoint" and this is what this check is
            //for, namely 2x2 size buildings that are perfect squares
            var deltaOldX = pivot.X - t1.X;
            var deltaOldY = pivot.Y - t1.Y;
            var deltaNewX = pivot.X - t2.X;
            var deltaNewY = pivot.Y - t2.Y;
            //move the points back "far" to reduce the havoc that will happen
            //should difference of rise/run result in a 0 length
            var bisectVectorX = deltaOldX - deltaNewX;
            var bisectVectorY = deltaOldY - deltaNewY;
            //currently using delta X sign testing since we make vertical/horizantal
            //angles elsewhere nonPar/Perp function
            //bisector value is calcuated by using the X,Y min and max and then crossing the inner most
            //region.    So the new point will always be in the middle of two inner points
            if ((Math.Sign(deltaOldX) != Math.Sign(bisectVectorX)) || (Math.Sign(deltaOldY) != Math.Sign(bisectVectorY)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when slope1 is closer to the negative reciprocal of slope2 than to slope2
        /// itself. Slopes 1 and -1 differ by 2 from each other but by 0 from the reciprocal, so the
        /// result is true. A vertical segment gives NaN, and a slope2 of 0 gives an infinite
        /// reciprocal; both make the comparison false.
        /// </summary>
        private bool IsPerpendicular(LineSegment lineSegment1, LineSegment lineSegment2)
        {
            var slope1 = GetSlope(lineSegment1);
            var slope2 = GetSlope(lineSegment2);
            var negSlope2 = -1 / slope2;

            var perpDiffer = slope1 - slope2;
            var parDiffer = slope1 - negSlope2;

            return Math.Abs(perpDiffer) > Math.Abs(parDiffer);
        }

        /// <summary>
        /// Returns rise over run; a vertical segment gives NaN, not infinity.
        /// </summary>
        private double GetSlope(LineSegment lineSegment)
        {
            var deltaX = lineSegment.StartPoint.X - lineSegment.EndPoint.X;
            var deltaY = lineSegment.StartPoint.Y - lineSegment.EndPoint.Y;

            if (deltaX == 0)
                return double.NaN;

            return deltaY / deltaX;
        }

        /// <summary>
        /// Ring orientation chosen by SetDrawDirection. CCW makes CreateStructure reverse the
        /// simplified polygon.
        /// </summary>
        private enum DrawDirection
        {
            CW,
            CCW
        }
    }
}
