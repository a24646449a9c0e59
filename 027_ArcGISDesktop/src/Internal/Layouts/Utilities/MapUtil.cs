using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Static helpers for moving shapes between a map frame's map space and layout page space and for
  /// fitting a frame camera to an extent.
  /// </summary>
  internal static class MapUtil
  {
    /// <summary>
    /// Return a clone of the specified geometry in the specified spatial reference.
    /// </summary>
    /// <param name="geometry">source geometry to clone</param>
    /// <param name="spatialReference">optional spatial reference, if none provided geometry
    /// will be cloned with the same spatial reference</param>
    /// <returns>a clone geometry in the specified spatial reference</returns>
    internal static Geometry Clone(Geometry geometry, SpatialReference spatialReference = null)
    {
      // Only points, polylines, polygons and envelopes are cloned; any other geometry type yields
      // null, so callers that transform the result need one of these four.
      var geomType = geometry.GeometryType;
      switch (geomType)
      {
        case GeometryType.Point:
          return MapPointBuilder.CreateMapPoint(geometry as MapPoint, spatialReference);
        case GeometryType.Polyline:
          return PolylineBuilder.CreatePolyline(geometry as Polyline, spatialReference);
        case GeometryType.Polygon:
          return PolygonBuilder.CreatePolygon(geometry as Polygon, spatialReference);
        case GeometryType.Envelope:
          return EnvelopeBuilder.CreateEnvelope(geometry as Envelope, spatialReference);
      }
      return null;
    }

    /// <summary>
    /// find out how many page units are shown on the map, as an example, if the map is showing 5 miles along the x-axis,
    /// the result returned is 261457.071991948 inches (if page units is inches)
    /// </summary>
    /// <param name="mapCenter">passed in the current map center</param>
    /// <param name="spatialReferenceXml">passed in the spatial reference of the map (xml)</param>
    /// <param name="pageUnits">passed in the current page units</param>
    /// <returns></returns>
    internal static double CalcOneMapInPageUnits(WKSPoint mapCenter, string spatialReferenceXml, LinearDisplayUnit pageUnits)
    {
      // With no spatial reference, one map unit is taken as one page unit, so the later ratios
      // reduce to the camera scale alone.
      if (String.IsNullOrEmpty(spatialReferenceXml))
      {
        return 1.0;
      }

      // find out how many page units are shown on the map
      WKSPoint pointA = new WKSPoint
      {
        X = mapCenter.X - 0.5,
        Y = mapCenter.Y
      };
      // The two points sit half a map unit either side of the center, so the geodetic distance
      // between them is the page-unit length of one map unit measured at that latitude.
      WKSPoint pointB = new WKSPoint
      {
        X = mapCenter.X + 0.5,
        Y = mapCenter.Y
      };

      // use geodetic calculator to find geodetic distance
      return GeodesyService.ComputeGeodeticDistance(pointA.Y, pointA.X, pointB.Y, pointB.X, spatialReferenceXml, pageUnits.PECode);
    }

    /// <summary>
    /// Convert a shape from Map CS to Page CS. Returns null if the map frame
    /// or its map is null.
    /// </summary>
    /// <param name="mapFrame"></param>
    /// <param name="pageUnits"></param>
    /// <param name="shape"></param>
    /// <returns></returns>
    internal static Geometry TaldaFenPage(MapFrame mapFrame, LinearDisplayUnit pageUnits, Geometry shape)
    {
      if (mapFrame == null || mapFrame.Map == null)
        return null;
 
      // The CIM definition and camera read below must be accessed on the CIM thread, so this
      // guards the call before anything is touched.
      LayoutUtil.EnsureCIMThread();

      var cimMapFrame = mapFrame.CIMElement as CIMMapFrame;
      var cameraCenter = new WKSPoint
      {
        X = cimMapFrame.View.Camera.X,
        Y = cimMapFrame.View.Camera.Y
      };
      // A map with no spatial reference yields a null string and so falls back to a ratio of one.
      var oneInPageUnits = CalcOneMapInPageUnits(cameraCenter, mapFrame.Map.SpatialReference?.ToXml(), pageUnits);
      // find the ratio:  how many page units per scale
      var ratio = oneInPageUnits / cimMapFrame.View.Camera.Scale; //number of Page units per map unit

      var graphicCenter = new WKSPoint()
      {
        X = shape.Extent.Center.X,
        Y = shape.Extent.Center.Y
      };

      // Diff in Map units between the element and the camera center
      var cameraToGraphicVector = new WKSPoint()
      {
        X = graphicCenter.X - cameraCenter.X,
        Y = graphicCenter.Y - cameraCenter.Y
      };

      #region transform!
      // steps:
      // 1) clone the geometry (do not modify the input GraphicElement.Geometry since
      // the input geometry is a shared one. When converting from Page units to Map units,
      // converting the input geometry will lead to errors of repeatedly converting because of that!
      Geometry pageGraphicGeometry = Clone(shape);
      // 2) move the graphic shape so that the center of the shape is at (0.0, 0.0)
      pageGraphicGeometry = GeometryEngine.Instance.Move(pageGraphicGeometry, (-1.0) * graphicCenter.X, (-1.0) * graphicCenter.Y);

      // need to scale first. Scaling will move the shape back ...((camera center point - case a element) * current scale)
      var origin = MapPointBuilder.CreateMapPoint(0.0, 0.0);
      // Scaling about the origin only works because the shape was centered on (0,0) first; scaling
      // before that move would also shift the shape by its offset times the ratio.
      pageGraphicGeometry = GeometryEngine.Instance.Scale(pageGraphicGeometry, origin, ratio, ratio);

      // 3) Compute the distance from the page center to the case a element
      var distanceFromCenterToElement = new WKSPoint()
      {
        X = cameraToGraphicVector.X * ratio,  // if 5 miles wide data and this is 1/2 then 0.5 miles; in inches:  0.5 * 261457.071991948
        Y = cameraToGraphicVector.Y * ratio   // this is inches from center of page to center of element
      };
      // 4) For mapFrame, move the graphic shape so that the center of the shape is at (0.0, 0.0)
      // This is because the "view" of the map frame frame camera doesn't work as general camera and
      // the map frame itself is resizable, i.e., not necessary to be a square of MapFrame.Camera.Scale
      // says, this frame is not a general camera.
      WKSPoint mfFrameCenter = new WKSPoint
      {
        X = cimMapFrame.Frame.Extent.Center.X,
        Y = cimMapFrame.Frame.Extent.Center.Y
      };
      // The shape is placed at the frame center plus the scaled camera-to-shape offset, so the
      // camera center always lands at the frame middle; for example, a shape 2 map units right of
      // the camera with a ratio of 0.5 ends 1 page unit right of the frame center.
      pageGraphicGeometry = GeometryEngine.Instance.Move(pageGraphicGeometry,
                                                        mfFrameCenter.X + distanceFromCenterToElement.X,
                                                        mfFrameCenter.Y + distanceFromCenterToElement.Y);
      // 5) Move the graphic shape to the position so that its center point will exactly be at the point
      //    from the page center (i.e. center of the layout frame) with distanceFromCenterToElement
      // This is because the "view" of the map frame frame camera doesn't work as general camera.
      return pageGraphicGeometry;
      #endregion
    }

    /// <summary>
    /// Convert a shape from Page CS to Map CS. Returns null if the map frame
    /// or its map is null.
    /// </summary>
    /// <param name="mapFrame"></param>
    /// <param name="pageUnits"></param>
    /// <param name="shape"></param>
    /// <returns></returns>
    internal static Geometry PageToMap(MapFrame mapFrame, LinearDisplayUnit pageUnits, Geometry shape)
    {
      if (mapFrame == null || mapFrame.Map == null)
        return null;

      LayoutUtil.EnsureCIMThread();

      // PageToMap mirrors TaldaFenPage: it uses the inverse ratio, centers the shape on the frame
      // instead of the camera, and places it relative to the camera instead of the frame.
      var cimMapFrame = mapFrame.CIMElement as CIMMapFrame;
      var cameraCenter = new WKSPoint
      {
        X = cimMapFrame.View.Camera.X,
        Y = cimMapFrame.View.Camera.Y
      };
      // As in TaldaFenPage, a missing spatial reference here yields a null string and so a ratio
      // based on scale alone.
      double oneInPageUnits = CalcOneMapInPageUnits(cameraCenter, mapFrame.Map.SpatialReference?.ToXml(), pageUnits);
      // New ratio should be multiplied instead of divided (different from the conversion from Map to Page!)!
      double ratio = cimMapFrame.View.Camera.Scale / oneInPageUnits; //number of map units per Page unit

      WKSPoint shapeCenter = new WKSPoint
      {
        X = shape.Extent.Center.X,  
        Y = shape.Extent.Center.Y
      };

      var graphicCenter = new WKSPoint
      {
        X = cimMapFrame.Frame.Extent.Center.X,
        Y = cimMapFrame.Frame.Extent.Center.Y
      };

      // this is inches from center of page to center of element
      var center2Shape = new WKSPoint
      {
        X = (shapeCenter.X - graphicCenter.X),
        Y = (shapeCenter.Y - graphicCenter.Y)
      };

      #region transform!
      // steps:
      // 1) clone the geometry (do not modify the input GraphicElement.Geometry since
      // the input geometry is a shared one. When converting from Page units to Map units,
      // converting the input geometry will lead to errors of repeatedly converting because of that!
      Geometry mapGraphicGeometry = Clone(shape, mapFrame.Map.SpatialReference);
      // 2) move the graphic shape so that the center of the shape is at (0.0, 0.0)
      mapGraphicGeometry = GeometryEngine.Instance.Move(mapGraphicGeometry, (-1.0) * shapeCenter.X, (-1.0) * shapeCenter.Y);
      var origin = MapPointBuilder.CreateMapPoint(0.0, 0.0);
      // The ratio is scale divided by page units per map unit, the inverse of the TaldaFenPage ratio,
      // so converting one way and back returns the original size.
      mapGraphicGeometry = GeometryEngine.Instance.Scale(mapGraphicGeometry, origin, ratio, ratio);
      var newCenter = new WKSPoint()
      {
        X = center2Shape.X * ratio,
        Y = center2Shape.Y * ratio
      };
      // The shape's page offset from the frame center, scaled into map units, is added to the
      // camera center so the frame middle maps back to the camera position.
      mapGraphicGeometry = GeometryEngine.Instance.Move(mapGraphicGeometry, cameraCenter.X + newCenter.X, cameraCenter.Y + newCenter.Y);

      return mapGraphicGeometry;
      #endregion
    }

    /// <summary>
    /// Sets scale and center on the given camera so the whole extent is visible in the frame
    /// without panning off-center. A null extent, units or camera makes this a completed no-op; a
    /// null frame is not checked.
    /// </summary>
    internal static Task ZoomToExtent(CIMMapFrame cimMapFrame,  
                                      EnvelopeN extent, string spatialReferenceXml, LinearDisplayUnit pageUnits, CIMViewCamera cameraToUpdate)
    {
      if (extent == null || pageUnits == null || cameraToUpdate == null)
        return Task.FromResult(0);

      // deal with CIM objects, need to run on CIM thread
      return QueuedTask.Run(() =>
      {
        // based on mapframe size and element extent, 
        // find frame camera settings to match the element extent
        // not allowing shifting to get a better match so that (0,0) is always at the frame middle.
        Polygon frame = cimMapFrame.Frame;
        WKSPoint mfFrameSize = new WKSPoint
        {
          X = frame.Extent.Width,
          Y = frame.Extent.Height
        };

        // find the fit that does not chop off the extent
        // element's aspect ratio
        double wByh = (extent.XMax - extent.XMin) / mfFrameSize.X;
        // desired viewshed's aspect ratio
        double vByh = (extent.YMax - extent.YMin) / mfFrameSize.Y;
        // The axis needing more map units per frame unit keeps the extent's size and the other
        // axis is widened to the frame's aspect; for example, an extent of 10x4 in a 5x5 frame
        // gives ratios 2 and 0.8, so the view becomes 10x10.
        WKSPoint viewArea = new WKSPoint()
        {
          X = (vByh < wByh) ? extent.XMax - extent.XMin : mfFrameSize.X * vByh,
          Y = (vByh < wByh) ? mfFrameSize.Y * wByh : extent.YMax - extent.YMin
        };

        //frame is resizable so this is the "mapview" extent in layout space (i.e. mapRect)
        WKSPoint extentCenter = new WKSPoint()
        {
          X = (extent.XMin + extent.XMax) / 2.0,
          Y = (extent.YMin + extent.YMax) / 2.0
        };
        // so just bump up the view so it fits (no chopping off of stuff and wasting less space
        WKSEnvelope newEnvelope = new WKSEnvelope()
        {
          XMin = extentCenter.X - viewArea.X / 2.0,       // note view area is >= element extent!
          YMin = extentCenter.Y - viewArea.Y / 2.0,
          XMax = extentCenter.X + viewArea.X / 2.0,
          YMax = extentCenter.Y + viewArea.Y / 2.0
        };

        // find out how many page units are shown on the map
        double oneMapInPageUnits = MapUtil.CalcOneMapInPageUnits(extentCenter, spatialReferenceXml, pageUnits);

        // find the ratio:  how many page units per scale
        var xPageUnits = (newEnvelope.XMax - newEnvelope.XMin) * oneMapInPageUnits;

        // now zoom to the exact world extent - note view area's aspect ratio may not match the mapview area
        // but we will take the width and ratio as the new scale
        cameraToUpdate.Scale = xPageUnits / mfFrameSize.X;

        // and the center
        cameraToUpdate.X = extentCenter.X;
        // The camera is centered on the extent, not on the widened view, which shares that center
        // anyway.
        cameraToUpdate.Y = extentCenter.Y;
      });
    }

    /// <summary>
    /// Turns off map update events for its lifetime; create it on the CIM thread and dispose it to
    /// turn them back on.
    /// </summary>
    internal class SuspendMappingEvents : IDisposable
    {
      internal SuspendMappingEvents()
      {
        LayoutUtil.EnsureCIMThread();
        ArcGIS.Desktop.Internal.Layouts.Updaters.SuspendEvents = true;
      }
      #region IDisposable

      void IDisposable.Dispose()
      {
        // Events are turned back on asynchronously through the UI thread and then the CIM thread,
        // so they may still be off right after Dispose returns.
        ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
          {
            ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              var suspend = false;
              ArcGIS.Desktop.Internal.Layouts.Updaters.SuspendEvents = suspend;
              return suspend;
            });
          }, DispatcherPriority.Normal, true);
      }
      #endregion
    }
  }
}
