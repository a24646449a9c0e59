using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>What the commands ask of the module: a tool located in the toolboxes, a new toolbox, a tool's page with its run's flags.</summary>
  public sealed partial class GeoprocessingModule
  {
    /// <summary>Shows the toolboxes in the geoprocessing pane with the tool (its id, alias.name or path) selected in them.</summary>
    internal static void LocateTool(string toolId)
    {
      var tool = SearchTools.getToolInfo(toolId);
      if (tool != null)
        (FrameworkApplication.DockPaneManager.Find(GPDocPaneViewModel.c_id) as GPDocPaneViewModel)?.LocateTool(tool);
    }

    /// <summary>
    /// Makes the toolbox at the path by the engine's Create Toolbox tool (an existing one is replaced only where
    /// overwrite is asked; without createNewToolboxFile an existing one is taken as it is) and adds it to the
    /// project's toolboxes where asked; returns the toolbox's path, null where it could not be made. With showDialog
    /// a failed run's messages are shown. No engine call here sets a toolbox's alias: aliasName is not written.
    /// </summary>
    internal static async Task<string> CreateToolboxAsync(string toolboxPath, bool overwrite = false, bool showDialog = false,
      bool includeInProject = true, bool createNewToolboxFile = true, string aliasName = null)
    {
      if (string.IsNullOrEmpty(toolboxPath))
        return null;
      var path = toolboxPath;
      if (createNewToolboxFile || !File.Exists(toolboxPath))
      {
        if (File.Exists(toolboxPath))
        {
          if (!overwrite)
            return null;
          File.Delete(toolboxPath);
        }
        var result = await RunToolAsync("management.CreateToolbox",
          new[] { Path.GetDirectoryName(toolboxPath), Path.GetFileName(toolboxPath) }, null, () => false, null, GPExecuteToolFlags.None);
        if (result.IsFailed)
        {
          if (showDialog)
            ((IGeoprocessing2)Current)?.ShowMessageBox(result.Messages, toolboxPath, GPMessageBoxStyle.Error, null, null, null);
          return null;
        }
        if (!string.IsNullOrEmpty(result.ReturnValue))
          path = result.ReturnValue;
      }
      if (includeInProject)
        await QueuedTask.Run(() => ProjectOperationHelpers.AddProjectItem("GP", path, Path.GetFileNameWithoutExtension(path), null));
      return path;
    }

    /// <summary>Opens the tool's page, its run made with the flags given; the pane is brought up where asked.</summary>
    internal void openToolDialogLocal(string toolPath, string title, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      bool newPane, GPToolExecuteEventHandler callback, bool activate, GPExecuteToolFlags executeFlags) =>
      (FrameworkApplication.DockPaneManager.Find(GPDocPaneViewModel.c_id) as GPDocPaneViewModel)?
        .ShowToolPage(newPane, toolPath, title, values, environments, callback, executeFlags, activate: activate);
  }
}
