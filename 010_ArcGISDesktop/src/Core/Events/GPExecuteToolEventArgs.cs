using System;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Core.Events
{
  /// <summary>A geoprocessing tool run started or ended: its id and, once it ended, its result.</summary>
  public class GPExecuteToolEventArgs : EventArgs
  {
    public GPExecuteToolEventArgs(string id, bool isStarting, IGPResult gpResult)
    {
      ID = id;
      IsStarting = isStarting;
      GPResult = gpResult;
    }

    /// <summary>The id of the run (its history item's id).</summary>
    public string ID { get; }

    /// <summary>True when the run starts; false when it ended.</summary>
    public bool IsStarting { get; }

    public IGPResult GPResult { get; }
  }
}
