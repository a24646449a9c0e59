/*
 * Turns a rectangle sketched on the map into new polygon features that cover only the parts of the
 * rectangle not already covered by visible polygon features. When the sketch completes, the
 * geometry goes to the map's worker thread. There it is used to find polygon-layer features, whose
 * shapes are merged and subtracted from the rectangle. The remainder is split into one polygon per
 * outer ring, with its holes, and each piece is created with the current editing template in a
 * single edit operation. Ring orientation is tested with a signed-area sum over the segment
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
    /// <seealso cref="ArcGIS.Desktop.Mapping.MapTool" />
    internal sealed class DifferencePolygonTool : MapTool
    {
        /// <summary>
        /// Sketches a rectangle in map coordinates with snapping on, and turns off vertex editing
        /// while sketching so the completed rectangle reaches OnSketchCompleteAsync as drawn.
        /// </summary>
        public DifferencePolygonTool()
        {
            IsSketchTool = true;
            SketchType = SketchGeometryType.Rectangle;
            SketchOutputMode = SketchOutputMode.Map;
            UseSnapping = true;
            this.SetVertexEditingWhileSketchingOverride(EditingOptionOverride.Disable);
        }

        /// <summary>
        /// Called when [sketch complete asynchronous].
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns></returns>
        protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            // The active view is read on the calling thread before the work is queued, and that
            // captured view is handed to the queued difference step.
            MapView mapView = MapView.Active;
            return QueuedTask.Run(() =>
            {
                return ExecuteDifferencePolygon(mapView, geometry);
            });
        }

        /// <summary>
        /// Called when if the state of this instance is updated.
        /// </summary>
        protected override void OnUpdate()
        {
            // The tool is usable only when the module is licensed and the current template is a
            // row template; an unlicensed state also sets the unlicensed tooltip.
            base.OnUpdate();
            Enabled = DefenseMappingModule.IsLicensed;
            if (!Enabled)
                Utils.SetUnlicensedTooltip(ID, true);

            if (EditingTemplate.Current is not EditingRowTemplate)
            {
                Enabled = false;
            }
        }

        protected override Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            return base.OnToolActivateAsync(hasMapViewChanged);
        }


        /// <summary>
        /// Executes the difference polygon.
        /// </summary>
        /// <param name="mapView">The map view.</param>
        /// <param name="geometry">The geometry.</param>
        /// <returns></returns>
        internal Task<bool> ExecuteDifferencePolygon(MapView mapView, Geometry geometry)
        {
            // A null sketch ends the operation with false and creates nothing.
            if (geometry is null)
            {
                return Task.FromResult(false);
            }

            try
            {
                // Convert Polygon(geometry) geometry to MapPoint collection
                List<Coordinate2D> coordinate2Ds = new List<Coordinate2D>(geometry.PointCount);
                // Each sketch vertex is passed through mapView.TaldaFenClient and its X and Y are
                // kept. The resulting polygon is used only to look up features, not as the created
                // shape.
                foreach (MapPoint mp in ((Polygon)geometry).Points)
                {
                    Point point = mapView.TaldaFenClient(mp);
                    coordinate2Ds.Add(new Coordinate2D(point.X, point.Y));
                }

                Polygon polygon = PolygonBuilder.CreatePolygon(coordinate2Ds);

                // Keeps only the layers whose ShapeType is mitaDorType.mitaDorPolygon, each paired
                // with the object IDs found under the rectangle.
                var polygonLayerFeaturesItems = mapView.GetFeatures(polygon).ToDictionary<BasicFeatureLayer>().Where(kvp => kvp.Key.ShapeType == mitaDorType.mitaDorPolygon);

                // The capacity is the total ID count across all kept layers, which is the most
                // shapes the loop can add.
                List<Geometry> polygonFeatures = new List<Geometry>(polygonLayerFeaturesItems.Sum(kvp => kvp.Value.Count));
                foreach (var polygonLayerfeatures in polygonLayerFeaturesItems)
                {
                    using FeatureClass? features = polygonLayerfeatures.Key.GetTable() as FeatureClass;
                    if (features is null)
                        continue;

                    using var def = features.GetDefinition();
                    // Fetches only the shape field for the listed IDs. For example, an OID field
                    // named OBJECTID and IDs 4 and 9 give the clause "OBJECTID IN (4,9)".
                    var queryf = new QueryFilter() { SubFields = def.GetShapeField(), WhereClause = $"{def.GetObjectIDField()} IN ({string.Join(",", polygonLayerfeatures.Value)})" };
                    using var cursor = polygonLayerfeatures.Key.Search(queryf);
                    while (cursor.MoveNext())
                    {
                        using Feature sourceFeat = cursor.Current as Feature;
                        // Null or empty shapes are skipped so they do not enter the union.
                        Geometry geo = sourceFeat.GetShape();
                        if (geo != null && !geo.IsEmpty)
                            polygonFeatures.Add(geo);
                    }
                }

                // The created features are built from the original sketch in the map's spatial
                // reference, not from the lookup polygon.
                var inputGeometry = ArcGIS.Core.Geometry.PolygonBuilder.CreatePolygon(geometry as Polygon, mapView.Map.SpatialReference);
                if (polygonFeatures.Count > 0)
                {
                    // All found shapes are merged first, so one difference removes every overlap
                    // at once. If no features were found, this block is skipped and the whole
                    // rectangle is kept.
                    var diffGeo = GeometryEngine.Instance.Union(polygonFeatures);
                    if (diffGeo is null || diffGeo.IsEmpty)
                    {
                        return Task.FromResult(false);
                    }
                    // The union is projected into the rectangle's spatial reference before
                    // subtracting, so both operands share one coordinate system.
                    diffGeo = GeometryEngine.Instance.Project(diffGeo, inputGeometry.SpatialReference);
                    inputGeometry = GeometryEngine.Instance.Difference(inputGeometry, diffGeo) as Polygon;
                    // An empty remainder means the rectangle is fully covered. The user is
                    // notified and nothing is created.
                    if (inputGeometry is null || inputGeometry.IsEmpty)
                    {
                        FrameworkApplication.AddNotification(new Notification() { Message = DefenseMappingRes.OperationFailed, Title = DefenseMappingRes.DifferencePolygonEditOperation, ImageSource = Application.Current.Resources["Difference_Polygon32"] as System.Windows.Media.ImageSource });
                        return Task.FromResult(false);
                    }
                }

                // A remainder with several disjoint areas becomes several features, one per outer
                // ring.
                IEnumerable<Geometry> outputGeometries = ExplodeByOuterRings(inputGeometry);
                var op = new EditOperation() { Name = DefenseMappingRes.DifferencePolygonEditOperation };

                foreach (Geometry geo in outputGeometries)
                {
                    // Every piece is simplified as a feature before creation, and all pieces go
                    // into one operation so they are undone together.
                    op.Create(EditingTemplate.Current, GeometryEngine.Instance.SimplifyAsFeature(geo, true));
                }
                return Task.FromResult(op.Execute());
            }
            catch (Exception exc)
            {
                // Any exception is shown as a notification with its message, and the method then
                // returns false.
                FrameworkApplication.AddNotification(new Notification() { Message = exc.Message, Title = DefenseMappingRes.DifferencePolygonEditOperation, ImageSource = Application.Current.Resources["Difference_Polygon32"] as System.Windows.Media.ImageSource });
            }
            return Task.FromResult(false);
        }


        /// <summary>
        /// Explodes the polygon.
        /// </summary>
        /// <param name="inputGeometry">The input geometry.</param>
        /// <returns></returns>
        private IEnumerable<Geometry> ExplodeByOuterRings(Geometry inputGeometry)
        {
            List<Geometry> geometries = new List<Geometry>();
            // Returns an empty list for null, empty or non-polygon input, so the caller's edit
            // operation gets no creates.
            if (inputGeometry is null || inputGeometry.IsEmpty || inputGeometry.GeometryType !=  GeometryType.Polygon)
            {
                return geometries;
            }

            Polygon plygon = inputGeometry as Polygon;
            PolygonBuilder? polygonBuilder = null;

            try
            {
                // Enumerate parts
                foreach (ReadOnlySegmentCollection part in plygon.Parts)
                {
                    // Ccheck if part is an outer ring
                    if (IsOuterRing(part))
                    {
                        // When a new outer ring starts, the polygon collected so far, with its
                        // holes, is finished and stored before a new builder is started for this
                        // ring.
                        if (polygonBuilder is not null)
                        {
                            // This part is an outer ring.
                            // Finalize and save the previous polygon part
                            geometries.Add(polygonBuilder.ToGeometry());
                            polygonBuilder.Dispose();
                        }

                        // Create a new polygon builder
                        polygonBuilder = new PolygonBuilder(ArcGIS.Core.Geometry.PolygonBuilder.CreatePolygon(part, inputGeometry.SpatialReference));

                    }
                    else
                    {
                        // this part is a hole. If there was a previous polygon start it
                        if (polygonBuilder is not null)
                            polygonBuilder.AddPart(part);

                    }
                }

                // Add the remaining polygon
                if (polygonBuilder is not null)
                {
                    // Stores the last outer ring and its holes. The builder is set to null so the
                    // finally block does not dispose it again.
                    geometries.Add(polygonBuilder.ToGeometry());
                    polygonBuilder.Dispose();
                    polygonBuilder = null;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Dispose of the builder in the event of an exception
                polygonBuilder?.Dispose();
            }

            return geometries;

        }

        /// <summary>
        /// Infeficient way to get the orientation of the polygon.Due to conflict in referring ESRI.ArcGIS.Geometry.AO
        /// </summary>
        /// <param name="ring">The ring.</param>
        /// <returns></returns>
        private bool IsOuterRing(ReadOnlySegmentCollection ring)
        {
            // Each segment adds both its start and end, so joined segments produce repeated
            // points; a repeated pair adds zero to the sum below.
            List<Coordinate2D> coordinate2Ds = new List<Coordinate2D>(ring.Count * 2);
            foreach (var segment in ring)
            {
                coordinate2Ds.Add(segment.StartCoordinate);
                coordinate2Ds.Add(segment.EndCoordinate);
            }

            double retVal = 0;
            // Computes the shoelace sum, which is twice the signed area. For the ring
            // (0,0)→(0,1)→(1,1)→(1,0)→(0,0), the eight points give the nonzero terms -1 and -1, so
            // the sum is -2. That negative, clockwise result counts as an outer ring.
            int noOfCoordinates = coordinate2Ds.Count - 1;
            for (var i = 0; i < noOfCoordinates; i++)
            {
                double x1 = coordinate2Ds[i].X;
                double y1 = coordinate2Ds[i].Y;
                double x2, y2;
                // The last pair wraps to the first stored point, which for a closed ring equals
                // the end of the final segment.
                if (i == noOfCoordinates - 1)
                {
                    x2 = coordinate2Ds[0].X;
                    y2 = coordinate2Ds[0].Y;
                }
                else
                {
                    x2 = coordinate2Ds[i + 1].X;
                    y2 = coordinate2Ds[i + 1].Y;
                }

                retVal += x1 * y2 - x2 * y1;
            }
            // compute the sum x1y2-x2y1
            // for all segments in the ring
            return retVal < 0;
        }
    }
}
