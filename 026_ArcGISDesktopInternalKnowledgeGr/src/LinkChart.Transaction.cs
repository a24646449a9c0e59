using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class LinkChart
  {
    private bool _inTransaction;

    /// <summary>
    /// Runs the changes to the chart as one step: a run that starts inside another (the same
    /// chart already being changed) joins it instead of opening its own. The progress key is the
    /// caller's, for the service calls the changes make.
    /// </summary>
    internal void RunInTransactionIfNotInOneAlready(long progressKey, Action<LinkChart> action)
    {
      if (_inTransaction)
      {
        action(this);
        return;
      }
      _inTransaction = true;
      try
      {
        action(this);
      }
      finally
      {
        _inTransaction = false;
      }
    }
  }
}
