/*
 * Represents one map ID level in the change reporter tree, keyed by the MapID string. Each
 * IsExpanded change clears the children and reloads them through the base GetChildren with MapID
 * as the key value. Descendants read MapID through GetParent when GetQuery builds their filter.
 */
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal class ChangeReporterMapIDViewModel : ChangeReporterTreeItemViewModel
  {
    Dictionary<string, List<(string OID, CR_ChangeStatus Status, CR_ChangeType ChangeType)>> _sourcesDict;

    readonly string[] ChartChangesFields = { "Source", "Source_OID", "Status", "ChangeType" };

    private string _mapID;
    public string MapID
    {
      get { return _mapID; }
      // Raises a MapID change notification; the constructor writes the field directly, so no
      // notification is raised at creation.
      set { SetProperty(ref _mapID, value, "MapID"); }
    }
    public ChangeReporterMapIDViewModel(string name, IChangeReporterTreeItem parent) : base(parent)
    {
      Type = TreeItemType.MapID;
      IsExpandable = true;
      _mapID = name;
      _sourcesDict = new Dictionary<string, List<(string OID, CR_ChangeStatus Status, CR_ChangeType ChangeType)>>();

      this.PropertyChanged += OnPropertyChanged;
    }

    private async void GetChildren()
    {
      try
      {
        await GetChildren(MapID);
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsExpanded")
      {
        // Reloading on collapse as well as on expand keeps the list current, at one service query
        // per toggle.
        Children.Clear();

        GetChildren();
      }
    }

    public override string ToString()
    {
      return MapID;
    }
  }
}
