/*
 * Backs a layer property page where the user picks the image format and tile matrix set of one
 * tiled service layer that has an OGC API map tiles connection. InitializeAsync reads the layer's
 * current connection and queries the service's layer properties on a QueuedTask. It then fills the
 * image format and tile matrix set lists and selects the values the connection already uses,
 * falling back to the first entry. Each tile matrix set and tile matrix is wrapped in a
 * MaptilesPropertySetViewModel built from a native property set of name/value pairs. Selection
 * changes raise IsModified only once IsInitialized is true, and CommitAsyncInternal writes the
 * chosen identifiers into the manager's editable layer definition.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Wraps one named native property set as name/value rows plus a flat list of the same values,
  /// and remembers which value carries the default marker. When it is given a parent page, a change
  /// of SelectedItem marks that page modified.
  /// </summary>
  internal class MaptilesPropertySetViewModel : ViewModelBase
  {
    private List<string> _tempTimeValues = new List<string>();
    private ObservableCollection<NameValuePairViewModel> _properties = new ObservableCollection<NameValuePairViewModel>();
    private ObservableCollection<string> _dimensionValues = new ObservableCollection<string>();
    private string _identifier;
    private string _title;
    private string _selectedItem;
    bool _isInitialized;
    OgcAPIMaptilesParametersViewModel _serviceLayerTilingSchemeViewModel;

    /// <summary>
    /// Walks the property set by index and turns a null value into an empty string, so every row
    /// has a matching entry in PropertyValues. Example: values "a" and "b (default)" give two rows,
    /// two PropertyValues and SelectedItem "b (default)". If several values contain the marker, the
    /// last one wins.
    /// </summary>
    public MaptilesPropertySetViewModel(string identifier, INativePropertySet propertySet, OgcAPIMaptilesParametersViewModel serviceLayerTilingSchemeViewModel = null)
    {
      _identifier = identifier;

      for (int i = 0; i < propertySet.Count(); i++)
      {
        string name;
        object value;
        propertySet.GetKeyValue(i, out name, out value);
        string valueString = value?.ToString() ?? "";
        if (valueString.Contains(" (default)"))
        {
          // Assigned to the field rather than the property, so building the list never calls the
          // parent's SetIsModified.
          _selectedItem = valueString;
        }
        _properties.Add(new NameValuePairViewModel(name, valueString, true));
        _dimensionValues.Add(valueString);
      }
      NotifyPropertyChanged("Properties");
      NotifyPropertyChanged("PropertyValues");
      // From here on, a SelectedItem change that passes the checks in its setter marks the parent
      // modified.
      _isInitialized = true;
      _serviceLayerTilingSchemeViewModel = serviceLayerTilingSchemeViewModel;
    }

    public string Identifier
    {
      get { return _identifier; }
    }

    public string Title
    {
      get { return _title; }
      set { SetProperty(ref _title, value, () => Title); }
    }

    public string SelectedItem
    {
      get { return _selectedItem; }
      set
      {
        // The parent is notified only when the value really changes (SetProperty returns true),
        // construction is done and a parent was supplied. A view model built without a parent
        // never marks anything modified.
        if (SetProperty(ref _selectedItem, value, () => SelectedItem))
        {
          if (_isInitialized && _serviceLayerTilingSchemeViewModel != null)
          {
            _serviceLayerTilingSchemeViewModel.SetIsModified();
          }
        }
      }
    }

    /// <summary>
    /// Filled in the same order as the rows of Properties. Later removals from Properties (such as
    /// the Title row) do not remove the matching string here.
    /// </summary>
    public ObservableCollection<string> PropertyValues
    {
      get { return _dimensionValues; }
    }

    public ObservableCollection<NameValuePairViewModel> Properties
    {
      get { return _properties; }
    }
  }

  internal class OgcAPIMaptilesParametersViewModel : LayerPropertyPage
  {
    private ObservableCollection<MaptilesPropertySetViewModel> _allStyles = new ObservableCollection<MaptilesPropertySetViewModel>();
    private ObservableCollection<string> _allImageFormats = new ObservableCollection<string>();
    private ObservableCollection<MaptilesPropertySetViewModel> _allTileMatrixSets = new ObservableCollection<MaptilesPropertySetViewModel>();
    private ObservableCollection<MaptilesPropertySetViewModel> _allDimensions = new ObservableCollection<MaptilesPropertySetViewModel>();
    /// <summary>
    /// Keyed by tile matrix set identifier, with that set's tile matrices as the value.
    /// LoadTileMatrices fills it, and SelectTileMatrix copies the chosen set's entry into
    /// SelectedTileMatrix.
    /// </summary>
    private Dictionary<string, ObservableCollection<MaptilesPropertySetViewModel>> _allTileMatrices = new Dictionary<string, ObservableCollection<MaptilesPropertySetViewModel>>();
    private MaptilesPropertySetViewModel _selectedTileMatrixSet;
    /// <summary>
    /// Stays one collection instance for the page's lifetime; SelectTileMatrix clears and refills
    /// it, so bindings keep pointing at the same object.
    /// </summary>
    private ObservableCollection<MaptilesPropertySetViewModel> _selectedTileMatrix = new ObservableCollection<MaptilesPropertySetViewModel>();
    private MaptilesPropertySetViewModel _selectedStyle;
    private string _selectedImageFormat;

    public OgcAPIMaptilesParametersViewModel()
    {
    }

    #region Finalizer

    ~OgcAPIMaptilesParametersViewModel()
    {
    }

    #endregion //Finalizer

    public ObservableCollection<MaptilesPropertySetViewModel> AllStyles
    {
      get { return _allStyles; }
    }

    public ObservableCollection<string> AllImageFormats
    {
      get { return _allImageFormats; }
    }

    public ObservableCollection<MaptilesPropertySetViewModel> AllTileMatrixSets
    {
      get { return _allTileMatrixSets; }
    }

    public ObservableCollection<MaptilesPropertySetViewModel> AllDimensions
    {
      get { return _allDimensions; }
    }

    public MaptilesPropertySetViewModel SelectedStyle
    {
      get { return _selectedStyle; }
      set
      {
        // As with the other selections, a change made while InitializeAsync applies defaults
        // leaves IsModified untouched, because IsInitialized is false until loading ends.
        if (SetProperty(ref _selectedStyle, value, () => SelectedStyle))
        {
          if (IsInitialized)
          {
            IsModified = true;
          }
        }
      }
    }

    public string SelectedImageFormat
    {
      get { return _selectedImageFormat; }
      set
      {
        if (SetProperty(ref _selectedImageFormat, value, () => SelectedImageFormat))
        {
          if (IsInitialized)
          {
            IsModified = true;
          }
        }
      }
    }

    public MaptilesPropertySetViewModel SelectedTileMatrixSet
    {
      get { return _selectedTileMatrixSet; }
      set
      {
        // Refreshes SelectedTileMatrix before marking the page modified. Setting null skips the
        // refresh, so the previous tile matrices stay listed.
        if (SetProperty(ref _selectedTileMatrixSet, value, () => SelectedTileMatrixSet))
        {
          if (value != null)
          {
            SelectTileMatrix(value.Identifier);
          }
          if (IsInitialized)
          {
            IsModified = true;
          }
        }
      }
    }

    //Tile matrix is a sub- list for the selected tilematrixset
    public ObservableCollection<MaptilesPropertySetViewModel> SelectedTileMatrix
    {
      get { return _selectedTileMatrix; }
    }

    public bool IsVisible => AllDimensions.Count > 0;

    /// <summary>
    /// Lets a MaptilesPropertySetViewModel created with this page as its parent flag the page as
    /// changed.
    /// </summary>
    internal void SetIsModified()
    {
      IsModified = true;
    }

    protected override async Task InitializeAsync()
    {
      // Any failed check throws, and the catch only traces the message. The page then keeps
      // whatever was loaded so far, and IsInitialized stays false.
      try
      {
        await base.InitializeAsync();
        // Cleared after base initialization so that the selection setters below do not set
        // IsModified while defaults are applied.
        IsInitialized = false;

        // Only a single layer is handled; a missing manager or a multi-layer selection ends
        // initialization through the catch.
        if (LayerPropertiesManager == null || !IsSingleLayer)
          throw new Exception("ServiceLayerTilingSchemeViewModel - Initialize failed");

        if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
          throw new Exception("ServiceLayerTilingSchemeViewModel - Initialize failed");

        var layer = LayerPropertiesManager.Layers[0];
        if (layer == null)
          throw new Exception("ServiceLayerTilingSchemeViewModel - Initialize failed");
        if (!(layer is ArcGIS.Desktop.Mapping.ServiceLayer))
          throw new Exception("ServiceLayerTilingSchemeViewModel - Initialize failed");

        // The layer's CIM definition holds the connection that supplies the image format and tile
        // matrix set currently in use.
        var baseLayer = await (layer as IInternalLayer).QueryCIMDefinitionAsync();
        if (baseLayer == null)
          throw new Exception("ServiceLayerTilingSchemeViewModel - Initialize failed");

        // Throws unless the definition is a tiled service layer with an OGC API map tiles
        // connection.
        var connection = GetOGCAPIMaptilesServiceConnection(baseLayer);

        // Queries by project id and layer URI inside QueuedTask.Run. The result is read as a
        // native property set whose named entries IMAGEFORMATS and TILEMATRIXSETS are loaded
        // below.
        var layerProperties = await QueuedTask.Run(() =>
        {
          return MappingModule.Current.MapAuthoringService.QueryOGCAPIMaptilesLayerProperties(Project.Current.GetID(), layer.URI);
        });

        // A null result returns early with empty lists and IsInitialized still false.
        if (layerProperties is null)
          return;

        //Convert image formats
        LoadImageFormats(layerProperties);
        // Matches by exact string. If the connection's format is missing from the filtered list,
        // the result is null and the first format is taken; if the list is empty, the selection
        // stays null.
        SelectedImageFormat = AllImageFormats.FirstOrDefault(p => p == connection.ImageFormat);
        if (SelectedImageFormat == null)
          SelectedImageFormat = AllImageFormats.FirstOrDefault();

        //Convert tile matrix sets and tile matrices
        LoadTileMatrixSets(layerProperties);

        SelectedTileMatrixSet = AllTileMatrixSets.FirstOrDefault(p => p.Identifier == connection.TileMatrixSet);
        if (SelectedTileMatrixSet == null )
          SelectedTileMatrixSet = AllTileMatrixSets.FirstOrDefault();

        // From here on, user selection changes set IsModified.
        IsInitialized = true;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- ServiceLayerTilingSchemeViewModel : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- ServiceLayerTilingSchemeViewModel : end ---");
      }
    }

    protected override Task CommitAsync()
    {
      return CommitAsyncInternal();
    }

    /// <summary>
    /// Sets the manager first, because InitializeAsync validates LayerPropertiesManager before
    /// reading anything.
    /// </summary>
    internal async Task InitializeAsyncInternal(LayerPropertiesManager layerPropertiesManager)
    {
      LayerPropertiesManager = layerPropertiesManager;
      await InitializeAsync();
    }

    /// <summary>
    /// Writes only when a selection has changed. Errors are traced and not rethrown, so the
    /// returned task completes normally even when the commit fails.
    /// </summary>
    internal async Task CommitAsyncInternal()
    {
      try
      {
        if (IsModified && LayerPropertiesManager != null)
        {
          if (LayerPropertiesManager == null || !IsSingleLayer)
            throw new Exception("ServiceLayerTilingSchemeViewModel - CommitAsync failed");

          if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
            throw new Exception("ServiceLayerTilingSchemeViewModel - CommitAsync failed");

          var layer = LayerPropertiesManager.Layers[0];
          if (layer == null)
            throw new Exception("ServiceLayerTilingSchemeViewModel - CommitAsync failed");

          // Edits the manager's working copy of the definition; UpdateLayerDefinitionToModify at
          // the end hands that copy back to the manager.
          var baseLayer = LayerPropertiesManager.GetLayerDefinitionToModify(layer);
          if (baseLayer == null)
            throw new Exception("ServiceLayerTilingSchemeViewModel - CommitAsync failed");

          var service = GetOGCAPIMaptilesServiceConnection(baseLayer);

          await base.CommitAsync();

          // A null selection keeps the value already stored in the connection, for example when
          // the service reported no image formats.
          if (SelectedStyle != null)
          {
            service.Style = SelectedStyle.Identifier;
          }
          if (SelectedImageFormat != null)
          {
            service.ImageFormat = SelectedImageFormat;
          }
          if (SelectedTileMatrixSet != null)
          {
            service.TileMatrixSet = SelectedTileMatrixSet.Identifier;
          }
          // Both flags are raised so the manager treats the change as affecting the layer
          // definition and the drawing.
          LayerPropertiesManager.LayerDefinitionModified = true;
          LayerPropertiesManager.LayerDrawingModified = true;
          LayerPropertiesManager.UpdateLayerDefinitionToModify(layer, baseLayer);
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- ServiceLayerTilingSchemeViewModel: begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- ServiceLayerTilingSchemeViewModel : end ---");
      }
    }

    /// <summary>
    /// Checks in order that the definition is a service layer, that it is a tiled service layer,
    /// and that its connection is an OGC API map tiles connection. Any failed check throws, and the
    /// calling InitializeAsync or CommitAsyncInternal catches and traces the exception.
    /// </summary>
    private static CIMOGCAPIMapTilesServiceConnection GetOGCAPIMaptilesServiceConnection(CIMBaseLayer baseLayer)
    {
      var serviceLayer = baseLayer as CIMServiceLayer;
      if (!(baseLayer is CIMServiceLayer))
        throw new Exception("ServiceLayerTilingSchemeViewModel - GetOGCAPIMaptilesServiceConnection failed");

      if (!(serviceLayer is CIMTiledServiceLayer))
        throw new Exception("ServiceLayerTilingSchemeViewModel - GetOGCAPIMaptilesServiceConnection failed");

      var connection = serviceLayer.ServiceConnection as CIMOGCAPIMapTilesServiceConnection;
      if (connection == null)
        throw new Exception("ServiceLayerTilingSchemeViewModel - GetOGCAPIMaptilesServiceConnection failed");

      return connection;
    }

    private void LoadStyles(INativePropertySet layerProperties)
    {
      var styles = layerProperties.GetValue("STYLES") as INativePropertySet;
      if (styles is not null)
      {
        for (var i = 0; i < styles.Count(); i++)
        {
          string name;
          object value;
          styles.GetKeyValue(i, out name, out value);
          var propertySet = value as INativePropertySet;
          if (propertySet is not null)
          {
            MaptilesPropertySetViewModel stylesPropertyVM = new MaptilesPropertySetViewModel(name, propertySet);
            var titlePVM = stylesPropertyVM.Properties.FirstOrDefault(p => p.PropertyName == "Title");
            if (titlePVM is not null)
            {
              stylesPropertyVM.Title = titlePVM.PropertyValue;
              stylesPropertyVM.Properties.Remove(titlePVM);
              _allStyles.Add(stylesPropertyVM);
            }
          }
        }
      }
      NotifyPropertyChanged("AllStyles");
    }

    private void LoadImageFormats(INativePropertySet layerProperties)
    {
      // Keeps only format names that contain one of the keys below, ignoring case; the value of
      // each entry is not read. Entries are appended, so running this again on the same page adds
      // duplicates.
      var imageFormats = layerProperties.GetValue("IMAGEFORMATS") as INativePropertySet;
      if (imageFormats is not null)
      {
        for (var i = 0; i < imageFormats.Count(); i++)
        {
          string name;
          object value;
          imageFormats.GetKeyValue(i, out name, out value);
          var imageFormatKeys = new string[] { "png", "jpeg", "jpg" };
          foreach (var key in imageFormatKeys)
          {
            if (name.IndexOf(key, StringComparison.OrdinalIgnoreCase) > 0)
            {
              _allImageFormats.Add(name);
              // Stops a name that matches more than one key, such as "image/png;jpeg", from being
              // added once per key.
              break;
            }
          }
        }
      }
      NotifyPropertyChanged("AllImageFormats");
    }

    private void LoadDimensions(INativePropertySet layerProperties)
    {
      var dimensions = layerProperties.GetValue("DIMENSIONS") as INativePropertySet;
      if (dimensions is not null)
      {
        for (var i = 0; i < dimensions.Count(); i++)
        {
          string name;
          object value;
          dimensions.GetKeyValue(i, out name, out value);
          var propertySet = value as INativePropertySet;
          if (propertySet is not null)
          {
            MaptilesPropertySetViewModel dimensionPropertyVM = new MaptilesPropertySetViewModel(name, propertySet, this);
            _allDimensions.Add(dimensionPropertyVM);
          }
        }
      }
      NotifyPropertyChanged("AllDimensions");
      NotifyPropertyChanged("IsVisible");
    }

    private void LoadTileMatrixSets(INativePropertySet layerProperties)
    {
      // Each tile matrix set becomes a view model named by its key. Its TILEMATRICES entry is
      // split off into _allTileMatrices, and its Title row moves into Title.
      var tileMatrixSets = layerProperties.GetValue("TILEMATRIXSETS") as INativePropertySet;
      if (tileMatrixSets is not null)
      {
        for (var i = 0; i < tileMatrixSets.Count(); i++)
        {
          string name;
          object value;
          tileMatrixSets.GetKeyValue(i, out name, out value);
          var propertySet = value as INativePropertySet;
          if (propertySet is not null)
          {
            MaptilesPropertySetViewModel tileMatrixSetsPropertyVM = new MaptilesPropertySetViewModel(name, propertySet);
            var tileMatrices = tileMatrixSetsPropertyVM.Properties.FirstOrDefault(p => p.PropertyName == "TILEMATRICES");
            // Removes the nested TILEMATRICES row from the displayed rows; when there is no such
            // row, Remove gets null and finds nothing to remove.
            tileMatrixSetsPropertyVM.Properties.Remove(tileMatrices);
            // Matrices are stored under the set's name even when the set is then skipped for
            // lacking a Title row.
            LoadTileMatrices(name, propertySet);
            var titlePVM = tileMatrixSetsPropertyVM.Properties.FirstOrDefault(p => p.PropertyName == "Title");
            // Only sets that have a Title row are offered in AllTileMatrixSets.
            if (titlePVM is not null)
            {
              tileMatrixSetsPropertyVM.Title = titlePVM.PropertyValue;
              tileMatrixSetsPropertyVM.Properties.Remove(titlePVM);
              _allTileMatrixSets.Add(tileMatrixSetsPropertyVM);
            }
          }
        }
      }

      NotifyPropertyChanged("AllTileMatrixSets");
    }

    private void LoadTileMatrices(string tileMatrixSetIdentifier, INativePropertySet tileMatrixSet)
    {
      // Creates the dictionary entry only for the first matrix that is a property set. A tile
      // matrix set with none gets no entry, and SelectTileMatrix then shows an empty list for it.
      // Calling again for the same identifier appends to the existing list.
      var tileMatrices = tileMatrixSet.GetValue("TILEMATRICES") as INativePropertySet;
      if (tileMatrices is not null)
      {
        for (var i = 0; i < tileMatrices.Count(); i++)
        {
          string name;
          object value;
          tileMatrices.GetKeyValue(i, out name, out value);
          var propertySet = value as INativePropertySet;
          if (propertySet is not null)
          {
            if (!_allTileMatrices.ContainsKey(tileMatrixSetIdentifier))
            {
              _allTileMatrices.Add(tileMatrixSetIdentifier, new ObservableCollection<MaptilesPropertySetViewModel>());
            }
            _allTileMatrices[tileMatrixSetIdentifier].Add(new MaptilesPropertySetViewModel(name, propertySet));
          }
        }
      }
    }
    private void SelectTileMatrix(string currentTileMatrixSetIdentifier)
    {
      _selectedTileMatrix.Clear();
      // An identifier with no entry leaves the list empty after the Clear above.
      if (_allTileMatrices.ContainsKey(currentTileMatrixSetIdentifier))
      {
        foreach (var tileMatrix in _allTileMatrices[currentTileMatrixSetIdentifier])
        {
          _selectedTileMatrix.Add(tileMatrix);
        }
      }
      NotifyPropertyChanged("SelectedTileMatrix");
    }
  }
}
