using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    /// <summary>Whether the selection can be aligned: one element aligns to the page, several to each other.</summary>
    bool CanAlign => (ActiveElementView?.ElementContainerInternal?.SelectedElementNames?.Length ?? 0) > 0;

    static double CenterY(Placement placement) => placement.bottom + placement.height / 2;

    /// <summary>
    /// What the selection aligns to: the page within its margins when one element is selected or
    /// the layout aligns to its margins, else the bounds of all the selected elements.
    /// </summary>
    EnvelopeN GetAlignTarget(Placement[] graphicPlacements)
    {
      var layout = (ActiveElementView as LayoutViewInternal)?.Layout;
      var page = layout?.Page;
      if (page != null && (graphicPlacements.Length == 1 || layout.AlignToMargins))
      {
        var margin = page.Margin;
        return margin == null
          ? new EnvelopeN { XMin = 0, YMin = 0, XMax = page.Width, YMax = page.Height }
          : new EnvelopeN { XMin = margin.Left, YMin = margin.Bottom, XMax = page.Width - margin.Right, YMax = page.Height - margin.Top };
      }
      return new EnvelopeN
      {
        XMin = graphicPlacements.Min(p => p.left),
        YMin = graphicPlacements.Min(p => p.bottom),
        XMax = graphicPlacements.Max(p => p.left + p.width),
        YMax = graphicPlacements.Max(p => p.bottom + p.height)
      };
    }

    /// <summary>
    /// Spaces the horizontal centers of three or more elements evenly between the leftmost and
    /// rightmost centers, which stay where they are.
    /// </summary>
    void UpdateHorizontalCenters(ref Placement[] graphicPlacements, ref Placement[] placements)
    {
      if (graphicPlacements == null || placements == null || graphicPlacements.Length != placements.Length || placements.Length < 3)
        return;
      var sortedList = new List<(int index, double center)>();
      for (int i = 0; i < graphicPlacements.Length; i++)
        sortedList.Add((i, graphicPlacements[i].left + graphicPlacements[i].width / 2));
      sortedList.Sort((a, b) => a.center.CompareTo(b.center));
      var start = sortedList.First().center;
      var spacing = (sortedList.Last().center - start) / (graphicPlacements.Length - 1);
      for (int i = 1; i < sortedList.Count - 1; i++)
      {
        var index = sortedList[i].index;
        var move2left = start + spacing * i - sortedList[i].center;
        placements[index].x += move2left;
        placements[index].left += move2left;
      }
    }
  }
}
