namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
  /// <summary>
  /// The topology that the topology pages and the create topology wizard share: one instance, kept while
  /// pages or wizards hold a reference (AddRef) and dropped when the last one lets go (Reset).
  /// </summary>
  internal partial class TopologyModel
  {
    private static TopologyModel _topologyModel;
    private int _refCount;

    private TopologyModel() { }

    internal static TopologyModel Instance => _topologyModel ??= new TopologyModel();

    /// <summary>Whether the topology's changes have been written.</summary>
    public bool IsCommitted { get; set; }

    internal static void AddRef() => Instance._refCount++;

    internal static void Reset()
    {
      if (_topologyModel == null)
        return;
      if (_topologyModel._refCount > 0)
        _topologyModel._refCount--;
      if (_topologyModel._refCount == 0)
        _topologyModel = null;
    }
  }
}
