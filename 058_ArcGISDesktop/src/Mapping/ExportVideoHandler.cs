using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The export of an animation as the engine's animation service reports on it: the frames drawn,
  /// the viewers it draws with, whether it was canceled and when it completed. A video export is
  /// counted among the running exports until it completes. The cancel action is for the export's
  /// progress display, which the engine shows (none shows here).
  /// </summary>
  internal sealed class ExportVideoHandler : IExportEventsCallback
  {
    private int _framesExported;
    private volatile bool _cancel;

    internal ExportVideoHandler(int projectID, string mapURI, MapViewingMode mode, string fileName, int startFrame, int endFrame, Action cancelExport, bool preview)
    {
      ProjectID = projectID;
      MapURI = mapURI;
      Mode = mode;
      FileName = fileName;
      StartFrame = startFrame;
      EndFrame = endFrame;
      Preview = preview;
      if (!preview)
        ExportingVideos.Add(this);
    }

    internal int ProjectID { get; }
    internal string MapURI { get; }
    internal MapViewingMode Mode { get; }
    internal string FileName { get; }
    internal int StartFrame { get; }
    internal int EndFrame { get; }
    internal bool Preview { get; }

    /// <summary>The viewers the export draws with at once.</summary>
    internal int ViewCount { get; set; } = 1;

    /// <summary>The frames drawn so far.</summary>
    internal int FramesExported => _framesExported;

    internal bool Completed { get; private set; }

    /// <summary>The export was told to stop; the service asks at each frame.</summary>
    internal bool Canceled => _cancel;

    /// <summary>Tells the export's viewers to stop (it stays signalled until they are gone).</summary>
    internal void SignalCancel() => _cancel = true;

    /// <summary>Each of the viewers has drawn at least the number of frames (counted together).</summary>
    internal bool AllViewersStarted(int framesEach) => _framesExported >= framesEach * Math.Max(1, ViewCount);

    void IExportEventsCallback.OnExportStarted() { }

    void IExportEventsCallback.OnExportCompleted(int hrCompletion)
    {
      Completed = true;
      ExportingVideos.Remove(this);
    }

    bool IExportEventsCallback.IsMapSeriesExport() => false;

    void IExportEventsCallback.OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams, AdvancedMapSeriesParams advancedMapSeriesParams) { }

    void IExportEventsCallback.OnAnimationExportFrame(double frameIndex) => Interlocked.Increment(ref _framesExported);

    /// <summary>The export goes on while it is not canceled.</summary>
    bool IExportEventsCallback.UpdateProgressorStatus(int pageNum, int numPages) => !_cancel;
  }

  /// <summary>The video exports running in the application.</summary>
  internal static class ExportingVideos
  {
    private static readonly List<ExportVideoHandler> _handlers = new List<ExportVideoHandler>();

    internal static void Add(ExportVideoHandler handler)
    {
      lock (_handlers)
        _handlers.Add(handler);
    }

    internal static void Remove(ExportVideoHandler handler)
    {
      lock (_handlers)
        _handlers.Remove(handler);
    }

    /// <summary>The viewers that the running exports draw with.</summary>
    internal static int TotalViewCount()
    {
      lock (_handlers)
        return _handlers.Sum(handler => handler.ViewCount);
    }
  }
}
