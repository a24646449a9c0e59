using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A tool run's record as the history shows it: its messages read under the result's lock (a record whose messages
  /// can't be read has none), its file of messages, and its tool opened again with the values it ran with.
  /// </summary>
  internal static class toolHistoryDataExt
  {
    internal static IReadOnlyList<IGPMessage> MessagesSafe(this toolHistoryData data)
    {
      var result = data?.GPResult as gpResultImpl;
      if (result == null)
        return new List<IGPMessage>();
      try
      {
        lock (result._lock)
          return ((IGPResult)result).Messages.ToList();
      }
      catch
      {
        return new List<IGPMessage>();
      }
    }

    internal static int MessagesCountSafe(toolHistoryData data) => data.MessagesSafe().Count;

    /// <summary>The message at the index; null past the end.</summary>
    internal static IGPMessage MessageSafe(toolHistoryData data, int index)
    {
      var messages = data.MessagesSafe();
      return index >= 0 && index < messages.Count ? messages[index] : null;
    }

    internal static bool HasErrorOrWarningMesages(this toolHistoryData data) =>
      data.MessagesSafe().Any(it => it.Type >= GPMessageType.Warning);

    internal static bool HasInformationMessageSafe(toolHistoryData data) =>
      data.MessagesSafe().Any(it => it.Type == GPMessageType.Informative);

    /// <summary>The name of the file the run's messages are kept in (with its folder when full_path).</summary>
    internal static string message_filename(toolHistoryData data, bool full_path) =>
      (data.GPResult as gpResultImpl)?.message_filename(full_path) ?? string.Empty;

    /// <summary>
    /// The run as a Python call of its tool with the values it ran with (by the parameters' names when with_names),
    /// inside the environments it ran in when with_environments; empty for a record without a tool.
    /// </summary>
    internal static string build_snippet(this toolHistoryData data, bool with_environments, bool with_names)
    {
      var tool = data.ToolInfo;
      if (!tool.IsValid)
        return string.Empty;
      var args = data.ParamList.Where(it => !it.isDerived)
        .Select(it => (with_names ? it.param_name + "=" : string.Empty) + python_value(it.value));
      var call = $"arcpy.{toolInfoExt.getExecutePathShort(tool, true)}({string.Join(", ", args)})";
      var environments = data.EnvList.Where(it => !string.IsNullOrEmpty(it.value) && it.value != "#").ToList();
      if (!with_environments || environments.Count == 0)
        return call;
      return $"with arcpy.EnvManager({string.Join(", ", environments.Select(it => it.param_name + "=" + python_value(it.value)))}):\n    {call}";
    }

    private static string python_value(string value)
    {
      if (string.IsNullOrEmpty(value) || value == "#")
        return "None";
      return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    /// <summary>Opens the run's tool with the parameter values and environments it ran with.</summary>
    internal static void OpenToolDialogFromHistory(toolHistoryData data)
    {
      if (data == null || !data.ToolInfo.IsValid)
        return;
      var values = data.ParamList.Select(it => it.value);
      var environments = data.EnvList.Select(it => new KeyValuePair<string, string>(it.param_name, it.value));
      GeoprocessingModule.Current?.openToolDialogLocal(data.ToolInfo, values, environments);
    }
  }

  /// <summary>The popup that shows a run's result; its details pop out of it into the history's window.</summary>
  internal static class popup_helper
  {
    internal static System.Windows.Controls.Primitives.Popup Current { get; set; }

    internal static System.Windows.Input.ICommand OnClose => new ArcGIS.Desktop.Framework.RelayCommand(() =>
    {
      if (Current != null)
        Current.IsOpen = false;
      Current = null;
    }, true);
  }
}
