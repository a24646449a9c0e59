/*
 * Defines the source level of the change reporter tree, named by the class name that descendants
 * read through GetParent for their Source term. Unlike the map ID and change type nodes, it loads
 * children only when an expansion finds the collection empty, through the base GetChildren with
 * ClassName as key. Failures show a message naming the class.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal class ChangeReporterSourceViewModel : ChangeReporterTreeItemViewModel
  {
    private List<(string OID, CR_ChangeStatus Status, CR_ChangeType ChangeType)> _sourceList;
    private string _className;

    public string ClassName
    {
      get => _className;
      // Setters raise change notifications through SetProperty; the constructor writes _className
      // directly, so nothing is raised at creation.
      set => SetProperty(ref _className, value, "ClassName");
    }

    private string _classAlias;
    public string ClassAlias
    {
      get => _classAlias;
      set => SetProperty(ref _classAlias, value, "ClassAlias");
    }
    private int _layerID;
    public int LayerID
    {
      get => _layerID;
      set => SetProperty(ref _layerID, value, "LayerID");
    }
    private List<int> _layerIDs;
    public List<int> LayerIDs
    {
      get => _layerIDs;
      set => SetProperty(ref _layerIDs, value, "LayerIDs");
    }
    private long[] _inserts;
    public long[] Inserts
    {
      get => _inserts;
      set => SetProperty(ref _inserts, value, "Inserts");
    }
    /// <summary>
    /// Counts entries in _sourceList, which the constructor starts empty.
    /// </summary>
    public int OIDCount
    {
      get => _sourceList.Count;
    }

    public ChangeReporterSourceViewModel(string name, IChangeReporterTreeItem parent) : base(parent)
    {
      Type = TreeItemType.Source;
      IsExpandable = true;
      _className = name;
      _sourceList = new List<(string OID, CR_ChangeStatus Status, CR_ChangeType ChangeType)>();

      this.PropertyChanged += ChangeReporterSourceViewModel_PropertyChanged;
    }
    
    private async void GetChildren()
    {
      try
      {
        await GetChildren(ClassName);
      }
      catch (Exception ex)
      {
        MessageBox.Show($"Unable to load the records for {ClassName}: {ex.Message}");
      }
    }

    private void ChangeReporterSourceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsExpanded")
      {
        // Checks only the count, not ChildrenRetrieved, so a source whose query returned no keys
        // queries again on every expansion.
        if (Children.Count > 0)
        {
          return;
        }

        GetChildren();
      }
    }

    public override string ToString()
    {
      return ClassName;
    }
  }
}
