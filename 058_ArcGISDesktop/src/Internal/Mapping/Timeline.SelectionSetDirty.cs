namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class Timeline
  {
    /// <summary>Whether the timeline's selection has changed since its selection set was last written.</summary>
    public bool IsSelectionSetDirty { get; set; }
  }
}
