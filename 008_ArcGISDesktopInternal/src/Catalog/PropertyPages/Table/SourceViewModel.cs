/*
 * Shows the data source properties of one selected table project item and commits the edited
 * values back to its item info. InitializeAsync loads the SOURCE_PROPERTIES set into
 * DataSourceProperties and then subscribes to each displayed name/value pair.
 * DataSource_PropertyChanged writes every change into DataSourcePropertySet and flags the page as
 * modified. CommitAsync removes the keys of unedited pairs from that set and sends what remains to
 * ItemInfoHelper.UpdateItemInfoPropertiesAsync. The subscription step must run before editing,
 * because commit relies on the set already holding the edited values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using Core = ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
  internal class SourceViewModel : ProjectItemPropertyPage
  {
    #region private members

    private ArcGIS.Desktop.Core.Item _projectItem;
    private string _datasourceStatus = Properties.Resources.LoadingMessage;
    private PropertiesViewModel _dataSourceProperties = new PropertiesViewModel();
    private bool _sourceIsLoaded = false;

    #endregion

    #region Constructor, dispose

    // Finalizer
    ~SourceViewModel()
    {
      RelayCommand copyCommand = _copyCmd;
      copyCommand?.Disconnect();
    }

    #endregion

    #region Private Methods

    #region Watch Property Changes

    /// <summary>
    /// Adds or removes DataSource_PropertyChanged on each displayed pair. It does nothing when no
    /// display properties were loaded.
    /// </summary>
    private void WatchDisplayPropertyChanges(bool watch)
    {
      if (this.DataSourceProperties.DisplayProperties == null) { return; }
      foreach (var nameValuePair in this.DataSourceProperties.DisplayProperties)
      {
        if (watch)
          nameValuePair.PropertyChanged += DataSource_PropertyChanged;
        else
          nameValuePair.PropertyChanged -= DataSource_PropertyChanged;
      }
    }
    internal void DataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every change is copied into the native set first. IsModified is then raised once, and only
      // when the pair reports real edits.
      var nameValue = (NameValuePairViewModel)sender;
      if (nameValue == null) { return; }
      this.DataSourcePropertySet.SetValue(nameValue.PropertyName, nameValue.PropertyValue);
      if (IsModified) { return; }
      if (!nameValue.HasEdits) { return; }
      IsModified = true;
    }

    #endregion

    #endregion Private Methods

    #region Public Properties

    public PropertiesViewModel DataSourceProperties
    {
      get { return _dataSourceProperties; }
      set
      {
        SetProperty(ref _dataSourceProperties, value, () => DataSourceProperties);
      }
    }

    public INativePropertySet DataSourcePropertySet { get; set; }

    public bool SourceIsLoaded
    {
      get { return _sourceIsLoaded; }
      set
      {
        SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded);
      }
    }

    public string SourceStatus
    {
      get { return _datasourceStatus; }
      set
      {
        SetProperty(ref _datasourceStatus, value, () => SourceStatus);
      }
    }

    #endregion ///Public Properties

    #region Protected and Public Methods
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        if (!CanShowProperties) return;

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase, isViewError: true);
          return;
        }

        if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, select one item only");
          return;
        }

        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, nothing is selected");
          return;
        }

        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, selected item is null");
          return;
        }

        INativePropertySet dataSourceFieldName;
        try
        {
          // fetch item info values: item and index
          dataSourceFieldName = await ItemInfoHelper.GetDataSourceDisplayPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, exception while retrieving source properties: \n" + ex);
          // The rethrow lands in the outer catch, which sets the error status and still continues
          // to the subscription and enable steps.
          throw;
        }

       
        // A missing key leaves SourceStatus on the loading message and skips the subscription and
        // enable steps.
        if (dataSourceFieldName == null || !dataSourceFieldName.ContainsKey("SOURCE_PROPERTIES"))
        {
          this.SourceIsLoaded = false;
          return;
        }

        //Update the the datasource UI
        this.DataSourcePropertySet = dataSourceFieldName.GetValue("SOURCE_PROPERTIES") as INativePropertySet;
        // The as-cast yields null when the value is not an INativePropertySet, so this is reported
        // as unavailable data.
        if (this.DataSourcePropertySet == null)
        {
          SourceStatus = Properties.Resources.Error_DataSourceInfoNotAvailable;
          this.SourceIsLoaded = false;
          return;
        }
        this.DataSourceProperties.LoadDisplayProperties(this.DataSourcePropertySet);
        this.SourceIsLoaded = true;
      }
      catch (Exception e)
      {
        SourceStatus = Properties.Resources.Error_DataSourceInfoNotAvailable;
        this.SourceIsLoaded = false;
        Trace.WriteLine("--- SourceViewModel : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- SourceViewModel : end ---");

      }

      // Runs after success or after the outer catch, but never after the early returns above.
      WatchDisplayPropertyChanges(true);
      IsEnabled = true;
    }

    protected override Task CommitAsync()
    {
      // The real work is in CommitAsyncInternal, which stays internal so it can be called
      // directly.
      return CommitAsyncInternal();
    }

    internal async Task CommitAsyncInternal()
    {
      int count = 0;
      // INativePropertySet reads properties from item info into a collection.
      // Before updating, any import property that has been edited should be committed.
      // Unchanged properties are removed from the the inative property set.
      foreach (var nameValue in this.DataSourceProperties.DisplayProperties)
      {
        // Because change handling already wrote edited values into the set, removing the unedited
        // keys leaves only the edits to send.
        if (!nameValue.HasEdits)
        {
          this.DataSourcePropertySet.RemoveKey(nameValue.PropertyName);
          count = (int)DataSourcePropertySet.Count();
        }
      }
      // For example, if keys A, B and C are displayed and only B was edited, A and C are removed
      // and the count is 1. A null set gives 0, so the update is skipped.
      count = DataSourcePropertySet?.Count() ?? 0;
      if (count > 0)
      {
        try
        {
          await ItemInfoHelper.UpdateItemInfoPropertiesAsync(ProjectItem.ItemInfoValue, DataSourcePropertySet);
        }
        catch (Exception e)
        {
          // On failure the message box reports the error and the method returns without calling
          // the base commit.
          DialogManager.ShowMessageBox(e.Message, PropertyPagesRes.ApplyingChanges, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
      }
      // Also reached when nothing was edited, so the base commit runs even with no item info
      // update.
      await base.CommitAsync();
    }

    RelayCommand _copyCmd;
    public ICommand CopyCmd
    {
      get
      {
        // Built on first access with an always-true can-execute check.
        return _copyCmd ?? (_copyCmd = new RelayCommand((parameter) => OnCopy(parameter), () => { return true; }, true, true));
      }
    }
    private void OnCopy(object parameter)
    {
      PropertyPagesUtil.CopyDataGrid(parameter);
    }

    #endregion ///Protected and Public Methods
  }
}
