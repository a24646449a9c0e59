using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The module as the core and the other parts find it (010's IGeoprocessing2 under esri_geoprocessing_module):
  /// running a tool through the engine's service, the tool's page in the geoprocessing pane, the messages' box, the
  /// tools' value strings, the notebooks and the arguments of a tool's last run.
  /// </summary>
  public sealed partial class GeoprocessingModule : IGeoprocessing2
  {
    /// <summary>The module as the geoprocessing contract; null once it is disposed.</summary>
    internal static IGeoprocessing2 GeoprocessingInternal => Current;

    Task<IGPResult> IGeoprocessing.ExecuteTool(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      CancellationToken? cancelToken, GPToolExecuteEventHandler callback, GPExecuteToolFlags flags) =>
      RunToolAsync(toolPath, values, environments, () => cancelToken?.IsCancellationRequested == true, callback, flags);

    Task<IGPResult> IGeoprocessing.ExecuteTool(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      CancelableProgressor progressor, GPExecuteToolFlags flags) =>
      RunToolAsync(toolPath, values, environments, () => progressor?.IsCanceled == true, (name, o) =>
      {
        if (progressor == null)
          return;
        if (name == "OnProgressMessage")
          progressor.Message = o as string;
        else if (name == "OnProgressPos" && o is int pos)
          progressor.Value = (uint)Math.Max(pos, 0);
      }, flags);

    /// <summary>
    /// Runs the tool on the engine's service (on the geoprocessing thread, marked busy meanwhile, where the flags ask for
    /// it, else on the queued thread): the run's events go to the callback (OnBeginExecute with the run's id, OnProgressMessage, OnProgressPos,
    /// OnMessage with the message, OnEndExecute with the result). Without the engine's service the result is a failed one.
    /// </summary>
    internal static Task<IGPResult> RunToolAsync(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      Func<bool> isCanceled, GPToolExecuteEventHandler callback, GPExecuteToolFlags flags)
    {
      var valueList = values?.ToList() ?? new List<string>();
      var envList = environments?.ToList() ?? new List<KeyValuePair<string, string>>();
      IGPResult run()
      {
        var result = new gpResultImpl();
        var srv = getIGPService();
        if (srv == null)
        {
          result._error_code = 3;
          callback?.Invoke("OnEndExecute", result);
          return result;
        }
        // A run on the geoprocessing thread marks it busy while it lasts.
        bool gpThread = flags.HasFlag(GPExecuteToolFlags.GPThread);
        if (gpThread)
          SetGPThreadBusy(true);
        try
        {
          var xml = srv.ExecuteTool(toolPath, valueList.ToArray(), envList.Select(it => it.Key).ToArray(),
            envList.Select(it => it.Value).ToArray(), (int)flags, new ToolRunSync(result, isCanceled, callback));
          // The values' reference tags (geometries' handles) live as long as the run.
          GC.KeepAlive(values);
          GC.KeepAlive(environments);
          gpResultImpl._update_fromXML(result, XDocument.Parse(xml).Root);
        }
        catch (Exception e) when (e is COMException || e is System.Xml.XmlException || e is ArgumentNullException)
        {
          result._error_code = 3;
        }
        finally
        {
          if (gpThread)
            SetGPThreadBusy(false);
        }
        if (!((IGPResult)result).IsFailed && flags.HasFlag(GPExecuteToolFlags.RefreshProjectItems))
          result.refresh_project_by_result();
        callback?.Invoke("OnEndExecute", result);
        return result;
      }
      return flags.HasFlag(GPExecuteToolFlags.GPThread) ? Task.Run(run) : QueuedTask.Run(run);
    }

    /// <summary>A run's events from the engine: kept in its result and handed to the caller's callback.</summary>
    sealed class ToolRunSync : IGPToolExecuteSync
    {
      readonly gpResultImpl _result;
      readonly Func<bool> _isCanceled;
      readonly GPToolExecuteEventHandler _callback;

      internal ToolRunSync(gpResultImpl result, Func<bool> isCanceled, GPToolExecuteEventHandler callback)
      {
        _result = result;
        _isCanceled = isCanceled;
        _callback = callback;
      }

      public void OnProgressMessage(string txt) => _callback?.Invoke("OnProgressMessage", txt);
      public void OnProgressPos(int pos) => _callback?.Invoke("OnProgressPos", pos);
      public int IsCanceled() => _isCanceled() ? -1 : 0;

      public void OnMessage(string xml)
      {
        var message = new execute_helper.tool_message(XElement.Parse(xml));
        _result.addMessage(message);
        _callback?.Invoke("OnMessage", message);
      }

      public void OnBeginExecute(string path_id)
      {
        _result.path_id = path_id;
        _callback?.Invoke("OnBeginExecute", path_id);
      }

      // The result comes back from the run itself.
      public void OnEndExecute(string ret_xml) { }
      public int ServiceCommand(string cmd) => 0;
    }

    void IGeoprocessing.OpenToolDialog(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      bool newSubPane, GPToolExecuteEventHandler callback) =>
      openToolDialogLocal(toolPath, null, values, environments, newSubPane, callback);

    /// <summary>
    /// Opens the tool's page; the task ends with the result of the run started from it (null where the geoprocessing
    /// pane can't be had).
    /// </summary>
    Task<IGPResult> IGeoprocessing2.OpenToolDialogAsync(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      GPToolExecuteEventHandler callback, GPExecuteToolFlags executeFlags, GPToolDialogFlags dialogFlags, string dialogTitle)
    {
      var pane = FrameworkApplication.DockPaneManager.Find(GPDocPaneViewModel.c_id) as GPDocPaneViewModel;
      if (pane == null)
        return Task.FromResult<IGPResult>(null);
      var done = new TaskCompletionSource<IGPResult>();
      pane.ShowToolPage(false, toolPath, dialogTitle, values, environments, (name, o) =>
      {
        callback?.Invoke(name, o);
        if (name == "OnEndExecute")
          done.TrySetResult(o as IGPResult);
      }, executeFlags, dialogFlags);
      return done.Task;
    }

    void IGeoprocessing.ShowMessageBox(IEnumerable<IGPMessage> messages, string content_header, GPMessageBoxStyle style, string window_title, string icon_source) =>
      ((IGeoprocessing2)this).ShowMessageBox(messages, content_header, style, window_title, icon_source, null);

    void IGeoprocessing2.ShowMessageBox(IEnumerable<IGPMessage> messages, string content_header, GPMessageBoxStyle style, string window_title,
      string icon_source, ViewModelBase parentViewModel) =>
      DialogManager.ShowDialog(GPMessageBoxViewModel.Create(messages, content_header, style, window_title, icon_source), parentViewModel);

    string IGeoprocessing.MakeValueString(object arg, out object arg_obj) => ObjectToValueConverter.ToString(arg, out arg_obj);

    /// <summary>The notebook's pane and tab (the catalog's selected notebook where no path is given); a path naming no file opens none.</summary>
    void IGeoprocessing2.OpenNotebook(string path) => Commands.OnOpenNotebook(path);

    void IGeoprocessing2.RenameNotebook(string oldPath, string newPath) => Commands.RenameNotebook(oldPath, newPath);
    void IGeoprocessing2.SaveNotebook(string path) => Commands.SaveNotebook(path);

    /// <summary>
    /// The values of the tool's last run in the project's history (the tool named as alias.name), the value given put at
    /// the parameter's index; null where the tool has not run.
    /// </summary>
    IReadOnlyList<string> IGeoprocessing2.query_recent_args(string toolname, int parameter_index, object parameter_value)
    {
      var last = GetHistoryContainer(false)?
        .Select(it => it.HistoryData)
        .Where(it => it != null && it.ToolInfo.IsValid && string.Equals(it.ToolInfo.getExecutePathShort(true), toolname, StringComparison.OrdinalIgnoreCase))
        .OrderByDescending(it => it.timestamp)
        .FirstOrDefault();
      if (last == null)
        return null;
      var args = last.ParamList.Select(it => it.value).ToList();
      if (parameter_index >= 0 && parameter_index < args.Count && parameter_value != null)
        args[parameter_index] = ObjectToValueConverter.ToString(parameter_value, out _);
      return args;
    }
  }
}
