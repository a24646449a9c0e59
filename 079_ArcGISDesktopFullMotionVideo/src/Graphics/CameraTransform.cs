/*
 * Wraps one camera transform held by the FMV service: the constructor creates it, and disposal or
 * finalization destroys it once. Callers supply terrain through PrepareTerrain and camera
 * parameters through UpdateParameters, which also caches the image width and height. The
 * conversion and geometry methods pack points into flat arrays of triples, pass them through
 * Transform3D in the forward or reverse direction, and regroup the output into points. Image-space
 * points use negative Y below the top edge, as the corner and center arrays show. Each Async
 * method runs its synchronous counterpart on a background task with no progress reporting.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Local;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  internal class CameraTransform : IDisposable
  {
    #region Properties

    /// <summary>
    /// Becomes true only in PrepareTerrain; nothing shown here sets it back to false, including
    /// Reset.
    /// </summary>
    public bool Prepared { get; private set; }

    /// <summary>
    /// The elevation of the ground relative to the ellipsoid.
    /// </summary>
    /// <remarks>The value is set in <see cref="UpdateParameters"/>.</remarks>
    public double Undulation { get; private set; }

    #endregion Properties

    #region Default Methods

    public CameraTransform()
    {
      // This id names the service-side transform in every later call, so each instance owns
      // exactly one transform.
      _id = FullMotionVideoModule.Current.FMVService.CreateTransform();
    }

    #endregion Default Methods

    #region Member Variables

    private readonly long _id;
    private double _width;
    private double _height;
    private bool _disposed;

    #endregion Member Variables

    #region Methods

    /// <summary>
    /// Prepares the terrain.
    /// </summary>
    internal void PrepareTerrain(ElevationSource elevationSource)
    {
      // A null elevation source sends null in place of the connection XML, and Prepared still
      // becomes true.
      FullMotionVideoModule.Current.FMVService.PrepareTerrain(_id, elevationSource?.DataConnection.ToXml());
      Prepared = true;
    }

    internal void UpdateParameters(CameraTransformParams cameraTransformParams)
    {
      FullMotionVideoModule.Current.FMVService.UpdateTransform(_id, cameraTransformParams, out var undulation);
      Undulation = undulation;

      // GetFrameCenterPoint and GetFourCorners read these cached sizes; before the first update
      // both are 0, so those methods transform only the origin.
      _width = cameraTransformParams.ImageColumns;
      _height = cameraTransformParams.ImageRows;
    }

    internal List<WKSPointZ> ConvertVideoCoordsToMapCoords(IEnumerable<WKSPoint> videoCoords)
    {
      try
      {
        // Each video point becomes the triple (X, Y, 1), so two points yield six doubles.
        var points = videoCoords.SelectMany(vc => new[] {vc.X, vc.Y, 1}).ToArray();
        FullMotionVideoModule.Current.FMVService.Transform3D(_id, esriTransformDirection.esriTransformForward, ref points);
        // Index / 3 groups consecutive values, so indices 0–2 form the first point and 3–5 the
        // second. Any exception in this block yields an empty list.
        return points
            .Select((val, idx) => new {val, idx})
            .GroupBy(elem => elem.idx / 3)
            .Select(g => new WKSPointZ {X = g.ElementAt(0).val, Y = g.ElementAt(1).val, Z = g.ElementAt(2).val})
            .ToList();
      }
      catch
      {
        // Failure here gives an empty list, whereas the reverse conversion gives null, so callers
        // must check for each case.
        return new List<WKSPointZ>();
      }
    }

    internal Task<List<WKSPointZ>> ConvertVideoCoordsToMapCoordsAsync(List<WKSPoint> videoCoords)
    {
      return BackgroundTask.Run(() => ConvertVideoCoordsToMapCoords(videoCoords), BackgroundProgressor.None);
    }

    internal List<WKSPoint> ConvertMapCoordsToVideoCoords(List<WKSPointZ> mapCoords)
    {
      try
      {
        // Z is sent so that the reverse transform receives full 3D points; the third output value
        // of each triple is dropped when the WKSPoint is built.
        var points = mapCoords.SelectMany(mc => new[] { mc.X, mc.Y, mc.Z }).ToArray();
        FullMotionVideoModule.Current.FMVService.Transform3D(_id, esriTransformDirection.esriTransformReverse, ref points);
        return points
            .Select((val, idx) => new { val, idx })
            .GroupBy(elem => elem.idx / 3)
            .Select(g => new WKSPoint { X = g.ElementAt(0).val, Y = g.ElementAt(1).val })
            .ToList();
      }
      catch
      {
        // Failure gives null rather than an empty list.
        return null;
      }
    }

    /// <summary>
    /// Only the service transform is reset; Prepared and the cached width and height stay as they
    /// were.
    /// </summary>
    internal Task Reset()
    {
      return BackgroundTask.Run(() =>
      {
        FullMotionVideoModule.Current.FMVService.ResetTransform(_id);
      }, BackgroundProgressor.None);
    }

    internal Task<List<WKSPoint>> ConvertMapCoordsToVideoCoordsAsync(List<WKSPointZ> mapCoords)
    {
      return BackgroundTask.Run(() => ConvertMapCoordsToVideoCoords(mapCoords), BackgroundProgressor.None);
    }    

    internal WKSPointZ? GetFrameCenterPoint()
    {
      // Calculate the frame center.
      var framePoint = new[] {_width / 2, -_height / 2, 1};
      // The center pixel for a 1920×1080 image is (960, -540, 1). A NaN in any output component
      // counts as no ground intersection.
      FullMotionVideoModule.Current.FMVService.Transform3D(_id, esriTransformDirection.esriTransformForward, ref framePoint);
      if (!double.IsNaN(framePoint[0]) && !double.IsNaN(framePoint[1]) && !double.IsNaN(framePoint[2]))
      {
        return new WKSPointZ {X = framePoint[0], Y = framePoint[1], Z = framePoint[2]};
      }

      // If no intersection found, use the horizon at the center of the image.
      var startVideoPoint = new WKSPoint {X = _width / 2, Y = -_height / 2};
      var horizonMapPoint = new WKSPoint {X = _width / 2, Y = -_height};
      // Both points are passed by ref. The horizon point starts at the bottom center (width/2,
      // -height), and its value after the call is sent back through the forward transform.
      FullMotionVideoModule.Current.FMVService.FindHorizon(_id, ref horizonMapPoint, ref startVideoPoint);

      // X and Y are replaced and framePoint[2] is reset to 1, as for the first transform,
      // before this second transform runs.
      framePoint[0] = horizonMapPoint.X;
      framePoint[1] = horizonMapPoint.Y;
      framePoint[2] = 1;
      FullMotionVideoModule.Current.FMVService.Transform3D(_id, esriTransformDirection.esriTransformForward, ref framePoint);
      if (!double.IsNaN(framePoint[0]) && !double.IsNaN(framePoint[1]) && !double.IsNaN(framePoint[2]))
      {
        return new WKSPointZ { X = framePoint[0], Y = framePoint[1], Z = framePoint[2] };
      }

      // Null means the horizon fallback also produced NaN.
      return null;
    }

    internal Task<WKSPointZ?> GetFrameCenterPointAsync()
    {
      return BackgroundTask.Run(GetFrameCenterPoint, BackgroundProgressor.None);
    }

    internal WKSPointZ[] GetFourCorners()
    {
      // The corners run top-left, top-right, bottom-right, bottom-left, so these 12 doubles become
      // four points. There is no try block here, so service exceptions reach the caller.
      var features = new[] { 0, 0, 1, _width, 0, 1, _width, -_height, 1, 0, -_height, 1 }; 
      FullMotionVideoModule.Current.FMVService.Transform3D(_id, esriTransformDirection.esriTransformForward, ref features);
      return features
          .Select((val, idx) => new { val, idx })
          .GroupBy(elem => elem.idx / 3)
          .Select(g => new WKSPointZ { X = g.ElementAt(0).val, Y = g.ElementAt(1).val, Z = g.ElementAt(2).val })
          .ToArray();
    }

    internal Task<WKSPointZ[]> GetFourCornersAsync()
    {
      return BackgroundTask.Run(GetFourCorners, BackgroundProgressor.None);
    }

    internal WKSPointZ[] GetFrameFootprint()
    {
      try
      {
        // Debug or test mode asks the service for 32 segments; otherwise it asks for 128.
        var segments = (GeneralUtil.GetIsDebugMode() || ArcGIS.Desktop.Framework.FrameworkApplication.TestMode) ? 32 : 128;
        var features = FullMotionVideoModule.Current.FMVService.GetFrameFootprint(_id, segments);
        // A null result from the service becomes null through ?.; an ArgumentException also
        // returns null, and any other exception propagates.
        return features?
            .Select((val, idx) => new { val, idx })
            .GroupBy(elem => elem.idx / 3)
            .Select(g => new WKSPointZ { X = g.ElementAt(0).val, Y = g.ElementAt(1).val, Z = g.ElementAt(2).val })
            .ToArray();
      }
      catch (ArgumentException)
      {
        return null;
      }
    }

    internal Task<WKSPointZ[]> GetFrameFootprintAsync()
    {
      return BackgroundTask.Run(GetFrameFootprint, BackgroundProgressor.None);
    }

    internal double VerticalMeasure(WKSPointZ bottom, ref WKSPoint top)
    {
      return FullMotionVideoModule.Current.FMVService.VerticalMensuration(_id, bottom, ref top);
    }

    internal void CameraTransformImage(string path)
    {
      FullMotionVideoModule.Current.FMVService.CameraTransformImage(path, _id);
    }

    internal Task CameraTransformImageAsync(string path)
    {
      var task = BackgroundTask.Run(() => { CameraTransformImage(path); }, BackgroundProgressor.None);
      return task;
    }    

    internal void UpdateGraphicsOnVideoOverlay(int projectID, int mapID, int videoID, VideoViewParams vvParams, GraphicType[] gTypes, IntPtr hGeometries, IntPtr hBuffer, string[] colorXMLs, string[] labels, bool useVideoGeometry = false)
    {
      try
      {
        // When useVideoGeometry is set, -1 is sent in place of this transform's id. A COMException
        // is swallowed, so the overlay is not updated and the caller is not told.
        FullMotionVideoModule.Current.FMVService.UpdateGraphicsOnVideoOverlay(projectID, mapID, videoID, useVideoGeometry ? -1 /*when using video geometry sent FMVID as -1 */: _id, vvParams, gTypes, 
          hGeometries, hBuffer, colorXMLs, labels);
      }
      catch (COMException)
      {
      }
    }

    internal bool UpdateFeatureGraphicsVideoOverlay(int projectID, int mapID, VideoViewParams vvParams, IntPtr hBuffer)
    {
      try
      {
        // Returns true only if the service call completes; an ArgumentException or COMException
        // gives false, and any other exception propagates.
        FullMotionVideoModule.Current.FMVService.UpdateFeatureGraphicsVideoOverlay(projectID, mapID, _id, vvParams, hBuffer);
        return true;
      }
      catch (ArgumentException)
      {
        return false;
      }
      catch (COMException)
      {
        return false;
      }
    }

    internal void UpdateSketchGraphicsVideoOverlay(string symbolXML, VideoViewParams vvParams, WKSPoint cursorPt, IntPtr hGeometries, IntPtr hBuffer)
    {
      try
      {
        // A COMException is ignored silently, as in UpdateGraphicsOnVideoOverlay.
        FullMotionVideoModule.Current.FMVService.UpdateSketchGraphicsVideoOverlay(_id, symbolXML, vvParams, cursorPt, hGeometries, hBuffer);
      }
      catch (COMException)
      {
      }
    }

    #endregion Methods

    #region Finalizers

    ~CameraTransform()
    {
      // The finalizer still destroys the service transform, because Dispose(bool) does not branch
      // on its flag.
      Dispose(false);
    }

    public void Dispose()
    {
      // Suppressing finalization here keeps the finalizer from running after an explicit Dispose.
      GC.SuppressFinalize(this);
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      // This guard ensures DestroyTransform runs at most once per instance, even if Dispose is
      // called repeatedly.
      if (_disposed) return;
      FullMotionVideoModule.Current.FMVService.DestroyTransform(_id);
      _disposed = true;
    }

    #endregion Finalizers
  }
}
