using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// How far a moved edge may go: its grid edge index and its position in the element list's coordinates.
  /// </summary>
  internal struct SnapBound
  {
    public int EdgeIndex;
    public double EdgePosition;
  }

  /// <summary>
  /// The state of an edge resize on the pop-up home page's grid: the element whose edge moves, the range of grid edges
  /// it may snap to, and the edge it snapped to.
  /// </summary>
  internal class PopupGridSnapViewModel : ViewModelBase
  {
    private bool _isSnapStarted;
    private double _snapPosition = double.NaN;
    private double _edgePosition = double.NaN;
    private double _edgeSize = double.NaN;

    /// <summary>How near (in pixels) the pointer must come to an edge to take it.</summary>
    public static double SnapTolerance { get; set; } = 4;

    public bool CanStartSnap { get; set; }

    public IPageItemViewModel SnapSource { get; set; }
    public int SourceEdgeIndex { get; set; } = -1;
    /// <summary>The source edge as the home page sets it (SourceEdgeIndex).</summary>
    public int SouceEdgeIndex { get => SourceEdgeIndex; set => SourceEdgeIndex = value; }
    public EdgeType SourceEdgeType { get; set; }
    public Rect SourceExtent { get; set; }

    public int MinEdgeIndex { get; set; }
    public int MaxEdgeIndex { get; set; }
    public SnapBound MoveBound { get; set; }

    public Orientation Orientation { get; private set; } = Orientation.Vertical;
    public int SnappedEdgeIndex { get; private set; } = -1;
    public bool IsSnappedVertical { get; private set; }

    public bool IsSnapStarted
    {
      get => _isSnapStarted;
      private set => SetProperty(ref _isSnapStarted, value, () => IsSnapStarted);
    }

    public double SnapPosition
    {
      get => _snapPosition;
      set => SetProperty(ref _snapPosition, value, () => SnapPosition);
    }

    public double EdgePosition
    {
      get => _edgePosition;
      set => SetProperty(ref _edgePosition, value, () => EdgePosition);
    }

    public double EdgeSize
    {
      get => _edgeSize;
      set => SetProperty(ref _edgeSize, value, () => EdgeSize);
    }

    public void StartSnap(Orientation orientation)
    {
      Orientation = orientation;
      SnappedEdgeIndex = -1;
      IsSnappedVertical = false;
      IsSnapStarted = true;
    }

    public void EndSnap()
    {
      IsSnapStarted = false;
      CanStartSnap = false;
      SnapSource = null;
      SourceEdgeIndex = -1;
      SnappedEdgeIndex = -1;
      IsSnappedVertical = false;
      SnapPosition = double.NaN;
      EdgePosition = double.NaN;
      EdgeSize = double.NaN;
    }

    /// <summary>
    /// True when the element's edge of the given side may take the moved edge: another element, the same side as the
    /// source's edge, inside the range and not the source's own index.
    /// </summary>
    public bool CanSnapEdge(IPageItemViewModel element, EdgeType edgeType)
    {
      if (element == null || element == SnapSource || edgeType != SourceEdgeType)
        return false;

      var edgeIndex = PopupGridHelpers.GetEdgeIndex(element, edgeType);
      return edgeIndex != SourceEdgeIndex && edgeIndex >= MinEdgeIndex && edgeIndex <= MaxEdgeIndex;
    }

    /// <summary>
    /// Whether a pointer position lies between the bound the edge may reach and the source's other side; the position
    /// comes back held inside them.
    /// </summary>
    public bool IsEdgePositionInBound(double position, out double edgePosition)
    {
      double low, high;
      if (SourceEdgeType == EdgeType.Top)
      {
        low = MoveBound.EdgePosition;
        high = SourceExtent.Bottom;
      }
      else
      {
        low = SourceExtent.Top;
        high = MoveBound.EdgePosition;
      }

      edgePosition = Math.Min(Math.Max(position, low), high);
      return position >= low && position <= high;
    }

    /// <summary>Takes the edge of the element (of the source's side) as the snapped edge; null drops it.</summary>
    public void SnapEdge(IPageItemViewModel element)
    {
      if (element == null)
      {
        SnappedEdgeIndex = -1;
        IsSnappedVertical = false;
        return;
      }

      SnappedEdgeIndex = PopupGridHelpers.GetEdgeIndex(element, SourceEdgeType);
      IsSnappedVertical = Orientation == Orientation.Vertical;
    }
  }
}
