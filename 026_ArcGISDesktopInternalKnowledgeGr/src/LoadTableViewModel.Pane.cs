using System.Threading;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The load table pane's contents and what it lets go of when it closes.</summary>
  public partial class LoadTableViewModel
  {
    private Contents _contents;

    public bool ContentsReady => true;

    public Contents Contents
    {
      get
      {
        if (_contents == null)
        {
          _contents = new Contents();
          _contents.ContentsViewModel = this;
          _contents.OperationManager = OperationManager;
        }
        return _contents;
      }
    }

    /// <summary>A running import is cancelled and the duration timer stopped.</summary>
    public void Dispose()
    {
      _importProgressor?.CancellationTokenSource?.Cancel();
      if (_durationTimer != null)
      {
        _durationTimer.Change(Timeout.Infinite, Timeout.Infinite);
        _durationTimer.Dispose();
        _durationTimer = null;
      }
    }
  }
}
