using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A data engineering tool's page in the function pane: the tool with the values and environments it is opened
  /// with, the parameters turned off, the data engineering pane it belongs to and its place in that pane's queue.
  /// </summary>
  internal class DEFunctionViewModel : PropertyChangedBase, IDisposable
  {
    DEFunctionViewModel(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      string title, GPToolExecuteEventHandler notifyHandler, uint dePaneID, List<string> disabled, int indexQueueTool)
    {
      ToolPath = toolPath;
      Values = values;
      Environments = environments;
      Title = title;
      NotifyHandler = notifyHandler;
      DePaneID = dePaneID;
      Disabled = disabled ?? new List<string>();
      IndexQueueTool = indexQueueTool;
    }

    public string ToolPath { get; }
    public string Title { get; }
    public IEnumerable<string> Values { get; }
    public IEnumerable<KeyValuePair<string, string>> Environments { get; }
    public GPToolExecuteEventHandler NotifyHandler { get; private set; }
    public uint DePaneID { get; }
    public List<string> Disabled { get; }
    public int IndexQueueTool { get; }

    /// <summary>The page's view, bound to a new view model of the tool.</summary>
    internal static DEFunction newInstance(string toolPath, IEnumerable<string> values, IEnumerable<KeyValuePair<string, string>> environments,
      bool newTab, string title, GPToolExecuteEventHandler notifyHandler, uint dePaneID, List<string> disabled, int indexQueueTool)
    {
      return new DEFunction
      {
        DataContext = new DEFunctionViewModel(toolPath, values, environments, title, notifyHandler, dePaneID, disabled, indexQueueTool)
      };
    }

    int _panelIndex;
    /// <summary>The panel of the page shown; Back steps down to the first one before it leaves the page.</summary>
    public int PanelIndex
    {
      get => _panelIndex;
      set => SetProperty(ref _panelIndex, value, () => PanelIndex);
    }

    /// <summary>When its tab is closed, the page goes back to its first panel.</summary>
    internal void OnPaneHide()
    {
      PanelIndex = 0;
    }

    /// <summary>The page lets go of the run's handler.</summary>
    public void Dispose()
    {
      NotifyHandler = null;
    }
  }
}
