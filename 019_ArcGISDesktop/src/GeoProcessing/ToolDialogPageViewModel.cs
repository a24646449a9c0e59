using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The tool's page in the geoprocessing pane. Here: the table of elevated tools that the page, the search, the tool
  /// suggestions and the assistant read.
  /// </summary>
  internal partial class ToolDialogPageViewModel
  {
    /// <summary>
    /// The tools that another tool stands in for, read once from the system tools' data (a JSON object in
    /// Resources\ArcToolBox\Data\elevated_tools.json): the tool's id, and the id of the tool that takes its place
    /// followed by a comma and the tool's own key, or by "depr" where the tool is deprecated. Empty where the file is
    /// missing or can't be read.
    /// </summary>
    internal static readonly Lazy<Dictionary<string, string>> _elevated_tools = new Lazy<Dictionary<string, string>>(() =>
    {
      try
      {
        var path = Path.Combine(SysToolsUtil.InstallPath, "Resources", "ArcToolBox", "Data", "elevated_tools.json");
        if (File.Exists(path))
          return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
      }
      catch
      {
      }
      return new Dictionary<string, string>();
    });

    /// <summary>Called by the page's view when it is loaded; the page keeps no state of its own for its view yet.</summary>
    internal void OnInitializeUI()
    {
    }

    /// <summary>Called by the page's view when it is unloaded.</summary>
    internal void OnUnInitializeUI()
    {
    }
  }
}
