/*
 * Implements the LAS plane selection tool on the base tool's default polygon sketch, with an
 * overlay bound to OverlayViewModel. On the queued task, ExecuteSelection adjusts the sketched
 * geometry, serializes it to XML and calls ExecuteLasPlaneSelection with the maximum distance,
 * maximum angle, minimum points and combination method.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal sealed class LasPlaneSelectionTool : AdvancedLasSelectionToolBase
  {
    /// <summary>
    /// One view model per tool instance, shared by every overlay it creates.
    /// </summary>
    internal LasPlaneSelectionOverlayViewModel OverlayViewModel { get; } = new LasPlaneSelectionOverlayViewModel();

    #region Overriden Methods

    protected override FrameworkElement CreateOverlayControl()
    {
      return new LasPlaneSelectionOverlayView() { DataContext = OverlayViewModel };
    }

    protected override async Task ExecuteSelection(MapViewInternal mapView, Geometry geometryString, SelectionCombinationMethod combinationMethod)
    {
      //Adjust Geometry for ELEV
      await QueuedTask.Run(() =>
      {
        Geometry adjustedGeom = LasSelectionUtilities.AdjustGeometry(geometryString, mapView);

        var geometryXml = adjustedGeom.ToXml();
        // Parameters are read when the selection runs, so they reflect the overlay values at that
        // moment.
        var (maxDistance, maxAngle, minPoints) = OverlayViewModel.GetParams();

        mapView.ExecuteLasPlaneSelection(geometryXml, true, combinationMethod, maxDistance, maxAngle, minPoints);
      });
    }

    #endregion
  }
}
