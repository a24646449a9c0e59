/*
 * Tree view model for a standalone table in the table of contents. The constructor picks a context
 * menu, loads children through the owning view, and builds the display name, prefixing the parent
 * composite layer's name when the map's layers are flattened. Changes on the model keep Name in
 * sync and, for definition filter changes, re-run the active TOC filter. SetFilter decides whether
 * the node matches the current search text and filter. TableRepairClicked lets the user pick a new
 * data source and repairs the map, disabling the repair button until it finishes, while
 * SetMapMemberName reports progress during that repair.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public class TOCStandaloneTableViewModel : TOCMapMemberViewModel, IRepairMapStatusCallback, IRenamableTOCItem
  {
    /// <summary>
    /// Assigned once in the constructor and exposed read-only through StandaloneTable.
    /// </summary>
    private StandaloneTable _standaloneTable;
    /// <summary>
    /// Display name: the table name, or "parent : table" when flattened.
    /// </summary>
    protected string _name;
    /// <summary>
    /// Example: parent layer "Roads" and table "Owners" give "Roads : Owners".
    /// </summary>
    private const string flattenedFormatString = "{0} : {1}";
    /// <summary>
    /// Non-null only while RepairMap runs; SetMapMemberName uses null to ignore calls made outside
    /// a repair.
    /// </summary>
    private CancelableProgressorSource _cancelableProgressorSource;
    private string _tableRepairButtonToolTip = LayerPropertyManagerRes.TableRepair;
    /// <summary>
    /// Enables the repair button; cleared during a repair and for tables inside a
    /// NetworkAnalystLayer.
    /// </summary>
    private bool _isRedBangEnabled = true;

    /// <summary>
    /// Order matters: _standaloneTable is set before UpdateExpanderAndConnectingLine and
    /// IsFlattened, because both read StandaloneTable.
    /// </summary>
    public TOCStandaloneTableViewModel(StandaloneTable standaloneTable, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(standaloneTable, control, root, parent)
    {
      Children = new ObservableCollection<TreeViewItemViewModel>();
      _standaloneTable = standaloneTable;

      // When WorkspaceViewManager reports that only view fields can be edited, a separate context
      // menu is used.
      if (WorkspaceViewManager.CanOnlyEditViewFields(Model as MapMember))
        _contextMenuID = "esri_mapping_unregisteredStandaloneTableContextMenu";
      else
        _contextMenuID = "esri_mapping_standaloneTableContextMenu";

      // Starts expanded, and children are loaded right away through the owning TOC view.
      _isExpanded = true;
      EnsureLoaded();
      UpdateExpanderAndConnectingLine();
      _name = standaloneTable.Name;

      CompositeLayerWithTables parentLayer = null;
      // A flattened name is built from two names, so renaming is disabled for it.
      if (IsFlattened(out parentLayer))
      {
        _name = string.Format(flattenedFormatString, parentLayer.Name, standaloneTable.Name);
        _canRename = false;
      }

      // Checked only when the node sits under a map view model; a table inside a
      // NetworkAnalystLayer keeps the repair button disabled and shows a managed-subtable tooltip.
      if(FindParent<TOCMapViewModel>() != null)
      {
        if (StandaloneTable?.Container is NetworkAnalystLayer)
        {
          IsRedBangEnabled = false;
          TableRepairButtonToolTip = LocalResources.TOCRes.BrokenManagedSubtable;
        }
      }

      // A parent change alters the expander rules, so they are recomputed; Dispose removes this
      // handler.
      PropertyChanged += OnTOCStandaloneTableViewModelPropertyChanged;
      return;
    }

    void OnTOCStandaloneTableViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Parent")
        UpdateExpanderAndConnectingLine();
    }

    public override void Dispose()
    {
      PropertyChanged -= OnTOCStandaloneTableViewModelPropertyChanged;
      base.Dispose();
    }

    /// <summary>
    /// Hidden keeps the expander's space, while Collapsed removes it. The default is Hidden in the
    /// data source view and Collapsed elsewhere. A table in any other composite layer keeps that
    /// default but gets no connecting line type with its connector shown. A table held directly by
    /// a map becomes Hidden if any SubtypeGroupTable appears in the map snapshot.
    /// </summary>
    internal virtual void UpdateExpanderAndConnectingLine()
    {
      Visibility visibility = Visibility.Visible;
      if (_tocView is DataSourceView)
      {
        visibility = Visibility.Hidden;
      }
      else
      {
        visibility = Visibility.Collapsed;
      }

      // for nested tables, only tables in an edit layer have expanders
      if (StandaloneTable?.Container is CompositeLayerWithTables parentLayer)
      {
        if (parentLayer is ILayerContainerEdit)
          visibility = Visibility.Hidden;
        else
        {
          ConnectingLineType = ConnectingLineTypeEnum.None;
          ConnectorLineVisibility = Visibility.Visible;
        }
      }
      else if (StandaloneTable?.Container is Map map)
      {
        // Scans the whole snapshot each time, so any SubtypeGroupTable anywhere in the map changes
        // this table's expander.
        if (map.GetSnapshot().Any(t=> t is SubtypeGroupTable))
        {
          visibility = Visibility.Hidden;
        }
      }
      ExpanderVisibility = visibility;
    }

    /// <summary>
    /// Child creation is left to the current TOC view, and the node is then marked loaded.
    /// </summary>
    internal override void LoadChildren()
    {
        _tocView.LoadMapMemberChildren(this);
        IsLoaded = true;
    }

    /// <summary>
    /// Does the same synchronous work as LoadChildren on the calling thread and returns an already
    /// completed task.
    /// </summary>
    protected override Task LoadChildrenAsync()
    {
      _tocView.LoadMapMemberChildren(this);
      IsLoaded = true;
      return Task.FromResult(0);
    }

    public string Name
    {
      get
      {
        return _name;
      }
      private set
      {
        // Raises a change notification so bound labels refresh; it is only called from
        // MapMember_PropertyChanged.
        SetProperty(ref _name, value, () => Name);
      }
    }

    public override string[] LabelsForKeySearch
    {
      get
      {
        // Key search matches the displayed name, which includes the parent prefix when flattened.
        return new string[] { Name };
      }
    }

    /// <summary>
    /// Compatible when every selected item is a map member view model and none is an ancestor of
    /// this node; an empty selection gives true. Example: selecting this table together with its
    /// parent composite layer gives false.
    /// </summary>
    public override bool IsCompatibleWithSelection
    {
      get
      {
        var parents = GetAncestors();
        foreach (TreeViewItemViewModel viewModel in Root.ItemSelection.SelectedItems)
        {
          var mapMemberItemVM = viewModel as TOCMapMemberViewModel;
          if (mapMemberItemVM == null)
            return false;
          if (parents.Contains(viewModel))
            return false;
        }
        return true;
      }
    }

    public override void ItemProperties()
    {
      // Opens properties through the module's selection-based method rather than passing this
      // table.
      MappingModule.Current.ShowSelectedStandaloneTableProperties();
    }

    public override bool CanDrag
    {
      get
      {
        // Dragging is allowed only when the table's container implements ILayerContainerEdit.
        return this.StandaloneTable.Container is ILayerContainerEdit;
      }
    }

    public StandaloneTable StandaloneTable
    {
      get
      {
        return _standaloneTable;
      }
    }

    protected override void MapMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.MapMember_PropertyChanged(sender, e);
      // The comparison ignores case; the name is rebuilt with the same flattening rule the
      // constructor uses.
      if (string.Compare(e.PropertyName, "Name", true) == 0)
      {
        CompositeLayerWithTables parentLayer = null;
        if (IsFlattened(out parentLayer))
        {
          this.Name = string.Format(flattenedFormatString, parentLayer.Name, StandaloneTable.Name);
        }
        else
        {
          this.Name = StandaloneTable.Name;
        }
      }

      // Runs for every property change; RefreshFilter ignores everything except DefinitionFilter.
      RefreshFilter(e.PropertyName);
    }

    /// <summary>
    /// Acts only when the selected TOC filter depends on the definition query or on async results;
    /// any other filter is left as it is.
    /// </summary>
    private void RefreshFilter (string propertyName)
    {
      if (string.Compare(propertyName, "DefinitionFilter", true) == 0)
      {
        // re-run definite queries search
        if (this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.ActiveDefinitionQuery)
        {
          // TOCUtils picks which view model gets re-filtered, and SetFilter on it is posted to the
          // UI thread.
          var targetVM = TOCUtils.FindTargetVMForRefreshFilter(this);
          Utilities.StartOnUIThread(() =>
          {
            targetVM.SetFilter();
          });
        }

        // re-run the time or range search
        else if (this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.TimeEnabled ||
          this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.RangeEnabled)
        {
          // Fire-and-forget. The async results must be recomputed before SetFilter runs, because
          // SetFilter reads AsyncFilterMapMemberResults.
          Util.NonAwaitCall(async () =>
          {
            await this.TOCControlViewModel.RecomputeAsyncFilterResults();

            var targetVM = TOCUtils.FindTargetVMForRefreshFilter(this);
            await Utilities.StartOnUIThread(() =>
              {
                targetVM.SetFilter();
              });
          });
        }
      }
    }

    /// <summary>
    /// True only when the map view model's categorization flattens layers and the table's container
    /// is a CompositeLayerWithTables; parentLayer is null whenever it returns false.
    /// </summary>
    private bool IsFlattened(out CompositeLayerWithTables parentLayer)
    {
      parentLayer = null;
      TOCMapViewModel mapVM = FindParent<TOCMapViewModel>();
      if (mapVM != null && mapVM.Categorization != null && mapVM.Categorization.LayersAreFlattened)
      {
        parentLayer = this.StandaloneTable.Container as CompositeLayerWithTables;
        return (parentLayer != null);
      }
      return false;
    }
    /// <summary>
    /// With no filter or the None filter, a name containing the trimmed search text (ignoring case)
    /// matches. With another filter the name must still contain the text, and the table must also
    /// be any table under the standalone table filter, be broken, have a non-empty definition
    /// expression, or have its URI in the async results. Example: search "own" with the
    /// broken-connection filter matches "Owners" only if its connection is broken.
    /// </summary>
    internal override void SetFilter()
    {
      string filterText = this.TOCControlViewModel.SearchText;
      bool showAll = this.TOCControlViewModel.SelectedFilter == null ||
        this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.None;
      bool showBrokenConnectionStatus = this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.BrokenConnectionStatus;
      bool showActiveDefinitionQuery = this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.ActiveDefinitionQuery;
      bool showStandaloneTable = this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.StandaloneTable;

      // any text search and "showall"   
      bool searchTextMatchesInFilter = !string.IsNullOrEmpty(this.StandaloneTable.Name) && this.StandaloneTable.Name.Contains(filterText.Trim(), StringComparison.InvariantCultureIgnoreCase);

      if (searchTextMatchesInFilter && showAll)
      {
        DeclareMatchAndEnsureVisible(true);
        return;
      }

      // not "showAll"
      if (!showAll)
      {
        bool found = false;

        // the projected search matches with each filter
        if ((showStandaloneTable ||
             (showBrokenConnectionStatus && _standaloneTable.ConnectionStatus == ConnectionStatus.Broken)) &&
             searchTextMatchesInFilter)
        {
          found = true;
        }
        else if ((showActiveDefinitionQuery && !string.IsNullOrEmpty(_standaloneTable.DefinitionFilter?.DefinitionExpression)) &&
                  searchTextMatchesInFilter)
        {
          found = true;
        }
        else if (this.TOCControlViewModel.AsyncFilterMapMemberResults.Contains(this.StandaloneTable.URI) &&
                  searchTextMatchesInFilter)
        {
          found = true;
        }

        if (found)
        {
          // just search - text match
          DeclareMatchAndEnsureVisible(true);
          return;
        }
      }

      // did not find a match        
      this.MatchesSearch = false;
    }

    public string TableRepairButtonToolTip
    {
      get { return _tableRepairButtonToolTip; }
      // Bound tooltip text for the repair button.
      set { SetProperty(ref _tableRepairButtonToolTip, value, "TableRepairButtonToolTip"); }
    }

    public bool IsRedBangEnabled
    {
      get { return _isRedBangEnabled; }
      // Raises the notification on every set, even when the value is unchanged.
      protected internal set
      {
        _isRedBangEnabled = value;
        NotifyPropertyChanged("IsRedBangEnabled");
      }
    }

    /// <summary>
    /// The finally block turns the button back on at every exit, including early returns and
    /// exceptions.
    /// </summary>
    internal async Task TableRepairClicked()
    {
      try
      {
        IsRedBangEnabled = false;

        // nothing to do
        if (StandaloneTable == null)
        {
          await Task.FromResult(0);
          return;
        }

        // A null result goes straight to browsing. A blank string tries a version repair next,
        // where null ends the repair. Non-blank text is used as the connection directly.
        string dataConnectionXML = await TryGetUserRepairQueryLayer(StandaloneTable);
        if (dataConnectionXML != null && string.IsNullOrWhiteSpace(dataConnectionXML))
        {
          dataConnectionXML = await TryGetUserRepairVersion(StandaloneTable);
          if (dataConnectionXML == null)
            return;
        }
        
        //get connection
        if (string.IsNullOrWhiteSpace(dataConnectionXML))
        {
          // The dialog allows only tables and a single selection; a cancelled dialog or an empty
          // selection ends the repair with nothing changed.
          BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_tables_all")
          { Title = DataSourceViewRes.BrowseDataSource, IsMultipleSelect = false, SaveLocation = true };
          bool? response = BrowseDialog.ShowDialog(env);
          if (!response.HasValue || !response.Value)
          {
            await Task.FromResult(0);
            return;
          }

          IItemInternal selectedItemInfo = env.SelectedItems.FirstOrDefault();
          if (selectedItemInfo == null)
          {
            await Task.FromResult(0);
            return;
          }
          
          // Item info becomes a data connection value; for feature service tables that value is
          // then passed to the authoring service on the QueuedTask thread.
          dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(selectedItemInfo.ItemInfoValue);
          //Convert URI to actual DataConnection XML for Feature Service Table
          if (DataSourcesUtil.IsItemInfoTypeIDFeatureServiceTable(selectedItemInfo.ItemInfoValue))
          {
            dataConnectionXML = await QueuedTask.Run(() =>
            {
              return MappingModule.Current.MapAuthoringService.QueryDataConnectionFromFeatureServiceTableURI(dataConnectionXML);
            });
          }
          
          //We need to check that the table has subtypes before we allow the repair to continue (BUG-000137372)
          if (_standaloneTable is SubtypeGroupTable) // if we're repairing a SubtypeGroupTable, we have to make sure the table we're replacing it with has subtypes
          {
            // The check runs on the QueuedTask thread; a table without subtypes ends the repair,
            // with a warning unless in test mode.
            bool bHasSubtypes = await QueuedTask.Run(() =>
            {
              return MappingModule.Current.MapAuthoringService.DoesTableHaveSubtypes(dataConnectionXML);
            });

            if (!bHasSubtypes)
            {
              if (!FrameworkApplication.TestMode)
              {
                DialogManager.ShowMessageBox(DataSourceViewRes.TableNoSubtypes, DataSourceViewRes.BrowseDataSource, MessageBoxButton.OK, MessageBoxImage.Warning);
              }

              await Task.FromResult(0);
              return;
            }
          }
              
          //If user selected item is not a table skip repairing layer.
          if (await Util.DeserializeCIMObjectAsync<CIMDataConnection>(dataConnectionXML) == null)
          {
            await Task.FromResult(0);
            return;
          }
        }
           
        bool bCanceled = false;
        // RepairMap gets this object as its status callback, so SetMapMemberName can update this
        // progressor's status while the field is set.
        using (_cancelableProgressorSource = new CancelableProgressorSource(DataSourceViewRes.RepairMap, SymbolizerRes.GenerateUniqueValuesCancel, false))
        {
          try
          {
            bCanceled = await MappingModule.RepairMap(_standaloneTable.ProjectID, _standaloneTable.Map.URI, _standaloneTable.URI, dataConnectionXML, false, this, _cancelableProgressorSource.Progressor);
          }
          catch
          {
            // Any exception from RepairMap is treated like a cancel, which skips the definition
            // update below.
            bCanceled = true;
          }
        }
        // Cleared after disposal so later SetMapMemberName calls do nothing.
        _cancelableProgressorSource = null;
        if (bCanceled)
          return;

        using (ProgressorSource updatingDefinitionProgressor = new ProgressorSource(DataSourceViewRes.RepairMapUpdateCIM, false))
        {
          // Definitions changed by the repair are pushed on the QueuedTask thread with their own
          // progressor.
          await QueuedTask.Run(() =>
          {
            MappingModule.Current.MapAuthoringService.UpdateDefinitionsChangedByRepairMap();
          }, updatingDefinitionProgressor.Progressor);
        }

        //If the list is filtered we need to refilter
        if (this.TOCControlViewModel.SelectedFilter == LocalResources.TOCRes.BrokenConnectionStatus)
        {
          // Only the broken-connection filter is re-run, since the repaired table may no longer
          // match it.
          this.TOCControlViewModel.RunFilterSearch();
        }
        UpdateMapHasVersionableDataSourcesState();
      }
      catch (Exception ex)
      {
        // The exception is swallowed and only written to trace output; nothing is shown to the
        // user.
        System.Diagnostics.Trace.WriteLine("--- RepairDataSourceClicked failed : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- RepairDataSourceClicked failed : end ---");
      }
      finally
      {
        IsRedBangEnabled = true;
      }
    }

    /// <summary>
    /// Shows the name of the member being processed, or clears the status once cancellation has
    /// been requested; ignored when no repair is running.
    /// </summary>
    public void SetMapMemberName(string mapMemberName)
    {
      if (_cancelableProgressorSource == null)
        return;
      if (_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
        _cancelableProgressorSource.Status = string.Empty;
      else
        _cancelableProgressorSource.Status = mapMemberName;
    }

    /// <summary>
    /// The same fixed icon for every table; virtual so subclasses can supply another.
    /// </summary>
    public virtual ImageSource IconImage => ImageResourceUtility.FindResourceImage("TableOpen16");

    /// <summary>
    /// Requires renaming to be enabled, a table present and a new name that differs from the
    /// table's own name (case-sensitive). Example: "Owners" to "Owners" gives false.
    /// </summary>
    bool IRenamableTOCItem.CanRename(string newName)
    {
      return (CanRename) && (StandaloneTable != null) && (newName != StandaloneTable.Name);
    }

    /// <summary>
    /// Checks CanRename again, then runs a RenameMapMemberOperation through the supplied operation
    /// manager.
    /// </summary>
    async Task IRenamableTOCItem.DoRenameOperationAsync(string newName, OperationManager mapOperationManager)
    {
      if (!((IRenamableTOCItem)this).CanRename(newName))
        return;

      await mapOperationManager.DoAsync(new RenameMapMemberOperation(StandaloneTable, newName));
    }
  }
}
