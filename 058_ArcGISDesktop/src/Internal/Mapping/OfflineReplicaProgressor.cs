using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The progress of offline work (a preplanned map area's download, a replica's sync) that the
  /// engine reports, shown on a progressor. A negative value changes only the message.
  /// </summary>
  internal class OfflineReplicaProgressor : IOfflineReplicaCallback
  {
    private readonly Progressor _progressor;

    internal OfflineReplicaProgressor(Progressor progressor)
    {
      _progressor = progressor;
    }

    public void OnUpdateProgressor(string message, int value)
    {
      _progressor.Message = message;
      if (value >= 0)
        _progressor.Value = (uint)value;
    }
  }
}
