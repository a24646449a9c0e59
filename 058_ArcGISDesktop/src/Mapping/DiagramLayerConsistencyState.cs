namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Whether a network diagram layer agrees with the network topology it was built from, as the engine reports it.</summary>
  public enum DiagramLayerConsistencyState
  {
    Unknown,
    UpToDate,
    NotConsistentWithTopology,
    NotPostedOrLayerDirty,
    MapNeedsUpdate,
    Failed,
  }
}
