namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The timeline layer's name and fields as its CIM timeline layer gives them.</summary>
  public sealed partial class TimelineLayer
  {
    /// <summary>The name the layer shows (the CIM timeline layer's Alias).</summary>
    public string Alias { get; internal set; }

    /// <summary>The field whose values sort the layer's events into categories (the CIM timeline layer's CategoryField).</summary>
    public string CategoryField { get; internal set; }

    /// <summary>The field whose value labels each event (the CIM timeline layer's DisplayField).</summary>
    public string DisplayField { get; internal set; }

    /// <summary>What the layer draws: a layer's events, a category value's, the leftovers or every other event (the CIM timeline layer's LayerType).</summary>
    public ArcGIS.Core.CIM.TimelineLayerType LayerType { get; internal set; }
  }
}
