/*
 * Turns a completed polygon sketch into a new feature in one edit operation. HandleMouseUpAsync
 * records the second digitized vertex, SetDrawDirection compares it with the finished geometry to
 * pick a vertex order, and CreateStructure simplifies the shape, optionally reverses it and, for
 * triangles or when square buildings are requested, completes it to four corners.
 * OnFinishForIrregularPolygons then projects it to a UTM reference, measures a minimum-area
 * bounding rectangle, chooses point, line or polygon output from the area thresholds in
 * CurrentSettings, finds the matching template and writes the shape plus measured values into the
 * configured fields. The draw direction, the stored second point and the center line are instance
 * state carried between these calls, so they must run in that order for each sketch.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.DefenseMapping.Models;
using Newtonsoft.Json.Linq;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.DefenseMapping.Tools
{
    /// <summary>
    /// Sketch tool that turns a polygon sketch into a building feature. The simplified sketch's
    /// area decides whether a point, line or polygon is stored, and the measured length, width,
    /// area and orientation are written into the fields named in the settings.
    /// </summary>
    internal class CreateStructuresMapTool : MapTool
    {
        #region Private Fields
        /// <summary>
        /// Vertex order flag set by SetDrawDirection; CreateStructure reverses the simplified
        /// polygon only when it is CCW, which is also the starting value.
        /// </summary>
        private enum DrawDirection
        {
            CW = 0,
            CCW = 1
        }

        /// <summary>
        /// Long-axis line of the latest bounding rectangle, in the target layer's spatial
        /// reference; written only by CalculateMetrics, never cleared, and used by GetFinalGeometry
        /// as the shape when a polyline is produced.
        /// </summary>
        private ArcGIS.Core.Geometry.LineSegment m_centerLine;

        /// <summary>
        /// Second vertex of the sketch in progress; null until HandleMouseUpAsync captures it, and
        /// reset to null by SetDrawDirection and by cancelling the sketch so each sketch captures
        /// its own point.
        /// </summary>
        private MapPoint _secondMapPoint;
        /// <summary>
        /// Field names that receive the first vertex's Z when the sketch has Z values and the
        /// target layer has an editable field of that name.
        /// </summary>
        private readonly List<string> m_fieldNameHeightList = new List<string>() { "HGT", "PFH" };
        /// <summary>
        /// Filled with the same Z value as the list above; both lists are applied after the
        /// measurement fields, so a name repeated there would make Dictionary.Add throw.
        /// </summary>
        private readonly List<string> m_fieldNameZVHList = new List<string>() { "ZVH" };
        private DrawDirection _drawDirection = DrawDirection.CCW;

        #endregion Private Fields

        /// <summary>
        /// Applies the sketch settings and, only when licensed, names the embeddable control;
        /// CurrentSettings reads the structure settings from that control's view model, so an
        /// unlicensed tool falls back to default settings.
        /// </summary>
        public CreateStructuresMapTool()
        {
            Initialize();

            if (DefenseMappingModule.IsLicensed)
            {
                ControlID = "esri_defensemapping_createstructureembeddablecontrol";
            }
        }

        #region Properties

        /// <summary>
        /// Configures a polygon sketch in map coordinates with the crosshair cursor;
        /// GeomIsSimpleAsFeature is off so non-simple sketches still reach OnSketchCompleteAsync,
        /// where CreateStructure simplifies them itself.
        /// </summary>
        private void Initialize()
        {
            IsSketchTool = true;
            SketchType = SketchGeometryType.Polygon;
            SketchOutputMode = SketchOutputMode.Map;
            Cursor = DefenseMappingModule.CrosshairCursor.Value;
            GeomIsSimpleAsFeature = false;
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Settings of the embeddable control's view model; when the control is absent or of
        /// another type, a new default StructureSettings is returned on every read, so values set
        /// on it are not kept.
        /// </summary>
        public StructureSettings CurrentSettings
        {
            get
            {
                var vm = EmbeddableControl as CreateStructureViewModel;
                if (vm != null)
                {
                    return vm.StructureSettings;
                }

                return new StructureSettings();
            }
        }

        /// <summary>
        /// Threshold strings are parsed on every read and text that does not parse as a double
        /// yields 0. A point threshold of 0 means no sketch becomes a point, since the measured
        /// area is never negative.
        /// </summary>
        private double PointAreaLessThan
        {
            get
            {
                double val = 0;
                double.TryParse(CurrentSettings.PointAreaLessThan, out val);
                return val;
            }
        }

        private double LineAreaLessThan
        {
            get
            {
                double val = 0;
                double.TryParse(CurrentSettings.LineAreaLessThan, out val);
                return val;
            }
        }

        private double LineAreaGreaterThan
        {
            get
            {
                double val = 0;
                double.TryParse(CurrentSettings.LineAreaGreaterThan, out val);
                return val;
            }
        }

        /// <summary>
        /// If this parses to 0, every sketch that is not made a point is made a polygon, because
        /// the polygon test in GetWhichGeometryToMake runs before the line test.
        /// </summary>
        private double PolygonAreaGreaterThan
        {
            get
            {
                double val = 0;
                double.TryParse(CurrentSettings.PolygonAreaGreaterThan, out val);
                return val;
            }
        }
        /// <summary>
        /// Reapplies the sketch settings each time the tool is activated, before the base
        /// activation runs.
        /// </summary>
        protected override async Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            Initialize();
            await base.OnToolActivateAsync(hasMapViewChanged);
        }

        /// <summary>
        /// Enables the tool only when licensed and the current editing template is a feature
        /// template whose default tool is the polygon sketch tool or the structures tool; any other
        /// template, or none, leaves it disabled.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!DefenseMappingModule.IsLicensed)
            {
                Enabled = false;
                Utils.SetUnlicensedTooltip(ID, true);
                return;
            }

            // Starts disabled so that only the template check below can turn it on.
            Enabled = false;

            var template = EditingTemplate.Current as EditingFeatureTemplate;
            if (template == null)
            {
                //can't create structures without a template to use as a basis
                Enabled = false;
                return;
            }
            if (template.DefaultToolID == "esri_editing_SketchPolygonTool" ||
                template.DefaultToolID == "esri_defensemapping_createstructures")
            {
                Enabled = true;
            }
        }
        /// <summary>
        /// Marking the left-button release as handled makes the framework call HandleMouseUpAsync,
        /// where the sketch vertices can be read asynchronously.
        /// </summary>
        protected override void OnToolMouseUp(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Captures the second digitized vertex once per sketch, for the direction test in
        /// SetDrawDirection.
        /// </summary>
        protected override async Task HandleMouseUpAsync(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // Once a point is stored it is kept until SetDrawDirection or a cancelled sketch
            // clears it, so later clicks do not overwrite it.
            if (_secondMapPoint != null)
            {
                return;
            }

            var geom = await GetCurrentSketchAsync();
            if ((geom is Polygon) && geom != null)
            {
                var polygon = geom as Polygon;
                // More than two points are required before index 1 is read, so the first click
                // never stores a point.
                if (polygon.PointCount > 2)
                {
                    _secondMapPoint = polygon.Points.ElementAt(1); //this is the 2nd point in the sketch - as you digitize they appear in the order they are digitized
                }
            }
        }

        /// <summary>
        /// Clears the stored second vertex so a cancelled sketch does not influence the direction
        /// test of the next one.
        /// </summary>
        protected override Task<bool> OnSketchCancelledAsync()
        {
            _secondMapPoint = null;
            return base.OnSketchCancelledAsync();
        }

        /// <summary>
        /// Runs direction detection and then structure creation; the returned flag is the edit
        /// operation's outcome, or false when no feature was created.
        /// </summary>
        protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            try
            {
                Geometry sketchGeometry = geometry;
                SetDrawDirection(sketchGeometry);
                StructureResult result = await CreateStructure(sketchGeometry);
                return result.Success;
            }
            catch (ArgumentException argumentEx)
            {
                EventLog.Write(EventLog.EventType.Error, string.Format("Error in {0}. {1}", GetType().FullName, argumentEx.Message));
                //log error rather than bubble exception up since OnSketchCompleteAsync is called from another thread
            }
            // Reached after an ArgumentException, including the ArgumentNullException thrown for a
            // missing template, has been logged; other exception types are not caught here.
            return false;
        }
        /// <summary>
        /// Decides the vertex order by checking whether the first segment of the completed polygon
        /// ends at the second digitized vertex.
        /// </summary>
        private void SetDrawDirection(Geometry geometry)
        {
            Polygon polygon = geometry as Polygon;
            // Without a captured second point the previous direction stays in effect for this
            // sketch.
            if (polygon == null || _secondMapPoint == null)
            {
                return;
            }
            Segment firstSegment = polygon.Parts[0].ElementAt(0);
            // Coordinates count as equal when both X and Y differ by less than 1e-8 map units,
            // rather than by exact equality.
            double tolerance = 0.00000001;
            // A match means the completed ring still starts with the digitized first edge and is
            // flagged CW and used unchanged; otherwise it is flagged CCW and CreateStructure
            // reverses it.
            if (Math.Abs(firstSegment.EndPoint.X - _secondMapPoint.X) < tolerance && Math.Abs(firstSegment.EndPoint.Y - _secondMapPoint.Y) < tolerance)
            {
                _drawDirection = DrawDirection.CW;
            }
            else
            {
                _drawDirection = DrawDirection.CCW;
            }
            _secondMapPoint = null;//reset for next sketch
        }

        /// <summary>
        /// Reverses the vertex order of a single-part polygon made of straight segments; multipart,
        /// curved or non-polygon input is returned unchanged.
        /// </summary>
        private async Task<Geometry> Reverse(Geometry geometry)
        {
            Polygon polygon = geometry as Polygon;
            if (polygon == null)
            {
                return geometry;
            }

            if (polygon.PartCount != 1 || polygon.HasCurves)
            {
                return geometry;
            }

            // Example: ring A,B,C,D,A has five points; indices 3 down to 0 give D,C,B,A and
            // CreatePolygon closes the ring back to D.
            return await QueuedTask.Run(() =>
            {
                int numPoints = polygon.PointCount;
                List<MapPoint> list = new List<MapPoint>(numPoints);
                for (int index = numPoints - 2; index >= 0; index--)//we exclude the last point since we don't want it appearing at both the start and end of the polygon just once.
                {
                    list.Add(polygon.Points[index].Clone() as MapPoint);
                }
                return PolygonBuilder.CreatePolygon(list, geometry.SpatialReference);
            });
        }

        #endregion Overrides

        #region Private Methods
        /// <summary>
        /// Cleans and shapes the sketch before handing it to OnFinishForIrregularPolygons on the
        /// QueuedTask thread; throws ArgumentException when the shape cannot be used.
        /// </summary>
        internal async Task<StructureResult> CreateStructure(Geometry geometry)
        {
            // Simplification and splitting run on the QueuedTask thread; a self-intersecting
            // figure-eight, for instance, simplifies into two parts and is rejected below, as is a
            // sketch that simplifies to nothing.
            IReadOnlyList<Geometry> geometries = await QueuedTask.Run(() =>
            {
                Geometry simplify = GeometryEngine.Instance.SimplifyAsFeature(geometry, true);
                return GeometryEngine.Instance.MultipartToSinglePart(simplify);
            });

            if (geometries.Count != 1)
            {
                throw new ArgumentException("Geometry must be single part");
            }

            Geometry geom = geometries[0];
            Polygon polygon = null;
            // Uses the flag from SetDrawDirection; on CCW the single-part result is reversed, and
            // a non-polygon result becomes null and is rejected below.
            if (_drawDirection == DrawDirection.CCW)
            {
                Geometry reversedGeom = await Reverse(geom);
                polygon = reversedGeom as Polygon;
            }
            else
            {
                polygon = geom as Polygon;
            }

            if (polygon == null)
            {
                throw new ArgumentException("Polygon is null");
            }

            // Counts the segments of the first ring, so a triangle gives 3.
            int numPoints = polygon.Parts[0].Count;

            #region Make it a Square or the polygon is a triangle
            //we need to make a square if requested or the geometry drawn is a triangle
            if (CurrentSettings.SquareBuildings || (numPoints == 3 && polygon.PartCount == 1 && !polygon.HasCurves))
            {
                // Reads the raw sketch, not the simplified polygon, so the corners are the
                // digitized ones; a closed three-vertex ring has four points, and any other count,
                // including a four-corner sketch while SquareBuildings is set, throws.
                var squarePoints = (geometry as Polygon).Points;
                if (squarePoints.Count != 4)
                {
                    throw new ArgumentException("Number of polygon points is invalid");
                }

                MapPoint startPoint = squarePoints[0];
                MapPoint midPoint = squarePoints[1];
                MapPoint endPoint = squarePoints[2];

                // The fourth corner is the third vertex moved back by the first edge's vector.
                // Example: start (0,0), mid (10,0), end (10,5) gives delta (10,0) and last corner
                // (0,5), closing a parallelogram with the digitized edges.
                var lastMidDeltaX = midPoint.X - startPoint.X;
                var lastMidDeltaY = midPoint.Y - startPoint.Y;

                var lastX = endPoint.X - lastMidDeltaX;
                var lastY = endPoint.Y - lastMidDeltaY;

                Polygon square = await QueuedTask.Run(() =>
                {
                    // The ring is built start, mid, end, last and back to start, with the sketch's
                    // ID, M and Z flags.
                    MapPoint lastPoint = MapPointBuilder.CreateMapPoint(lastX, lastY, polygon.SpatialReference);
                    using (PolygonBuilder squareBuilder = new PolygonBuilder(geometry.SpatialReference))
                    {
                        squareBuilder.HasID = geometry.HasID;
                        squareBuilder.HasM= geometry.HasM;
                        squareBuilder.HasZ = geometry.HasZ;
                        squareBuilder.AddSegment(LineBuilder.CreateLineSegment(startPoint, midPoint, geometry.SpatialReference));
                        squareBuilder.AddSegment(LineBuilder.CreateLineSegment(midPoint, endPoint, geometry.SpatialReference));
                        squareBuilder.AddSegment(LineBuilder.CreateLineSegment(endPoint, lastPoint, geometry.SpatialReference));
                        squareBuilder.AddSegment(LineBuilder.CreateLineSegment(lastPoint, startPoint, geometry.SpatialReference));
                        return squareBuilder.ToGeometry();
                    }
                });
                polygon = GeometryEngine.Instance.SimplifyAsFeature(square, false) as Polygon;//clean up geometry
            }
            #endregion

            // The active map and current template are read here, before the work moves into
            // QueuedTask.
            Map map = MapView.Active.Map;
            EditingFeatureTemplate currentTemplate = EditingTemplate.Current as EditingFeatureTemplate;

            return await QueuedTask.Run(async () =>
            {
                return await OnFinishForIrregularPolygons(map, currentTemplate, polygon);
            });

        }

        /// <summary>
        /// Measures the shape, chooses the output geometry and template, assembles the attributes
        /// and executes one EditOperation; runs on the QueuedTask thread via CreateStructure.
        /// </summary>
        private async Task<StructureResult> OnFinishForIrregularPolygons(Map map, EditingFeatureTemplate currentTemplate, Geometry geometry)
        {
            // ArgumentNullException derives from ArgumentException, so this is logged by
            // OnSketchCompleteAsync instead of escaping.
            if (currentTemplate == null)
            {
                throw new ArgumentNullException("Current EditingTemplate is null");
            }

            //the geometry must be projected to a custom UTM spatial reference so that the calculations are accurate as a WGS84 spatial reference which uses decimal degrees.
            Geometry newGeometry = geometry;

            MapPoint inputCentroid;
            // Shapes with fewer than four points use the centroid of their envelope instead of the
            // geometry's own centroid; GetFinalGeometry applies the same rule.
            if (geometry.PointCount < 4)
            {
                inputCentroid = GeometryEngine.Instance.Centroid(geometry.Extent);
            }
            else
            {
                inputCentroid = GeometryEngine.Instance.Centroid(geometry);
            }
            // When no UTM reference is returned, the measurements below are taken in the input's
            // own units without reprojection.
            SpatialReference utmSpatialRefernce = GeometryUtilities.GetUTMSR(inputCentroid);
            if (utmSpatialRefernce != null)
            {
                newGeometry = GeometryEngine.Instance.Project(geometry, utmSpatialRefernce);
            }

            double angle = 0;
            double length,
                width,
                area;
            // All four outputs stay 0 if the bounding-rectangle calculation fails; the angle is
            // also 0 when there is no current template layer.
            CalculateMetrics(newGeometry as Polygon, out length, out width, out area, out angle);

            // Unknown only arises when the area falls outside every configured band and
            // AlwaysCreate is off; nothing is written then.
            var geomType = GetWhichGeometryToMake(area);
            if (geomType == GeometryType.Unknown)
            {
                return new StructureResult(null, 0, 0, 0, 0) { Error = "Always create is false no geometry created based on properties defined.", Success = false };
            }
            // Polygon output keeps the current template, while point and line output look up the
            // templates named in the settings.
            EditingFeatureTemplate targetTemplate = await GetTemplateAsync(map, geomType, currentTemplate);
            if (targetTemplate == null)
            {
                throw new ArgumentNullException(string.Format("EditingTemplate for geometry type {0} not found", Enum.GetName(typeof(GeometryType), geomType)));
            }
            // Z comes from the first vertex of the unprojected geometry and is 0 for sketches
            // without Z.
            double geometryZ = 0;
            if (geometry.HasZ)
            {
                geometryZ = GetGeometryZ(geometry);
            }
            // Point output becomes the centroid, line output the stored center line, and polygon
            // output the projected geometry.
            Geometry geom = await GetFinalGeometry(geomType, newGeometry, geometryZ);

            var attributes = new Dictionary<string, object>();

            var op = new EditOperation();
            op.Name = "create structure feature";

            var featureLayer = targetTemplate.MapMember as FeatureLayer;
            FeatureClassDefinition targetLayerDefn = featureLayer.GetFeatureClass().GetDefinition();
            string shapeFieldName = targetLayerDefn.GetShapeField();
            // The shape goes in first, under the layer's shape field name.
            attributes.Add(shapeFieldName, geom);

            var targetTemplateFields = targetLayerDefn.GetFields();

            //areaField(s)
            var fieldNameList = GetFieldNameList(CurrentSettings.AreaFields);
            // Each configured name must match an editable field that is not an ObjectID or
            // GlobalID field; Dictionary.Add throws ArgumentException if one name is listed for
            // two measurements, which ends the method before anything is created.
            UpdateFieldValue(attributes, targetTemplateFields, fieldNameList, area);

            //lengthField(s)
            fieldNameList = GetFieldNameList(CurrentSettings.LengthFields);
            UpdateFieldValue(attributes, targetTemplateFields, fieldNameList, length);
            //widthField
            fieldNameList = GetFieldNameList(CurrentSettings.WidthFields);
            UpdateFieldValue(attributes, targetTemplateFields, fieldNameList, width);
            //angle of orientation field
            fieldNameList = GetFieldNameList(CurrentSettings.AOOFields);
            UpdateFieldValue(attributes, targetTemplateFields, fieldNameList, angle);

            //axis range height field
            if (geometry.HasZ)
            {
                // Both name lists get the same Z value; a name already filled from the settings
                // lists would throw on Add.
                UpdateFieldValue(attributes, targetTemplateFields, m_fieldNameZVHList, geometryZ);
                UpdateFieldValue(attributes, targetTemplateFields, m_fieldNameHeightList, geometryZ);
            }
            // The result is built before the edit runs; Success and Error are set from the
            // operation below.
            var result = new StructureResult(geom, length, width, area, geometryZ);

            // Templates are compared by name: the same template contributes its own inspector
            // values, while a different target also inherits the values the user changed on the
            // current template.
            if (targetTemplate.Name == currentTemplate.Name)
            {
                PopulateFields(attributes, currentTemplate);
            }
            else
            {
                PopulateDefaultFields(attributes, currentTemplate, targetTemplate);
            }

            // The measured values and the shape were added first, and both populate methods skip
            // keys already present, so template values never overwrite them.
            op.Create(targetTemplate.Layer, attributes);
            result.Success = await op.ExecuteAsync();
            // On failure the operation's message is passed back in Error.
            if (!result.Success)
            {
                result.Error = op.ErrorMessage;
            }
            return result;
        }

        /// <summary>
        /// Splits a comma-separated list after trimming only the whole string, so 'AREA, LEN' gives
        /// 'AREA' and ' LEN', and the second will not match a field name; blank input gives an
        /// empty list.
        /// </summary>
        private List<string> GetFieldNameList(string areaFields)
        {
            if (string.IsNullOrWhiteSpace(areaFields))
                return new List<string>();
            return areaFields.Trim().Split(',').ToList();
        }
        /// <summary>
        /// Copies the template inspector's editable, non-system, non-null values for fields not yet
        /// set.
        /// </summary>
        private void PopulateFields(
            Dictionary<string, object> attributes, EditingFeatureTemplate template)
        {
            if ((template == null) || (template.Inspector == null) || attributes == null)
            {
                return;
            }

            var attrList = template.Inspector.ToList();
            foreach (var attribute in attrList)
            {
                if (attribute.IsEditable && !attribute.IsSystemField && !attributes.ContainsKey(attribute.FieldName))
                {
                    if (attribute.CurrentValue != null)
                    {
                        attributes.Add(attribute.FieldName, attribute.CurrentValue);
                    }
                }
            }
        }
        /// <summary>
        /// Builds attributes for a target template that differs from the current one in two passes,
        /// each skipping keys already present.
        /// </summary>
        private void PopulateDefaultFields(Dictionary<string, object> attributes, EditingFeatureTemplate currentTemplate, EditingFeatureTemplate targetTemplate)
        {
            if ((currentTemplate == null) || (targetTemplate == null) || attributes == null)
            {
                return;
            }

            if (currentTemplate.Inspector != null)
            {
                // Target inspector fields are indexed by name so that only fields the target has
                // are copied from the current template.
                Dictionary<string, Attribute> targetTemplateFields = targetTemplate.Inspector != null ?
                                targetTemplate.Inspector.ToDictionary(a => a.FieldName) : new Dictionary<string, Attribute>();

                // First pass: values the user changed on the current template, when the target has
                // the field and it is editable and non-system.
                var dirtyFields = currentTemplate.Inspector.Where(a => a.IsDirty);
                foreach (var dirtyField in dirtyFields)
                {
                    if (targetTemplateFields.ContainsKey(dirtyField.FieldName))
                    {
                        if (dirtyField.IsEditable && !dirtyField.IsSystemField && !attributes.ContainsKey(dirtyField.FieldName))
                        {
                            attributes.Add(dirtyField.FieldName, dirtyField.CurrentValue);
                        }
                    }
                }
            }

            // Second pass: the target's own current value, or its default when the current value
            // is DBNull; when both are DBNull the field is left out.
            if (targetTemplate.Inspector != null)
            {
                var attrList = targetTemplate.Inspector.ToList();
                foreach (var attribute in attrList)
                {
                    if (attribute.IsEditable && !attribute.IsSystemField && !attributes.ContainsKey(attribute.FieldName))
                    {
                        if (attribute.CurrentValue.GetType() != typeof(DBNull))
                        {
                            attributes.Add(attribute.FieldName, attribute.CurrentValue);
                        }
                        else if (attribute.DefaultValue.GetType() != typeof(DBNull))
                        {
                            attributes.Add(attribute.FieldName, attribute.DefaultValue);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the value once for each listed name that matches an editable field of the target
        /// class other than ObjectID and GlobalID; unmatched names are ignored, and matching is
        /// exact, case-sensitive string equality.
        /// </summary>
        private void UpdateFieldValue(Dictionary<string, object> attributes, IReadOnlyList<Field> readOnlyListFields, List<string> fieldNameList, double value)
        {
            foreach (string attributeName in fieldNameList)
            {
                if (readOnlyListFields.Any(a => a.Name == attributeName && a.IsEditable && a.FieldType != FieldType.GlobalID && a.FieldType != FieldType.OID))
                {
                    attributes.Add(attributeName, value);
                }
            }
        }
        /// <summary>
        /// Returns the Z of a point, or of the first vertex of a line or polygon; other geometry
        /// types give 0.
        /// </summary>
        private double GetGeometryZ(Geometry geometry)
        {
            if (geometry is MapPoint)
            {
                return (geometry as MapPoint).Z;
            }
            else if (geometry is Polyline)
            {
                return (geometry as Polyline).Points[0].Z;
            }
            else if (geometry is Polygon)
            {
                return (geometry as Polygon).Points[0].Z;
            }
            return 0;
        }
        /// <summary>
        /// Turns the measured shape into what is stored for the chosen geometry type.
        /// </summary>
        private async Task<Geometry> GetFinalGeometry(GeometryType geomType, Geometry geometry, double z)
        {
            if (geomType == GeometryType.Point)
            {
                MapPoint centroid;
                if (geometry.PointCount < 4)
                {
                    centroid = GeometryEngine.Instance.Centroid(geometry.Extent);
                }
                else
                {
                    centroid = GeometryEngine.Instance.Centroid(geometry);
                }
                // Z handling follows the editor's elevation capture mode: a constant, a surface
                // lookup, or the sketch's first-vertex Z.
                if (geometry.HasZ)
                {
                    switch (ElevationCapturing.CaptureMode)
                    {
                        case ElevationCaptureMode.Constant:
                            centroid = MapPointBuilder.CreateMapPoint(centroid.X, centroid.Y, ElevationCapturing.ElevationConstantValue, centroid.SpatialReference);
                            break;
                        case ElevationCaptureMode.SpecificSurface:
                            var id = ElevationCapturing.ElevationSurfaceID;
                            var surfaces = await ElevationCapturing.QueryElevationSurfacesAsync();
                            var surface = surfaces.FirstOrDefault(s => s.ID == id);
                            var result = await MapView.Active.Map.GetZsFromSurfaceAsync(centroid, surface.Name);
                            // A surface query that does not return Ok falls back to the sketch Z
                            // at the centroid position.
                            centroid = result.Status == SurfaceZsResultStatus.Ok ? result.Geometry as MapPoint : MapPointBuilder.CreateMapPoint(centroid.X, centroid.Y, z, centroid.SpatialReference);
                            break;
                        default:
                            centroid = MapPointBuilder.CreateMapPoint(centroid.X, centroid.Y, z, centroid.SpatialReference);
                            break;
                    }
                }
                return centroid;
            }
            else if (geomType == GeometryType.Polyline && m_centerLine != null)
            {
                return PolylineBuilder.CreatePolyline(m_centerLine, m_centerLine.SpatialReference);
            }
            else
            {
                // Polygon output is the geometry projected for measurement, in the UTM reference
                // when one was found.
                return geometry;
            }
        }

        /// <summary>
        /// Point and line templates come from the layer URI and template name in the settings,
        /// while polygon output keeps the default template. With AlwaysCreate on, a failed lookup
        /// falls back to the default; with it off, null is returned and the caller throws.
        /// </summary>
        private async Task<EditingFeatureTemplate> GetTemplateAsync(Map map, GeometryType geomType, EditingFeatureTemplate defaultTemplate = null)
        {
            EditingFeatureTemplate template = defaultTemplate;
            
            if (geomType == GeometryType.Point)
            {
                template = await GetEditingFeatureTemplateByName(map, CurrentSettings.SelectedPointEditingTemplateName, CurrentSettings.SelectedPointTemplateLayerURI);
                
            }
            else if (geomType == GeometryType.Polyline)
            {
                template = await GetEditingFeatureTemplateByName(map, CurrentSettings.SelectedLineEditingTemplateName, CurrentSettings.SelectedLineTemplateLayerURI);
            }
            if (CurrentSettings.AlwaysCreate)
            {
                if (template==null)
                {
                    template = defaultTemplate;
                }
            }
            return template;
        }

        /// <summary>
        /// Searches the map recursively for the layer by URI on the QueuedTask thread; a missing
        /// layer or a template that is not an editing feature template yields null.
        /// </summary>
        private async Task<EditingFeatureTemplate> GetEditingFeatureTemplateByName(Map map, string templateName, string layerUri)
        {
            EditingFeatureTemplate template = null;

            await QueuedTask.Run(() =>
            {
                Layer layer = map.FindLayer(layerUri, true);
                if (layer != null)
                {
                    template = layer.GetTemplate(templateName) as EditingFeatureTemplate;
                }
            });
            return template;
        }
        /// <summary>
        /// Measures the polygon with a minimum-area bounding rectangle; length and width come from
        /// the calculator, and area is the absolute polygon area in the polygon's units.
        /// </summary>
        private void CalculateMetrics(Polygon polygon, out double length, out double width, out double area, out double angle)
        {
            length = 0;
            width = 0;
            area = 0;
            angle = 0;
            MBRCalculator mbrCalculator = new MBRCalculator();
            mbrCalculator.InputPolygon = polygon;
            mbrCalculator.MBRCalculatorType = MBRCalculator.enumRectangleType.MinArea;
            // If the calculator fails, all outputs stay 0 and m_centerLine keeps its earlier
            // value.
            if (!mbrCalculator.Execute())
            {
                return;
            }
            // The orientation step needs the current template's layer, because the rectangle is
            // projected into that layer's reference before the center line is taken.
            if (CurrentTemplate != null && CurrentTemplate.Layer != null)
            {
                Polygon targetpoly = GeometryEngine.Instance.Project(mbrCalculator.MBRPolygon, CurrentTemplate.Layer.GetSpatialReference()) as Polygon;
                // The two shorter opposite edges are joined. Example: edges of 20, 8, 20, 8 have
                // edge 0 longer, so edges 1 and 3 are used and the center line runs along the
                // 20-long sides.
                if (targetpoly.Parts[0][0].Length > targetpoly.Parts[0][1].Length)
                {
                    m_centerLine = GetCenterLine(targetpoly.Parts[0][1], targetpoly.Parts[0][3]);
                }
                else
                {
                    m_centerLine = GetCenterLine(targetpoly.Parts[0][0], targetpoly.Parts[0][2]);
                }
                // The segment angle in radians is converted to degrees, then to a bearing.
                angle = AngularUnit.Radians.ConvertTo(m_centerLine.Angle, AngularUnit.Degrees);

                angle = GetAngleInDegrees360(angle);
                // Rounding can give 360, for example from 359.6, which is stored as 359 so values
                // stay within 0 to 359.
                angle = Math.Round(angle, 0);
                if (angle >= 360)
                {
                    angle = 359;
                }
            }
            length = mbrCalculator.MBRLength;
            width = mbrCalculator.MBRWidth;
            area = Math.Abs(polygon.Area);
        }
        /// <summary>
        /// Converts an angle measured counter-clockwise from the positive X axis into one measured
        /// clockwise from the positive Y axis. Examples: 30 gives 60, 120 gives 330, and -30 gives
        /// 120.
        /// </summary>
        private double GetAngleInDegrees360(double angle)
        {
            double angleDegrees = 0;

            if (angle < 0)
            {
                angleDegrees = Math.Abs(angle) + 90;
            }
            else if (angle <= 90)
            {
                angleDegrees = 90 - angle;
            }
            else
            {
                angleDegrees = 450 - angle;
            }
            return angleDegrees;
        }
        /// <summary>
        /// Returns a segment from the midpoint of segment1 to the midpoint of segment2, each found
        /// at ratio 0.5 along its segment; the builder is emptied and reused for the second
        /// midpoint.
        /// </summary>
        private LineSegment GetCenterLine(Segment segment1, Segment segment2)
        {
            using (PolylineBuilder polylineBuilder = new PolylineBuilder(segment1))
            {
                polylineBuilder.HasID = segment1.EndPoint.HasID;
                polylineBuilder.HasM = segment1.EndPoint.HasM;
                polylineBuilder.HasZ = segment1.EndPoint.HasZ;
                MapPoint pnt1 = GeometryEngine.Instance.MovePointAlongLine(polylineBuilder.ToGeometry(), 0.5, true, 0, SegmentExtension.NoExtension);
                polylineBuilder.SetEmpty();

                polylineBuilder.AddSegment(segment2);
                MapPoint pnt2 = GeometryEngine.Instance.MovePointAlongLine(polylineBuilder.ToGeometry(), 0.5, true, 0, SegmentExtension.NoExtension);
                return LineBuilder.CreateLineSegment(pnt1, pnt2);
            }
        }
        private GeometryType GetWhichGeometryToMake(double area)
        {
            GeometryType geomType = GeometryType.Polygon;
            double doubleArea = GetAreaInSettingsUnits(area);
            if (doubleArea < PointAreaLessThan)
            {
                geomType = GeometryType.Point;
            }
            else if (doubleArea >= PolygonAreaGreaterThan)
            {
                geomType = GeometryType.Polygon;
            }
            else if (doubleArea >= LineAreaGreaterThan && doubleArea < LineAreaLessThan)
            {
                geomType = GeometryType.Polyline;
            }
            else if (!CurrentSettings.AlwaysCreate)
            {
                geomType = GeometryType.Unknown;
            }
            return geomType;
        }
        /// <summary>
        /// Divides the area, taken as square meters, by the square meters per unit of the
        /// configured unit; for example 25000 with Hectares gives 2.5. Unrecognised unit strings
        /// leave the divisor at 1.
        /// </summary>
        private double GetAreaInSettingsUnits(double area)
        {
            double val = 1;//square meters
            switch (CurrentSettings.UnitsOfMeasure)
            {
                case "Acres":
                    val = AreaUnit.Acres.SquareMetersPerUnit;
                    break;
                case "Ares":
                    val = AreaUnit.Ares.SquareMetersPerUnit;
                    break;
                case "Centimeters":
                    val = AreaUnit.SquareCentimeters.SquareMetersPerUnit;
                    break;
                case "Decimeters":
                    val = AreaUnit.SquareDecimeters.SquareMetersPerUnit;
                    break;
                case "Feet":
                    val = AreaUnit.SquareFeet.SquareMetersPerUnit;
                    break;
                case "Hectares":
                    val = AreaUnit.Hectares.SquareMetersPerUnit;
                    break;
                case "Inches":
                    val = AreaUnit.SquareInches.SquareMetersPerUnit;
                    break;
                case "Kilometers":
                    val = AreaUnit.SquareKilometers.SquareMetersPerUnit;
                    break;
                case "Miles":
                    val = AreaUnit.SquareMiles.SquareMetersPerUnit;
                    break;
                case "Milimeters":
                    val = AreaUnit.SquareMillimeters.SquareMetersPerUnit;
                    break;
                case "Yards":
                    val = AreaUnit.SquareYards.SquareMetersPerUnit;
                    break;
                default:
                    break;
            }
            return area / val;
        }
        /// <summary>
        /// Builds two replacement segments ending at pStart: the line through the last segment is
        /// intersected with a line through pStart perpendicular to the first segment.
        /// </summary>
        private async Task<List<LineSegment>> ParAndPerpSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegs = new List<LineSegment>();

            MapPoint pFinish = lastSegment.EndPoint;
            MapPoint pPrevious = lastSegment.StartPoint;
            MapPoint pStart = firstSegment.StartPoint;
            MapPoint pBack = firstSegment.EndPoint;
            double dX1 = pFinish.X - pPrevious.X;
            double dY1 = pFinish.Y - pPrevious.Y;
            double newX = 0;
            double newY = 0;

            // For an axis-aligned last segment, the corner takes one coordinate from pFinish and
            // one from pStart instead of using slopes.
            if (dX1 == 0)
            {
                newX = pFinish.X;
                newY = pStart.Y;
            }
            else if (dY1 == 0)
            {
                newX = pStart.X;
                newY = pFinish.Y;
            }
            else
            {
                //Road data baseline equation Y = m1 * X + c1.
                double m1 = dY1 / dX1;
                double c1 = pFinish.Y - m1 * pFinish.X;

                //A line running perpendicular to the base line equation Y = m2 * X + c2
                double dX2 = pStart.X - pBack.X;
                double dY2 = pStart.Y - pBack.Y;
                // Negative reciprocal of the first segment's slope; a horizontal first segment
                // (dY2 of 0) makes this infinite.
                double m2 = -dX2 / dY2;
                double c2 = pStart.Y - m2 * pStart.X;

                //Calculate intersection (newX,newY)
                newX = (c2 - c1) / (m1 - m2);
                newY = m2 * newX + c2;
            }
            MapPoint newPoint = await QueuedTask.Run(() =>
            {
                // The new point is built from pStart so it carries pStart's attribute flags and
                // spatial reference, then X and Y are overridden.
                using (MapPointBuilder mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint(pStart)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });
            // Segments are returned only when VectorTest accepts the new corner relative to the
            // first segment; otherwise the list is empty.
            if (VectorTest(pBack, pStart, newPoint))
            {
                LineSegment l1 = null;
                LineSegment l2 = null;
                await QueuedTask.Run(() =>
                {
                    // The first segment runs from pPrevious, taking the place of the last drawn
                    // segment, and the second runs from the new corner back to pStart.
                    using (LineBuilder l1Builder = new LineBuilder(LineBuilder.CreateLineSegment(pPrevious, newPoint)))
                    {
                        l1 = l1Builder.ToSegment();
                        l1Builder.SetCoords(newPoint, pStart);
                        l2 = l1Builder.ToSegment();
                    }
                });
                lineSegs.Add(l1);
                lineSegs.Add(l2);
            }
            return lineSegs;
        }

        /// <summary>
        /// Completes a parallelogram: a line through pStart parallel to the last segment meets a
        /// line through pFinish parallel to the first segment.
        /// </summary>
        private async Task<List<LineSegment>> PerpendicularSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegs = new List<LineSegment>();

            MapPoint pFinish = lastSegment.EndPoint;
            MapPoint pPrevious = lastSegment.StartPoint;
            MapPoint pStart = firstSegment.StartPoint;
            MapPoint pBack = firstSegment.EndPoint;
            double dX1 = pFinish.X - pPrevious.X;
            double dY1 = pFinish.Y - pPrevious.Y;
            double newX = 0;
            double newY = 0;

            if (dX1 == 0)
            {
                newX = pStart.X;
                newY = pFinish.Y;
            }
            else if (dY1 == 0)
            {
                newX = pFinish.X;
                newY = pStart.Y;
            }
            else
            {
                //Road data baseline equation Y = m1 * X + c1.
                double m1 = dY1 / dX1;
                double c1 = pStart.Y - m1 * pStart.X;

                //A line running perpendicular to the base line equation Y = m2 * X + c2
                double dX2 = pStart.X - pBack.X;
                double dY2 = pStart.Y - pBack.Y;
                double m2 = dY2 / dX2;
                // For a vertical first segment, dX2 is replaced by 1e-8 so the slope is very steep
                // but finite.
                if (double.IsInfinity(m2))
                {
                    m2 = dY2 / 0.00000001;
                }
                double c2 = pFinish.Y - m2 * pFinish.X;

                //Calculate intersection (newX,newY)
                newX = (c2 - c1) / (m1 - m2);
                newY = m2 * newX + c2;
            }
            MapPoint newPoint = await QueuedTask.Run(() =>
            {
                using (MapPointBuilder mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint(pStart)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });
            LineSegment l1 = null;
            LineSegment l2 = null;
            // Unlike the other two segment builders, this returns null rather than an empty list
            // when the corner has a NaN coordinate.
            if (double.IsNaN(newPoint.X) || double.IsNaN(newPoint.Y))
            {
                return null;
            }
            await QueuedTask.Run(() =>
            {
                // The segments run from pFinish to the corner, then from the corner to pStart.
                using (LineBuilder l1Builder = new LineBuilder(LineBuilder.CreateLineSegment(pFinish, newPoint)))
                {
                    l1 = l1Builder.ToSegment();
                    l1Builder.SetCoords(newPoint, pStart);
                    l2 = l1Builder.ToSegment();
                }
            });
            lineSegs.Add(l1);
            lineSegs.Add(l2);
            return lineSegs;
        }
        /// <summary>
        /// Extends the last segment's line through pFinish and the first segment's line through
        /// pStart to their intersection, then returns pFinish to corner and corner to pStart if
        /// VectorTest accepts the corner.
        /// </summary>
        private async Task<List<LineSegment>> ParallelSegmentsAsync(LineSegment firstSegment, LineSegment lastSegment)
        {
            List<LineSegment> lineSegs = new List<LineSegment>();

            MapPoint pFinish = lastSegment.EndPoint;
            MapPoint pPrevious = lastSegment.StartPoint;
            MapPoint pStart = firstSegment.StartPoint;
            MapPoint pBack = firstSegment.EndPoint;
            double dX1 = pFinish.X - pPrevious.X;
            double dY1 = pFinish.Y - pPrevious.Y;
            double newX = 0;
            double newY = 0;

            if (dX1 == 0)
            {
                newX = pFinish.X;
                newY = pStart.Y;
            }
            else if (dY1 == 0)
            {
                newX = pStart.X;
                newY = pFinish.Y;
            }
            else
            {
                //Road data baseline equation Y = m1 * X + c1.
                double m1 = dY1 / dX1;
                double c1 = pFinish.Y - m1 * pFinish.X;

                //A line running perpendicular to the base line equation Y = m2 * X + c2
                double dX2 = pStart.X - pBack.X;
                double dY2 = pStart.Y - pBack.Y;
                double m2 = dY2 / dX2;
                double c2 = pStart.Y - m2 * pStart.X;

                //Calculate intersection (newX,newY)
                newX = (c2 - c1) / (m1 - m2);
                newY = m2 * newX + c2;
            }
            MapPoint newPoint = await QueuedTask.Run(() =>
            {
                using (MapPointBuilder mapPointBuilder = new MapPointBuilder(MapPointBuilder.CreateMapPoint(pStart)))
                {
                    mapPointBuilder.X = newX;
                    mapPointBuilder.Y = newY;
                    return mapPointBuilder.ToGeometry();
                }
            });
            if (VectorTest(pBack, pStart, newPoint))
            {
                LineSegment l1 = null;
                LineSegment l2 = null;
                await QueuedTask.Run(() =>
                {
                    using (LineBuilder l1Builder = new LineBuilder(LineBuilder.CreateLineSegment(pFinish, newPoint)))
                    {
                        l1 = l1Builder.ToSegment();
                        l1Builder.SetCoords(newPoint, pStart);
                        l2 = l1Builder.ToSegment();
                    }
                });
                lineSegs.Add(l1);
                lineSegs.Add(l2);
            }
            return lineSegs;
        }
        /// <summary>
        /// Compares the vector from t1 to pivot with the vector from t1 to t2 axis by axis; a sign
        /// mismatch in X or Y returns true. Example: pivot (0,0), t1 (1,0), t2 (2,0) gives -1
        /// against +1 in X, so true, while t2 (0.5,0) gives matching signs, so false. A zero on
        /// only one side counts as a mismatch.
        /// </summary>
        private bool VectorTest(MapPoint pivot, MapPoint t1, MapPoint t2)
        {
            double v1 = pivot.X - t1.X;
            double v2 = pivot.Y - t1.Y;
            double v3 = pivot.X - t2.X;
            double v4 = pivot.Y - t2.Y;
            double v7 = v1 - v3;
            double v8 = v2 - v4;
            if (Math.Sign(v1) != Math.Sign(v7) || Math.Sign(v2) != Math.Sign(v8))
            {
                //opposite signs means it is an external triangle
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when slope1 lies closer to the perpendicular of slope2 (its negative reciprocal)
        /// than to slope2 itself. Example: slope1 -0.9 and slope2 1 give differences of 1.9 and
        /// 0.1, so true. A vertical segment yields NaN and the comparison is false.
        /// </summary>
        private bool IsPerpendicular(LineSegment lineSegment1, LineSegment lineSegment2)
        {
            double slope1 = GetSlope(lineSegment1);
            double slope2 = GetSlope(lineSegment2);
            double slope3 = -1 / slope2;
            double slopeDifference = slope1 - slope2;
            double perpendicularSlopeDifference = slope1 - slope3;
            return Math.Abs(slopeDifference) > Math.Abs(perpendicularSlopeDifference);
        }
        /// <summary>
        /// Slope as dy/dx; vertical segments return NaN instead of dividing by zero.
        /// </summary>
        private double GetSlope(LineSegment lineSegment)
        {
            double x = lineSegment.StartPoint.X - lineSegment.EndPoint.X;
            double y = lineSegment.StartPoint.Y - lineSegment.EndPoint.Y;
            if (x == 0)
            {
                return double.NaN;
            }
            return y / x;
        }

        #endregion
    }
}
