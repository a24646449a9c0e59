// Stand-in: the engine's viewer draws what these members ask for (the keyframes' camera path with
// its control points and move handle, the thumbnails, the screen overlays, the offline viewer and
// its snapshot). No engine runs here: the members keep the track and the keyframes up to date and
// draw nothing.
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimationViewModel
  {
    private readonly DelayedInvoker _invokerControlPoints = new DelayedInvoker(200);
    private readonly DelayedInvoker _invokerTransitionScale = new DelayedInvoker(200);
    private readonly DelayedInvoker _invokerTimeRangeFiltering = new DelayedInvoker(200);

    /// <summary>The keyframes were edited: the track takes them and the camera path is drawn again.</summary>
    internal void UpdateSplines(AnimationKeyframe changedKeyframe = null)
    {
      StoreActiveTrack();
      _keyframesVersion++;
      UpdateMoveHandle();
    }

    /// <summary>The move handle is drawn again at its keyframe (the viewer draws it).</summary>
    internal void UpdateMoveHandle()
    {
    }

    /// <summary>The viewer generates the control points of the keyframes' adjustable arcs (a while after the last call).</summary>
    internal void DelayedGetGeneratedControlPoints() => _ = _invokerControlPoints.Invoke(() => UpdateSplines());

    /// <summary>The transition scale of the current keyframe is shown again (a while after the last call).</summary>
    internal void DelayedUpdateCurrentTransitionScale() => _ = _invokerTransitionScale.Invoke(UpdateCurrentTransitionScale);

    /// <summary>The keyframes are filtered again by their time and range (a while after the last call).</summary>
    internal void DelayedUpdateTimeRangeFiltering() => _ = _invokerTimeRangeFiltering.Invoke(() => UpdateSplines());

    /// <summary>The viewer takes the transition scale of the keyframes around the current time again.</summary>
    internal void UpdateCurrentTransitionScale()
    {
    }

    /// <summary>
    /// The camera's height changes from oldZ to newZ: the control points of its adjusted path move
    /// up or down with it.
    /// </summary>
    internal void UpdateControlPointsForZChange(CIMKeyframeCamera camera, double oldZ, double newZ)
    {
      var path = camera?.AdjustedCameraPath;
      if (path == null || path.PointCount == 0)
        return;
      double dz = newZ - oldZ;
      camera.AdjustedCameraPath = MultipointBuilderEx.CreateMultipoint(
        path.Points.Select(point => MapPointBuilderEx.CreateMapPoint(point.X, point.Y, point.Z + dz, path.SpatialReference)), path.SpatialReference);
    }

    /// <summary>The viewer takes a snapshot of the view to show that an edit was applied.</summary>
    internal void CaptureViewerImage()
    {
    }

    /// <summary>The offline viewer that draws the thumbnails is set up for the timeline shown.</summary>
    internal void SetupOfflineViewer()
    {
    }

    /// <summary>The dirty thumbnails of the keyframes are drawn again.</summary>
    internal void UpdateThumbnails()
    {
    }

    /// <summary>The screen overlay is drawn again on the view.</summary>
    internal void RefreshScreenGraphicOverlay(ScreenOverlayGraphic overlay, bool updateGraphic, bool updatePosition)
    {
    }
  }
}
