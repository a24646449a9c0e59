/*
 * Implements the LAS cluster selection tool on top of AdvancedLasSelectionToolBase, using a point
 * sketch and an overlay bound to OverlayViewModel. On the queued task, ExecuteSelection adjusts
 * the sketched geometry for the view, serializes it to XML and runs ExecuteClusterSelection with
 * the cluster tolerance, minimum point count and combination method.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Core.Geometry;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal sealed class LasClusterSelectionTool : AdvancedLasSelectionToolBase
  {
    /// <summary>
    /// Created once per tool instance and reused by every overlay built on later activations, so
    /// the entered values carry over between uses.
    /// </summary>
    internal LasClusterSelectionOverlayViewModel OverlayViewModel { get; } = new LasClusterSelectionOverlayViewModel();

    /// <summary>
    /// A Point sketch gets the SelectByCircle cursor in LasSelectionFeedback.
    /// </summary>
    public override SketchGeometryType SelectionSketchType => SketchGeometryType.Point;

    #region Overriden Methods

    protected override FrameworkElement CreateOverlayControl()
    {
      return new LasClusterSelectionOverlayView() { DataContext = OverlayViewModel };
    }


    protected override async Task ExecuteSelection(MapViewInternal mapView, Geometry geometryString, SelectionCombinationMethod combinationMethod)
    {
      //Adjust Geometry for ELEV
      await QueuedTask.Run(() =>
      {
        Geometry adjustedGeom = LasSelectionUtilities.AdjustGeometry(geometryString, mapView);
        var geometryXml = adjustedGeom.ToXml();
        var (clusterTolerance, minPoints) = OverlayViewModel.GetParams();
        mapView.ExecuteClusterSelection(geometryXml, true, combinationMethod, clusterTolerance, minPoints);
      });
    }
    #endregion
  }
}
