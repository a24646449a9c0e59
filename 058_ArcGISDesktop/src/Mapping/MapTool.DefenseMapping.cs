namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapTool
  {
    /// <summary>The tool's embeddable control is kept (not closed) when the tool stops being current.</summary>
    protected bool KeepControlOpenAfterDeactivation { get; set; }

    /// <summary>Whether the tool's sketch must be simple as a feature (true unless the tool says otherwise).</summary>
    protected bool GeomIsSimpleAsFeature { get; set; } = true;
  }
}
