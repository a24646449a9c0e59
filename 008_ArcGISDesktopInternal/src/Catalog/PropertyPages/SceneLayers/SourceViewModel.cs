/*
 * Shows the data source properties and, when the item info has them, the spatial reference of one
 * selected scene layer project item on a property page. InitializeAsync runs the base setup,
 * checks that exactly one item is selected and reachable, then fetches display properties from the
 * item info and loads the SOURCE_PROPERTIES set into DataSourceProperties. SourceIsLoaded,
 * ShowSpatialReference and SourceStatus tell the view which parts to show. Every failure is
 * handled inside InitializeAsync, which reports it through SourceStatus or the trace log. CopyCmd
 * passes its parameter to PropertyPagesUtil.CopyDataGrid.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Win32;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using Core = ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.SceneLayers
{
  internal class SourceViewModel : ProjectItemPropertyPage
  {
    #region private members

    /// <summary>
    /// Holds the first selected project item. It is set only after the selection checks in
    /// InitializeAsync pass.
    /// </summary>
    private ArcGIS.Desktop.Core.Item _projectItem;
    /// <summary>
    /// Starts as the loading message and is replaced with error text only on failure paths, so a
    /// missing SOURCE_PROPERTIES key leaves the loading text in place.
    /// </summary>
    private string _sourceStatus = Properties.Resources.LoadingMessage;
    private PropertiesViewModel _dataSourceProperties = new PropertiesViewModel();
    private bool _sourceIsLoaded = false;
    private bool _showSpatialReference = false;
    private SpatialReferenceViewModel _spatialReferenceViewModel;

    #endregion

    #region Constructor, dispose

    // Finalizer
    ~SourceViewModel()
    {
      // The command is created lazily by CopyCmd, so it may never exist; the null-conditional call
      // skips it in that case.
      RelayCommand copyCommand = _copyCmd;
      copyCommand?.Disconnect();
    }

    #endregion

    #region Public Properties
    public PropertiesViewModel DataSourceProperties
    {
      get { return _dataSourceProperties; }
      set
      {
        SetProperty(ref _dataSourceProperties, value, () => DataSourceProperties);
      }
    }

    public SpatialReferenceViewModel SpatialReferenceViewModel
    {
      get { return _spatialReferenceViewModel; }
      set
      {
        SetProperty(ref _spatialReferenceViewModel, value, () => SpatialReferenceViewModel);
      }
    }

    /// <summary>
    /// Plain auto-property with no change notification; it holds the raw SOURCE_PROPERTIES set that
    /// feeds DataSourceProperties.
    /// </summary>
    public INativePropertySet DataSourcePropertySet { get; set; }

    public bool SourceIsLoaded
    {
      get { return _sourceIsLoaded; }
      set
      {
        SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded);
      }
    }

    public bool ShowSpatialReference
    {
      get { return _showSpatialReference; }
      set
      {
        SetProperty(ref _showSpatialReference, value, () => ShowSpatialReference);
      }
    }

    public string SourceStatus
    {
      get { return _sourceStatus; }
      set
      {
        SetProperty(ref _sourceStatus, value, () => SourceStatus);
      }
    }
    #endregion ///Public Properties

    #region Protected and Public Methods
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // This and the later early returns skip the final IsEnabled assignment, so the page keeps
        // whatever enabled state the base set.
        if (!CanShowProperties) return;

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase, true);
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

        // The single-item check above makes index 0 the only selected item.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, selected item is null");
          return;
        }
        // The fetch reads ProjectItem from the base class, not the _projectItem field.
        INativePropertySet dataSourceFieldName;
        try
        {
          // fetch item info values: item and index
          dataSourceFieldName = await ItemInfoHelper.GetDataSourceDisplayPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> SourceViewModel : Initialize failed, exception while retrieving source properties: \n" + ex);
          // This path returns before the end of the method, so it has to enable the page itself.
          SourceStatus = Properties.Resources.Error_DataSourceInfoNotAvailable;
          this.SourceIsLoaded = false;
          IsEnabled = true;
          return;
        }

        // With no source properties, the page reports not loaded but does not enable itself.
        if (dataSourceFieldName == null || !dataSourceFieldName.ContainsKey("SOURCE_PROPERTIES"))
        {
          this.SourceIsLoaded = false;
          return;
        }

        //Update the the datasource UI
        this.DataSourcePropertySet = dataSourceFieldName.GetValue("SOURCE_PROPERTIES") as INativePropertySet;
        // The as-cast yields null when the stored value is not an INativePropertySet, which is
        // treated as missing data.
        if (this.DataSourcePropertySet == null)
        {
          SourceStatus = Properties.Resources.Error_DataSourceInfoNotAvailable;
          this.SourceIsLoaded = false;
          return;
        }
        this.DataSourceProperties.LoadDisplayProperties(this.DataSourcePropertySet);
        // SourceIsLoaded is set before the optional spatial reference step, so a failure there
        // still shows the loaded source grid.
        this.SourceIsLoaded = true;

        // spatial reference
        if (dataSourceFieldName.ContainsKey("SPATIAL_REFERENCE_PROPERTIES"))
        {
          INativePropertySet nativeProperties = dataSourceFieldName.GetValue("SPATIAL_REFERENCE_PROPERTIES") as INativePropertySet;
          SpatialReferenceViewModel = new SpatialReferenceViewModel();
          await SpatialReferenceViewModel.Initialize(nativeProperties);
          // The section is shown only when the initialized view model reports spatial reference
          // properties.
          ShowSpatialReference = SpatialReferenceViewModel.HasSpatialReferenceProperties;
        }
      }
      catch (Exception e)
      {
        // Catches failures from the base initialization and the spatial reference setup, then
        // falls through to enable the page.
        SourceStatus = Properties.Resources.Error_DataSourceInfoNotAvailable;
        this.SourceIsLoaded = false;
        Trace.WriteLine("--- SourceViewModel : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- SourceViewModel : end ---");

      }
      IsEnabled = true;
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
