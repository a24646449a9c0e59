using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The module as the other parts' wizards find it (010's IGPToolDialogHelper under esri_geoprocessing_module): a tool's
  /// page made for a wizard with the tool's values, whether the engine finds them valid, and the tool run from it.
  /// </summary>
  public sealed partial class GeoprocessingModule : IGPToolDialogHelper
  {
    /// <summary>What a tool's page was made with: the tool, its values and environments, and whether the engine found them valid.</summary>
    sealed record ToolDialogRequest(string ToolPath, string[] Values, KeyValuePair<string, string>[] Environments, bool IsValid);

    /// <summary>The tool pages made for the wizards, each with what it was made with.</summary>
    static readonly ConditionalWeakTable<object, ToolDialogRequest> _toolDialogs = new ConditionalWeakTable<object, ToolDialogRequest>();

    /// <summary>
    /// The tool's page (ToolDialogPage) with the values given; the values are set on an engine processor of the tool
    /// and validated first (on the queued thread).
    /// </summary>
    async Task<object> IGPToolDialogHelper.CreateToolDialogControlAsync(string path, string[] param_list, KeyValuePair<string, string>[] envs)
    {
      var values = param_list ?? new string[0];
      var isValid = await QueuedTask.Run(() => ValidateToolValues(path, values));
      var page = new ToolDialogPage(new ToolDialogPageViewModel());
      _toolDialogs.AddOrUpdate(page, new ToolDialogRequest(path, values, envs, isValid));
      return page;
    }

    /// <summary>
    /// The values set on the tool's processor in the order of its parameters and validated: valid where no parameter
    /// holds an error message. Not valid without the engine's service or where the tool can't be read.
    /// </summary>
    static bool ValidateToolValues(string toolPath, string[] values)
    {
      try
      {
        var processor = getIGPService()?.NewToolProcessor(toolPath);
        if (processor == null)
          return false;
        var names = XDocument.Parse(processor.QueryParametersInfo(false)).Root.Elements("param")
          .Select(it => it.Attribute("name")?.Value).ToList();
        for (int i = 0; i < names.Count && i < values.Length; i++)
          processor.SetParameterValue(names[i], values[i]);
        processor.Validate(null);
        return !names.Any(name => XDocument.Parse(processor.QueryParameterValue(name)).Root.Elements("msg")
          .Any(msg => new execute_helper.tool_message(msg).Type == GPMessageType.Error));
      }
      catch
      {
        return false;
      }
    }

    /// <summary>Runs the page's tool with its values; the run's events go to the handler. A control no page was made for runs nothing (null).</summary>
    Task<IGPResult> IGPToolDialogHelper.Run(object control, CancellationToken cancel, GPToolExecuteEventHandler notifyHandler, GPExecuteToolFlags flags)
    {
      if (control == null || !_toolDialogs.TryGetValue(control, out var request))
        return Task.FromResult<IGPResult>(null);
      return RunToolAsync(request.ToolPath, request.Values, request.Environments, () => cancel.IsCancellationRequested, notifyHandler, flags);
    }

    /// <summary>Runs the page's tool with its values, its progress shown as a row of the progress control (ProgressControl).</summary>
    async Task<IGPResult> IGPToolDialogHelper.Run(object control, object progress_control, GPExecuteToolFlags flags)
    {
      if (control == null || !_toolDialogs.TryGetValue(control, out var request))
        return null;
      var progress = new progress_type();
      var host = (progress_control as ContentControl)?.Content as ToolProgressViewModel;
      host?.Items.Add(new ToolProgressViewModel.ItemViewModel(host, progress));
      var cancel = new CancellationTokenSource();
      progress.start(cancel);
      var result = await RunToolAsync(request.ToolPath, request.Values, request.Environments, () => cancel.IsCancellationRequested, (name, o) =>
      {
        if (name == "OnProgressMessage")
          progress.Text = o as string;
        else if (name == "OnProgressPos" && o is int pos)
          progress.Pos = pos;
      }, flags);
      progress.stop(result == null || result.IsFailed);
      return result;
    }

    /// <summary>Whether the engine found the page's values valid; false for a control no page was made for.</summary>
    bool IGPToolDialogHelper.IsValid(object control) =>
      control != null && _toolDialogs.TryGetValue(control, out var request) && request.IsValid;

    /// <summary>A new progress control: it shows the progress rows (ToolProgressViewModel) of the runs handed it.</summary>
    object IGPToolDialogHelper.ProgressControl => new ContentControl { Content = new ToolProgressViewModel() };
  }
}
