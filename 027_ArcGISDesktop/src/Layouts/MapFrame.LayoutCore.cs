using System;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Layouts
{
  public partial class MapFrame
  {
    /// <summary>
    /// The map grid style picked in an in-line grid gallery applied to the selected map grids of the frame given, else of
    /// every map frame of the layout: each selected grid is replaced by a copy of the style's grid under its own name.
    /// </summary>
    internal static System.Threading.Tasks.Task ApplyMapGridStyleAsync(Layout layout, MapFrame mapFrame, CIMMapGrid style)
    {
      if (layout == null || style == null)
        return System.Threading.Tasks.Task.CompletedTask;
      var selected = (mapFrame != null ? new[] { mapFrame } : layout.GetFlattenedElements<MapFrame>())
        .Select(frame => (frame.Name, Grids: frame.CIMMapFrame?.Grids?.Where(grid => layout.IsElementPartSelected(frame, grid)).Select(grid => grid.Name).ToList()))
        .Where(frame => frame.Grids?.Count > 0).ToDictionary(frame => frame.Name, frame => frame.Grids);
      if (selected.Count == 0)
        return System.Threading.Tasks.Task.CompletedTask;
      return Layout.DoBulkUpdateAsync(layout, selected.Keys.ToArray(), false, Resources.OperationUpdateMapGrids, (cimElement, i) =>
      {
        if (cimElement is not CIMMapFrame cimMapFrame || cimMapFrame.Grids == null || !selected.TryGetValue(cimMapFrame.Name, out var names))
          return;
        cimMapFrame.Grids = cimMapFrame.Grids.Select(grid =>
        {
          if (!names.Contains(grid.Name))
            return grid;
          var styled = (CIMMapGrid)CIMObject.Clone(style);
          styled.Name = grid.Name;
          return styled;
        }).ToArray();
      });
    }

    /// <summary>The layer or standalone table of the frame's map with the name given (layers first); null when none has it.</summary>
    internal ArcGIS.Desktop.Mapping.MapMember FindMapMemberByName(string name) =>
      string.IsNullOrEmpty(name) ? null : Map?.GetMapMembersAsFlattenedList().FirstOrDefault(member => member.Name == name);

    /// <summary>
    /// Reference grids are drawn on rectangular frames only. Before the frame takes a shape that is not a
    /// rectangle, the user is asked whether its reference grids may go: false when the user keeps them (the
    /// shape is not to be applied), else the reference grids are removed and the shape can be applied.
    /// </summary>
    internal bool ValidateAndClearReferenceGrids(Geometry shape)
    {
      if (CIMMapFrame?.Grids?.Any(grid => grid is CIMReferenceGrid) != true || IsRectangle(shape))
        return true;
      if (DialogManager.ShowMessageBox(Resources.WarnRemoveRefGrid, Resources.WarnRemoveRefGridTitle,
        MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
        return false;
      _ = Layout.DoBulkUpdateAsync(_host, new[] { Name }, false, Resources.OperationRemoveMapGrids, (cimElement, i) =>
      {
        if (cimElement is CIMMapFrame cimMapFrame)
          cimMapFrame.Grids = cimMapFrame.Grids?.Where(grid => grid is not CIMReferenceGrid).ToArray();
      });
      return true;
    }

    /// <summary>An envelope, or a polygon that fills its extent (an upright rectangle).</summary>
    private static bool IsRectangle(Geometry shape)
    {
      if (shape is Envelope)
        return true;
      if (shape is not Polygon polygon || polygon.IsEmpty)
        return false;
      var extentArea = polygon.Extent.Width * polygon.Extent.Height;
      return extentArea > 0 && Math.Abs(polygon.Area - extentArea) <= extentArea * 1e-9;
    }

    /// <summary>The map frame of the layout whose box covers the largest area of the page (on the queued thread); null when it has none.</summary>
    internal static MapFrame FindLargestMapFrame(Layout layout) =>
      layout?.GetElementsAsFlattenedList().OfType<MapFrame>()
        .OrderByDescending(mapFrame => mapFrame.GetGraphicExtent() is Envelope e ? e.Width * e.Height : 0)
        .FirstOrDefault();

    /// <summary>Puts the view (camera, time, ranges...) into the frame's definition; on the queued thread.</summary>
    internal void SetCIMMapView(CIMMapView cimMapView)
    {
      LayoutUtil.EnsureCIMThread();
      var cimMapFrame = CIMMapFrame;
      if (cimMapFrame == null || cimMapView == null)
        return;
      cimMapFrame.View = cimMapView;
      SetDefinition(cimMapFrame);
    }
  }
}
