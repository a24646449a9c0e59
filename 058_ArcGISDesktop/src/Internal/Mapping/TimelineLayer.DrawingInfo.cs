using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>How a timeline lane draws its events (the CIM timeline lane drawing info's members).</summary>
  public sealed class TimelineLaneDrawingInfo
  {
    /// <summary>How the lane lays its events out (the CIM drawing info's ViewType).</summary>
    public TimelineLaneViewType ViewType { get; internal set; }

    private TimelineTimespanSymbology? _timespanSymbology;

    /// <summary>How the lane draws its timespans; the default symbology until a member is set.</summary>
    private TimelineTimespanSymbology TimespanSymbology => _timespanSymbology ??= TimelineTimespanSymbology.DefaultSymbologySettings;

    public TimelineSymbolStyleType TimespanSymbologyType
    {
      get => TimespanSymbology.SymbologyType;
      internal set => _timespanSymbology = TimespanSymbology with { SymbologyType = value };
    }

    public TimeSpanSymbolBoundary TimespanSymbologyBoundaries
    {
      get => TimespanSymbology.Boundaries;
      internal set => _timespanSymbology = TimespanSymbology with { Boundaries = value };
    }

    public TimelineTimespanSymbology_Thickness TimespanSymbologyThickness
    {
      get => TimespanSymbology.Thickness;
      internal set => _timespanSymbology = TimespanSymbology with { Thickness = value };
    }

    public CIMColor TimespanSymbologySingleColor
    {
      get => TimespanSymbology.SingleColor;
      internal set => _timespanSymbology = TimespanSymbology with { SingleColor = value };
    }

    public CIMColorRamp TimespanSymbologyColorRamp
    {
      get => TimespanSymbology.ColorRamp;
      internal set => _timespanSymbology = TimespanSymbology with { ColorRamp = value };
    }

    public double TimespanTransparency
    {
      get => TimespanSymbology.Transparency;
      internal set => _timespanSymbology = TimespanSymbology with { Transparency = value };
    }

    /// <summary>A copy of the lane's timespan symbology (its colour, ramp and line symbol objects are shared).</summary>
    public TimelineTimespanSymbology GetTimespanSymbologySnapshot() => TimespanSymbology;
  }

  public sealed partial class TimelineLayer
  {
    /// <summary>How the layer's lane draws its events.</summary>
    public TimelineLaneDrawingInfo DrawingInfo { get; } = new TimelineLaneDrawingInfo();

    /// <summary>Whether the layer's lane shows (the CIM timeline layer's Visibility).</summary>
    public bool IsVisible { get; internal set; } = true;
  }

  public sealed partial class TimelineSwimlane
  {
    /// <summary>How the lane draws its events (the CIM swimlane's drawing info).</summary>
    public TimelineLaneDrawingInfo DrawingInfo { get; } = new TimelineLaneDrawingInfo();

    /// <summary>Whether the lane shows (the CIM swimlane's Visibility).</summary>
    public bool IsVisible { get; internal set; } = true;

    /// <summary>Whether the lane's cascade rows are expanded (the CIM swimlane's Expanded).</summary>
    public bool IsExpanded { get; internal set; }

    /// <summary>Whether the lane shows its layers (the CIM swimlane's SwimlaneExpanded).</summary>
    public bool IsSwimlaneExpanded { get; internal set; }

    /// <summary>Set when the lane's drawing info was restored by an undo, so its layers keep their own restored styles.</summary>
    internal bool doUndo;
  }
}
