using System.Collections.Generic;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The geoprocessing pane (its id esri_geoprocessing_toolBoxes): brought up to show a tool's page with the values
  /// it is opened with, or the toolboxes with a tool located in them. It keeps what it was last asked to show.
  /// </summary>
  internal sealed partial class GPDocPaneViewModel : DockPane
  {
    internal const string c_id = "esri_geoprocessing_toolBoxes";

    /// <summary>What a tool's page is opened with.</summary>
    internal sealed record ToolPageRequest(
      bool NewPane,
      string ToolPath,
      string Title,
      IEnumerable<string> Values,
      IEnumerable<KeyValuePair<string, string>> Environments,
      GPToolExecuteEventHandler Callback,
      GPExecuteToolFlags ExecuteFlags = GPExecuteToolFlags.Default,
      GPToolDialogFlags DialogFlags = GPToolDialogFlags.Default);

    /// <summary>The tool page asked for last; null while the pane shows its toolboxes.</summary>
    internal ToolPageRequest CurrentToolPage { get; private set; }

    string _searchText;
    /// <summary>The text searched for, as typed in the pane's search box.</summary>
    internal string SearchText
    {
      get => _searchText;
      set => SetProperty(ref _searchText, value);
    }

    /// <summary>Goes back from a tool's page to the toolboxes.</summary>
    internal ICommand OnBack => new RelayCommand(() =>
    {
      CurrentToolPage = null;
      NotifyPropertyChanged(nameof(CurrentToolPage));
    }, () => CurrentToolPage != null);

    /// <summary>The tool located in the toolboxes last.</summary>
    internal IGPItemInfo LocatedTool { get; private set; }

    internal void ShowToolPage(bool newPane, string toolPath, string title, IEnumerable<string> values,
      IEnumerable<KeyValuePair<string, string>> environments, GPToolExecuteEventHandler callback,
      GPExecuteToolFlags executeFlags = GPExecuteToolFlags.Default, GPToolDialogFlags dialogFlags = GPToolDialogFlags.Default,
      bool activate = true)
    {
      CurrentToolPage = new ToolPageRequest(newPane, toolPath, title, values, environments, callback, executeFlags, dialogFlags);
      NotifyPropertyChanged(nameof(CurrentToolPage));
      if (activate)
        Activate(true);
    }

    /// <summary>Shows the toolboxes with the tool selected in them.</summary>
    internal void LocateTool(IGPItemInfo tool)
    {
      CurrentToolPage = null;
      LocatedTool = tool;
      NotifyPropertyChanged(nameof(CurrentToolPage));
      NotifyPropertyChanged(nameof(LocatedTool));
      Activate(true);
    }
  }
}
