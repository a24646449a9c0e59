using System.Collections.Generic;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing
{
  public sealed partial class GeoprocessingModule
  {
    /// <summary>
    /// The data engineering tools that the function list offers, by tool name: each one's toolset, group, the
    /// parameters turned off on its page and its output rule. No file gives the entries, so the table starts empty.
    /// </summary>
    internal static class DEToolGroupInformation
    {
      internal static Dictionary<string, SupportOutputDETool> InformationDeTools { get; } = new Dictionary<string, SupportOutputDETool>();
    }

    /// <summary>Opens the tool's page in the data engineering function pane, with the parameters given turned off.</summary>
    internal void openToolDialogLocalDE(ToolInfoViewModelBase tool, IEnumerable<string> values,
      IEnumerable<KeyValuePair<string, string>> environments, List<string> disabled = null)
    {
      if (tool == null)
        return;
      (FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_dataEngineeringDockPaneFunction") as DEDockPaneFunctionViewModel)?
        .ShowToolPage(false, tool.GetPath(), tool.Title, values, environments, null, disabled);
    }
  }
}
