using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// One step of a geoprocessing run that the tool execute handler works through: a local tool (its
  /// path and parameters) or a task on a processing portal, with the flags, environments and
  /// callbacks that the step uses in place of the run's own.
  /// </summary>
  internal class GPToolInfo
  {
    public string DisplayName { get; }

    /// <summary>The tool's path; for a remote task, the task's name.</summary>
    public string Path { get; }

    public IEnumerable<string> Parameters { get; }

    /// <summary>Null when the step takes the flags of the whole run.</summary>
    public GPExecuteToolFlags? ExecutionFlags { get; }

    /// <summary>Null when the step takes the environments of the whole run.</summary>
    public IEnumerable<KeyValuePair<string, string>> Environments { get; }

    /// <summary>Null for a local tool.</summary>
    public IRemoteTaskProxy RemoteTask { get; }

    /// <summary>Called with false before the step runs, and with true and its result after.</summary>
    public Func<bool, IGPResult, Task<bool>> PreAndPostRunCallback { get; }

    /// <summary>Turns a progress message of the step into the text shown, or null.</summary>
    public Func<string, string> ProgressCallback { get; }

    public bool ShowToolMessages { get; }

    /// <summary>Whether the step's progress counts in the progress of the whole run.</summary>
    public bool ShowInBatchProgress { get; set; } = true;

    public GPToolInfo(string displayName, string path, IEnumerable<string> parameters, GPExecuteToolFlags? flags = null,
      IEnumerable<KeyValuePair<string, string>> environments = null, Func<bool, IGPResult, Task<bool>> preAndPostRunCallback = null,
      Func<string, string> progressCallback = null, bool showToolMessages = false)
    {
      DisplayName = displayName;
      Path = path;
      Parameters = parameters;
      ExecutionFlags = flags;
      Environments = environments;
      PreAndPostRunCallback = preAndPostRunCallback;
      ProgressCallback = progressCallback;
      ShowToolMessages = showToolMessages;
    }

    public GPToolInfo(string displayName, IRemoteTaskProxy remoteTask, Func<bool, IGPResult, Task<bool>> preAndPostRunCallback = null,
      Func<string, string> progressCallback = null)
    {
      DisplayName = displayName;
      RemoteTask = remoteTask;
      Path = remoteTask?.TaskName;
      Parameters = Array.Empty<string>();
      PreAndPostRunCallback = preAndPostRunCallback;
      ProgressCallback = progressCallback;
    }
  }
}
