using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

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

    static IChartsModuleService _chartModuleService;
    static IChartsService _chartService;
    static IDisconnectedChartsService _disconnectChartService;

    /// <summary>The engine's charts module service (it hands out the charts of a layer); null when the engine has none.</summary>
    internal static IChartsModuleService getChartModuleService() => _chartModuleService ??= ServiceManager.Find<IChartsModuleService>();

    /// <summary>The engine's charts service; null when the engine has none.</summary>
    internal static IChartsService getChartService() => _chartService ??= ServiceManager.Find<IChartsService>();

    /// <summary>The engine's service of charts not kept in a layer; null when the engine has none.</summary>
    internal static IDisconnectedChartsService getDisconnectChartService() => _disconnectChartService ??= ServiceManager.Find<IDisconnectedChartsService>();
  }
}
