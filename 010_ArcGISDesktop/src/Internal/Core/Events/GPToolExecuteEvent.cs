using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>A geoprocessing tool run started or ended, as the geoprocessing module reports it.</summary>
  public class GPToolExecuteEventArgs : EventArgs
  {
    /// <summary>The tool's path.</summary>
    public string Path { get; set; }

    /// <summary>True when the run starts; false when it ended.</summary>
    public bool IsStarting { get; set; }

    /// <summary>The id of the run; the start and the end of one run carry the same id.</summary>
    public string ID { get; set; }

    public IGPResult GPResult { get; set; }

    /// <summary>Whether the run started inside an edit session.</summary>
    public bool InEditSession { get; set; }
  }

  /// <summary>
  /// Event raised when a geoprocessing tool run starts or ends. Each publish is handed on to the
  /// public <see cref="GPExecuteToolEvent"/> too, so add-ins hear of the run.
  /// </summary>
  public sealed class GPToolExecuteEvent : CompositePresentationEvent<GPToolExecuteEventArgs>
  {
    public static void Publish(GPToolExecuteEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<GPToolExecuteEvent>().Broadcast(args);
      GPExecuteToolEvent.Publish(new GPExecuteToolEventArgs(args.ID, args.IsStarting, args.GPResult));
    }
  }
}
