/*
 * Shows the geolocation properties of one selected data source item (spatial reference,
 * model-to-world transformation, domain/resolution/tolerance and extent) and lets the user change
 * the transformation or the coordinate system. InitializeAsync fetches one native property set for
 * the item; for each known key it contains, it builds a child view model or a row list and raises
 * the matching Show flag the view binds to. ReinitializeAsync clears the world-file rows and runs
 * InitializeAsync again. _projectItem is set during initialization and is read later by both
 * modify commands. After a successful change, each command reloads the sheet through
 * ReloadSheetAsync on the dispatcher, which leads back into initialization.
 */
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ESRI.ArcGIS.ItemIndex;
using System;
using ExtentViewModel = ArcGIS.Desktop.Internal.Mapping.ExtentViewModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using System.IO;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  internal class GeolocationViewModel : ProjectItemPropertyPage
  {
    public GeolocationViewModel()
    {
    }

    #region members used for data sources file properties
    /// <summary>
    /// First selected project item, assigned in InitializeAsync once the selection guards pass;
    /// OnModifyModelToWorld and OnModifySpatialReference read it, so they rely on initialization
    /// having reached that point.
    /// </summary>
    private Item _projectItem;
    private bool _showExtent;
    private bool _showSpatialReference;
    private bool _showDomainResolutionTolerance;
    private ExtentViewModel _extentViewModel;
    private SpatialReferenceViewModel _spatialReferenceViewModel;
    private DomainResolutionToleranceViewModel _domainResolutionToleranceViewModel;
    /// <summary>
    /// Readonly and never replaced, so the view's binding stays attached; rows are appended by
    /// PopulateNameValuePairCollection and removed only by ReinitializeAsync.
    /// </summary>
    private readonly ObservableCollection<NameValuePairViewModel> _worldFileProperties = new ObservableCollection<NameValuePairViewModel>();
    private bool _showWorldFileProperties;
    /// <summary>
    /// Starts true and becomes false only when the property set contains the model-to-world key.
    /// </summary>
    private bool _hasUnknownModelToWorldTransformation = true;
    #endregion

    #region properties used for dataSources file properties

    public ExtentViewModel ExtentViewModel
    {
      get { return _extentViewModel; }
      set { SetProperty(ref _extentViewModel, value, () => ExtentViewModel); }
    }
    public SpatialReferenceViewModel SpatialReferenceViewModel
    {
      get { return _spatialReferenceViewModel; }
      set { SetProperty(ref _spatialReferenceViewModel, value, () => SpatialReferenceViewModel); }
    }
    public DomainResolutionToleranceViewModel DomainResolutionToleranceViewModel
    {
      get { return _domainResolutionToleranceViewModel; }
      set { SetProperty(ref _domainResolutionToleranceViewModel, value, () => DomainResolutionToleranceViewModel); }
    }
    public bool ShowExtent
    {
      get { return _showExtent; }
      set { SetProperty(ref _showExtent, value, () => ShowExtent); }
    }
    public bool ShowSpatialReference
    {
      get { return _showSpatialReference; }
      set { SetProperty(ref _showSpatialReference, value, () => ShowSpatialReference); }
    }
    public bool ShowDomainResolutionTolerance
    {
      get { return _showDomainResolutionTolerance; }
      set { SetProperty(ref _showDomainResolutionTolerance, value, () => ShowDomainResolutionTolerance); }
    }
    public ObservableCollection<NameValuePairViewModel> WorldFileProperties
    {
      get { return _worldFileProperties; }
    }
    public bool ShowWorldFileProperties
    {
      get { return _showWorldFileProperties; }
      set { SetProperty(ref _showWorldFileProperties, value, () => ShowWorldFileProperties); }
    }
    public bool HasUnknownModelToWorldTransformation
    {
      get { return _hasUnknownModelToWorldTransformation; }
      set { SetProperty(ref _hasUnknownModelToWorldTransformation, value, () => HasUnknownModelToWorldTransformation); }
    }

    #endregion

    #region Reinitialize

    /// <summary>
    /// The clear has to come before InitializeAsync because PopulateNameValuePairCollection only
    /// appends; without it a reload would show every transformation row twice.
    /// </summary>
    protected override async Task ReinitializeAsync()
    {
      await base.ReinitializeAsync();
      this.WorldFileProperties.Clear();
      this.ShowWorldFileProperties = false;
      await this.InitializeAsync();
    }
    #endregion
    #region Initialize

    /// <summary>
    /// The guards run in a fixed order: showable page, data connection, a single item, a selection,
    /// then a non-null item. An early return inside the try skips the IsEnabled assignment at the
    /// end, because that line sits after the try/catch and not in a finally. Only a completed run
    /// or a caught exception enables the page.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();
        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase, true, false);
          return;
        }

        if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> " + GetType().Name + ": Initialize failed, select one item only");
          return;
        }

        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, nothing is selected");
          return;
        }

        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, selected item is null");
          return;
        }

        INativePropertySet datasourcesFileProperties;

        // A failure here is pushed to the user and traced; the view stays hidden.
        try
        {
            datasourcesFileProperties = await ItemInfoHelper.GetDataSourcesGeolocationPropertiesFromItemInfoAsync(_projectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> GeolocationViewModel : Initialize failed, exception while retrieving datasources file properties: \n" + ex);
          PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true, false);
          return;
        }

        // Each section is shown only when its key is present; a missing key leaves the child view
        // model unset and its Show flag at its previous value.
        if (datasourcesFileProperties.ContainsKey(SpatialReferencePropertiesKey))
        {
          var key = datasourcesFileProperties.GetValue(SpatialReferencePropertiesKey);
          INativePropertySet spatialReferenceProperties = key as INativePropertySet;
          SpatialReferenceViewModel = new SpatialReferenceViewModel();
          await SpatialReferenceViewModel.Initialize(spatialReferenceProperties);
          // The flag follows what the child view model reports, so a spatial reference key with no
          // usable content still leaves the section hidden.
          ShowSpatialReference = SpatialReferenceViewModel.HasSpatialReferenceProperties;
        }
        // if we don't have ModelToWorld properties, then we don't have a transformation.
        if (datasourcesFileProperties.ContainsKey(ModelToWorldTransformationPropertiesKey))
        {
          var key = datasourcesFileProperties.GetValue(ModelToWorldTransformationPropertiesKey);
          INativePropertySet modelToWorldTransformationProperties = key as INativePropertySet;
          // Adds one row per entry in the nested set, with each value turned into text by
          // Convert.ToString; the method's boolean result is not used here.
          PopulateNameValuePairCollection(modelToWorldTransformationProperties, WorldFileProperties);
          HasUnknownModelToWorldTransformation = false;
        }
        if (datasourcesFileProperties.ContainsKey(DomainResolutionPropertiesKey))
        {
            var key = datasourcesFileProperties.GetValue(DomainResolutionPropertiesKey);
            INativePropertySet domainResolutionToleranceProperties = key as INativePropertySet;
            // Here the nested value is checked after the cast, so a value that is not a property
            // set leaves the section hidden.
            if (domainResolutionToleranceProperties != null)
            {
                DomainResolutionToleranceViewModel = new DomainResolutionToleranceViewModel();
                DomainResolutionToleranceViewModel.Initialize(domainResolutionToleranceProperties);
                ShowDomainResolutionTolerance = true;
            }
        }
        if (datasourcesFileProperties.ContainsKey(ExtentPropertiesKey))
        {
          var key = datasourcesFileProperties.GetValue(ExtentPropertiesKey);
          INativePropertySet extentProperties = key as INativePropertySet;
          ExtentViewModel = new ExtentViewModel(true, true);
          await ExtentViewModel.Initialize(extentProperties, false, false);
          ShowExtent = true;
        }

        // Set even when the model-to-world key was absent, so the world-file section still shows;
        // its rows are empty and HasUnknownModelToWorldTransformation stays true.
        ShowWorldFileProperties = true;

        ShowView = true;
      }
      catch (Exception ex)
      {
        // Any exception thrown after the guards hides the view and shows the generic retrieval
        // error. The trace receives only the exception message, not the stack.
        ShowView = false;
        PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true, false);

        Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, exception while retrieving data sources file properties: \n");
        Trace.WriteLine("--------> " + GetType().Name + " : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--------> " + GetType().Name + " : end ---");
      }
      IsEnabled = true;
    }
    #endregion //Initialize

    protected override void Uninitialize()
    {

    }

    /// <summary>
    /// Returns false and leaves destination untouched when source is null. Otherwise it walks the
    /// entries by index through GetKeyValue, so destination receives them in index order. A null
    /// value becomes an empty string through Convert.ToString.
    /// </summary>
    private bool PopulateNameValuePairCollection(INativePropertySet source, IList<NameValuePairViewModel> destination)
    {
      if (source == null)
      {
        return false;
      }

      for (int index = 0; index < source.Count(); ++index)
      {
        string key;
        object value;
        source.GetKeyValue(index, out key, out value);
        destination.Add(new NameValuePairViewModel(key, Convert.ToString(value), true));
      }
      return true;
    }

    // Clean-up
    ~GeolocationViewModel()
    {
      // The commands are created lazily, so any of them may still be null at finalization; the
      // null-conditional calls skip those.
      _copyCmd?.Disconnect();
      _modifyModelToWorldCommand?.Disconnect();
      _modifySpatialReferenceCommand?.Disconnect();
    }

    #region constants
    /// <summary>
    /// Keys looked up in the property set returned by
    /// GetDataSourcesGeolocationPropertiesFromItemInfoAsync; each maps to a nested property set.
    /// </summary>
    internal const string SpatialReferencePropertiesKey = "DATASOURCES_SPATIALREFERENCE_PROPERTIES";
    internal const string ModelToWorldTransformationPropertiesKey = "DATASOURCES_MODELTOWORLDTRANSFORM_PROPERTIES";
    internal const string DomainResolutionPropertiesKey = "DOMAIN_RESOLUTION_TOLERANCE_PROPERTIES";
    internal const string ExtentPropertiesKey = "EXTENT_PROPERTIES";
    #endregion
    #region commands
    /// <summary>
    /// Each command is created on the first read of its property and reused after that.
    /// </summary>
    private RelayCommand _copyCmd, _modifyModelToWorldCommand, _modifySpatialReferenceCommand;
    public ICommand CopyCmd
    {
      // The can-execute delegate always returns true, so the copy command is never disabled.
      get { return _copyCmd ?? (_copyCmd = new RelayCommand(OnCopy, () => true, true, true)); }
    }
    public ICommand ModifyModelToWorldCmd
    {
        get { return _modifyModelToWorldCommand ?? (_modifyModelToWorldCommand = new RelayCommand(OnModifyModelToWorld, () => true, true, true)); }
    }
    public ICommand ModifySpatialReferenceCmd
    {
        get { return _modifySpatialReferenceCommand ?? (_modifySpatialReferenceCommand = new RelayCommand(OnModifySpatialReference, () => true, true, true)); }
    }

    /// <summary>
    /// The parameter may be a single DataGrid or an object array of them. The first copyContent
    /// call handles the single case and does nothing for an array, because an array is not a
    /// DataGrid. Each grid adds its text followed by a line break. For example, two grids produce
    /// two blocks separated by a newline. Because AppendLine always adds a line break, any DataGrid
    /// makes content non-empty, even one with no realized rows. A parameter with no grid leaves the
    /// clipboard untouched.
    /// </summary>
    private void OnCopy(object parameter)
    {
      StringBuilder content = new StringBuilder();
      Action<object> copyContent = item =>
      {
        var dataGrid = item as DataGrid;
        if (dataGrid != null)
        {
          content.AppendLine(dataGrid.GetContent());
        }
      };
      copyContent(parameter);
      var items = parameter as object[];
      if (items != null)
      {
        foreach (var item in items)
        {
          copyContent(item);
        }
      }
      if (content.Length > 0)
      {
        VirtualClipboard.Clear();
        VirtualClipboard.SetText(content.ToString());
      }
    }

    /// <summary>
    /// Shows the dialog modally and commits only when DialogResult is true; a null result counts as
    /// false through GetValueOrDefault. The surrounding catch covers building the dialog, showing
    /// it and starting Commit, but not the continuation, which reports its own fault.
    /// </summary>
    private void OnModifyModelToWorld()
    {
        try
        {
            // Uses the current horizontal and vertical WKT; SpatialReferenceViewModel is set only
            // when the item reported spatial reference properties, else both WKT are empty.
            var modelToWorldViewModel = new Dialogs.ModelToWorld.ModelToWorldViewModel(_projectItem, SpatialReferenceViewModel?.Wkt ?? string.Empty, SpatialReferenceViewModel?.VerticalWkt ?? string.Empty);
            DialogManager.ShowDialog(modelToWorldViewModel);
            if (modelToWorldViewModel.DialogResult.GetValueOrDefault())
            {
                // The commit finishes off the UI thread, so the page reload is sent back to the
                // dispatcher. A faulted commit is reported instead of reloading.
                modelToWorldViewModel.Commit().ContinueWith(t =>
                {
                    if (t.IsFaulted)
                        Application.Current.Dispatcher.Invoke(() => DialogManager.ShowMessageBox(t.Exception.GetBaseException().Message, PropertyPagesRes.ModifyModelToWorldFailed, MessageBoxButton.OK, MessageBoxImage.Warning));
                    else
                        Application.Current.Dispatcher.Invoke(ReloadSheetAsync);
                });
            }
        }
        catch (Exception ex)
        {
            DialogManager.ShowMessageBox(ex.Message, PropertyPagesRes.ModifyModelToWorldFailed, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
    /// <summary>
    /// Opens a coordinate system picker that includes vertical systems. When the page already holds
    /// a spatial reference, the picker is preset from its horizontal and vertical WKT. Confirming
    /// runs the DefineProjection geoprocessing tool on the item's path with the chosen WKT.
    /// </summary>
    private void OnModifySpatialReference()
    {
        try
        {
            var coordinateSystem = new CoordinateSystemPickerProperties
            {
                ShowVcs = true,
            };
            if (SpatialReferenceViewModel != null)
            {
                var spatialReference = SpatialReferenceBuilder.CreateSpatialReference(SpatialReferenceViewModel.Wkt, SpatialReferenceViewModel.VerticalWkt);
                coordinateSystem.SetSpatialReference(spatialReference);
            }

            var cdviewmodel = new CustomContentDialogViewModel(PropertyPagesRes.CoordinateSystem, new CoordinateSystemPicker(){ Properties = coordinateSystem }, 510, 310);

            DialogManager.ShowDialog(cdviewmodel);

            // Cancelling the picker returns before any tool runs.
            if (cdviewmodel.DialogResult == false)
                return;

            // Runs on the queued worker thread. Exceptions inside it are caught and reported by
            // its own try, since the surrounding try only covers building and showing the dialog.
            QueuedTask.Run(async () =>
            {
              try
              {
                var sr = await coordinateSystem.GetSpatialReference();

                // The tool input is the item path, except for bimfile_workspace items, where it is
                // the Architectural\ExteriorShell path beneath the item path; the second argument
                // is the WKT of the picked reference.
                IList<string> parameters = new List<string> {
                                _projectItem.TypeID == "bimfile_workspace"
                                    ? System.IO.Path.Combine(_projectItem.Path, "Architectural", "ExteriorShell")
                                    : _projectItem.Path,
                                sr.Wkt,
                            };

                // RefreshProjectItems asks geoprocessing to refresh the project items after the
                // tool runs, so the catalog reflects the new projection.
                var result = await Geoprocessing.ExecuteToolAsync("DefineProjection", parameters.ToArray(), flags: GPExecuteToolFlags.RefreshProjectItems);

                // The sheet is reloaded only when the tool neither failed nor was cancelled, and
                // the returned task is awaited. In the other case every tool message is joined one
                // per line into a single warning box.
                if (!result.IsFailed && !result.IsCanceled)
                {
                    await Application.Current.Dispatcher.Invoke(ReloadSheetAsync);
                }
                else
                {
                    StringBuilder error = new StringBuilder();
                    foreach (var m in result.Messages)
                        error.AppendLine(m.Text);

                    DialogManager.ShowMessageBox(error.ToString(), string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
              }
              catch (Exception ex)
              {
                DialogManager.ShowMessageBox(ex.Message, PropertyPagesRes.ModifyModelToWorldFailed, MessageBoxButton.OK, MessageBoxImage.Warning);
              }
            });
        }
        catch (Exception ex)
        {
            DialogManager.ShowMessageBox(ex.Message, PropertyPagesRes.ModifyModelToWorldFailed, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    #endregion
  }
}
