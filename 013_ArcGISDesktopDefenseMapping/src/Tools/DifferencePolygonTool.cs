/*
 * Turns a sketched polygon into new features that leave out the polygon features already under it.
 * When the sketch completes, the work moves into QueuedTask, and ExecuteDifferencePolygon asks the
 * active map view for features hit by the sketch, reads the shapes from polygon layers, unions
 * them and subtracts the union from the sketch. ExplodeByOuterRings then splits the remainder into
 * one polygon per outer ring, with IsOuterRing judging ring orientation. A single EditOperation
 * creates one feature per piece from the current editing template, and failures return false, some
 * with a notification.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DefenseMapping.Resources;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.DefenseMapping.Tools
{
	internal sealed class DifferencePolygonTool : MapTool
	{
		public DifferencePolygonTool()
		{
			// Map output mode makes the completed sketch arrive in map coordinates rather than
			// screen coordinates.
			IsSketchTool = true;
			SketchType = SketchGeometryType.Polygon;
			SketchOutputMode = SketchOutputMode.Map;
		}

		protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
		{
			// MapView.Active is read before entering QueuedTask and passed in, so the work uses
			// the view that was active when the sketch finished.
			MapView mapView = MapView.Active;

			return QueuedTask.Run(() =>
			{
				return ExecuteDifferencePolygon(mapView, geometry);
			});
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Re-evaluated on every update, so the tool follows the licensing state, and the
			// unlicensed tooltip is set whenever the tool is disabled.
			Enabled = DefenseMappingModule.IsLicensed;
			if (!Enabled)
				Utils.SetUnlicensedTooltip(ID, true);
		}

		protected override Task OnToolActivateAsync(bool hasMapViewChanged)
		{
			return base.OnToolActivateAsync(hasMapViewChanged);
		}

		/// <summary>
		/// Runs synchronously inside the QueuedTask.Run call and wraps its outcome with
		/// Task.FromResult; null geometry returns false at once.
		/// </summary>
		internal Task<bool> ExecuteDifferencePolygon(MapView mapView, Geometry geometry)
		{
			if (geometry == null)
				return Task.FromResult(false);

			try
			{
				// Each sketch vertex goes through mapView.TaldaFenClient, and the returned X and Y
				// values form clipPoly, which has no spatial reference and serves only as the
				// query shape for mapView.GetFeatures.
				var pointList = new List<Coordinate2D>(geometry.PointCount);

				var poly = geometry as Polygon;

				foreach (var pt in poly.Points)
				{
					var sPt = mapView.TaldaFenClient(pt);
					pointList.Add(new Coordinate2D(sPt.X, sPt.Y));
				}

				var clipPoly = PolygonBuilder.CreatePolygon(pointList, null);

				// GetFeatures pairs each layer with its object IDs; only layers whose ShapeType is
				// mitaDorType.mitaDorPolygon are kept, and the list capacity is their total ID
				// count.
				var layerWithOIDs = mapView.GetFeatures(clipPoly).Where(kvp => kvp.Key.ShapeType == mitaDorType.mitaDorPolygon);
				var intersectGeoms = new List<Geometry>(layerWithOIDs.Sum(kvp => kvp.Value.Count));
				foreach (var layerWithOID in layerWithOIDs)
				{
					using (var featClass = layerWithOID.Key.GetTable() as FeatureClass)
					{
						if (featClass == null) continue;
						using (var fcDef = featClass.GetDefinition())
						{
							// Fetches only the shape field of the listed features; with IDs 3, 7
							// and 12 and an ID field named OBJECTID, the clause is "OBJECTID IN
							// (3,7,12)".
							var qf = new QueryFilter()
							{
								SubFields = fcDef.GetShapeField(),
								WhereClause = $@"{fcDef.GetObjectIDField()} IN ({string.Join(",", layerWithOID.Value)})"
							};
							using (var featCursor = layerWithOID.Key.Search(qf))
							{
								while (featCursor.MoveNext())
								{
									using (var feat = featCursor.Current as Feature)
									{
										var geom = feat.GetShape();
										// Null or empty shapes are skipped so they never reach the
										// union.
										if (geom != null && !geom.IsEmpty)
											intersectGeoms.Add(geom);
									}
								}
							}
						}
					}
				}


				// The original sketch, not clipPoly, is rebuilt in the map's spatial reference and
				// is the base of the difference; when no features were found it is created
				// unchanged.
				var sketchGeom = PolygonBuilder.CreatePolygon(geometry as Polygon,
					mapView.Map.SpatialReference);

				if (intersectGeoms.Count > 0)
				{
					//Get a geometry for the features of interest
					var intersectGeometry = GeometryEngine.Instance.Union(intersectGeoms);
					// An empty union returns false without a notification, unlike an empty
					// difference below.
					if (intersectGeometry == null || intersectGeometry.IsEmpty)
					{
						return Task.FromResult(false);
					}

					//project to the sketch geometry's spatial reference as it may have changed
					intersectGeometry = GeometryEngine.Instance.Project(intersectGeometry, sketchGeom.SpatialReference);

					//subtract the intersection geometry from the sketch
					sketchGeom = GeometryEngine.Instance.Difference(sketchGeom, intersectGeometry) as Polygon;
					// The as cast gives null when the difference is not a Polygon, so that case is
					// reported like an empty result.
					if (sketchGeom == null || sketchGeom.IsEmpty)
					{
						FrameworkApplication.AddNotification(new Notification()
						{
							Message = DefenseMappingRes.OperationFailed,
							Title = DefenseMappingRes.DifferencePolygonEditOperation
						});
						return Task.FromResult(false);
					}
				}

                //Explode any holes in the result and create new polygone features
			    var geometries = ExplodeByOuterRings(sketchGeom);
                // All pieces go into one EditOperation, so they are applied and undone together.
                var op = new EditOperation() { Name = DefenseMappingRes.DifferencePolygonEditOperation };
                foreach (var geom in geometries)
                    op.Create(EditingTemplate.Current, geom);
                return Task.FromResult(op.Execute());
			}
			catch (Exception ex)
			{
				// Any exception in the steps above is shown as a notification carrying its
				// message, and the method then returns false.
				FrameworkApplication.AddNotification(new Notification()
				{
					Message = ex.Message,
					Title = DefenseMappingRes.DifferencePolygonEditOperation
				});
			}
			return Task.FromResult(false);
        }

        /// <summary>
        /// Explode of a polygon by Outer Rings
        /// Walk the parts in order.  
        /// When you find an outer ring - new part - add the previous part with its inner rings to the output
        /// When you find an inner ring - add it to the current part
	    /// at the end add the final part to the output
        /// </summary>
        private IEnumerable<Geometry> ExplodeByOuterRings(Geometry inputGeometry)
        {
            // Null, empty or non-polygon input yields an empty list, so no features are queued.
            var res = new List<Geometry>();
            if (inputGeometry == null || inputGeometry.IsEmpty || inputGeometry.GeometryType != GeometryType.Polygon)
                return res;

            var poly = inputGeometry as Polygon;
            PolygonBuilder pb = null;

            try
            {
                foreach (var part in poly.Parts)
                {
                    // Inner rings met before the first outer ring have no builder to join and are
                    // dropped.
                    if (IsOuterRing(part))
                    {
                        if (pb != null)
                        {
                            res.Add(pb.ToGeometry());
                            pb.Dispose();
                        }
                        pb = new PolygonBuilder(PolygonBuilder.CreatePolygon(part, inputGeometry.SpatialReference));
                    }
                    else if (pb != null)
                        pb.AddPart(part);
                }
                if (pb != null)
                {
                    res.Add(pb.ToGeometry());
                    pb.Dispose();
                    // pb is cleared after this dispose so the finally block does not dispose it
                    // again; that block acts only when an exception leaves a builder open.
                    pb = null;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (pb != null)
                    pb.Dispose();
            }
            return res;
        }

	    private bool IsOuterRing (ReadOnlySegmentCollection ring)
	    {
	        // Each segment adds its start and end, so every vertex appears twice in a row; equal
	        // neighbours add x*y - x*y = 0, leaving the shoelace sum of twice the signed area.
	        var segSums = new List<Coordinate2D>(ring.Count*2);
	        foreach (var seg in ring)
	        {
	            segSums.Add(seg.StartCoordinate);
                segSums.Add(seg.EndCoordinate);
	        }


            // Find the determinant of the polygon represented by the Coordinates<lat,lng>.
            double determinant = 0;
            var lastIndex = segSums.Count - 1;
            for (int i = 0; i < lastIndex; i++)
            {
                double x1 = segSums[i].X;
                double y1 = segSums[i].Y;
                double x2, y2;
                // The last pair uses index 0 instead of the final entry, which for a closed ring
                // equals the first start, so the sum is the same. For example, the clockwise
                // square (0,0),(0,1),(1,1),(1,0) gives two terms of -1, a sum of -2, so it counts
                // as outer.
                if (i == lastIndex - 1)
                {
                    x2 = segSums[0].X;
                    y2 = segSums[0].Y;
                }
                else
                {
                    x2 = segSums[i + 1].X;
                    y2 = segSums[i + 1].Y;
                }
                determinant += (x1*y2) - (x2*y1);
            }
            // If the determinant is less than zero the polygon is clockwise, 
            // otherwise it is counter clockwise.
            return determinant < 0;
	    }
	}
}
