/*
 * Backs a layer property page where the user lists, edits, adds and removes name/value request
 * parameters on one layer's data connection. InitializeAsync reads the existing parameters from
 * the connection into an observable collection of item view models. Each item view model gets this
 * object as its callback, so it can call Validate and Remove here. Validation rejects empty names,
 * WMS reserved words, names already used as map parameters, and duplicate names, and it updates
 * IsValid, IsModified and CreateNewRowEnabled. CommitAsyncInternal writes the collection back into
 * the layer definition held by the properties manager and flags it as modified. Exceptions in both
 * steps are traced, not rethrown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Behaviors;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  // Mapping.Layer below is the public layer, which ArcGIS.Desktop.Internal.Mapping would hide here.
  using Mapping = ArcGIS.Desktop.Mapping;

  internal class CustomRequestParametersViewModel : LayerPropertyPage, Internal.Mapping.DesignView.Behaviors.INewRowTemplateConsumer, ICustomParametersCallback
  {
    #region private variables

    private CustomParameterItemViewModel _selectedCustomRequestParameter = null;
    private RelayCommand _removeCustomRequestParameterCmd = null;
    private RelayCommand _addCustomRequestParameterCmd = null;
    private bool _createNewRowEnabled = false;
    private ObservableCollection<CustomParameterItemViewModel> _customRequestParameters = new ObservableCollection<CustomParameterItemViewModel>();
    /// <summary>
    /// Checked only when IsWMSLayer is set, against the upper-cased name, so "bbox" or "Width" is
    /// rejected as "BBOX" or "WIDTH".
    /// </summary>
    private IReadOnlyList<string> _wmsReserverdWords = new ReadOnlyCollection<string>(new List<string>()
    {
        "SERVICE", "VERSION", "REQUEST", "CRS", "BBOX", "WIDTH", "HEIGHT", "LAYERS", "STYLES", "EXCEPTIONS", "FORMAT", "BGCOLOR", 
        "TRANSPARENT", "QUERY_LAYERS", "INFO_FORMAT", "FEATURE_COUNT", "I", "J", "SRS", "X", "Y", "LAYER", "WMTVER"
    });
    /// <summary>
    /// Upper-cased keys of a WMS or WMTS connection's MapParameters, filled during initialization.
    /// A custom parameter may not reuse one of these names.
    /// </summary>
    private List<string> _mapParametererNames = new List<string>();

    #endregion Private variables

    #region Constructor
    public CustomRequestParametersViewModel()
    {
      // Both commands stay disabled until initialization completes. Remove also needs a selected
      // row.
      _removeCustomRequestParameterCmd = new RelayCommand(() => RemoveCustomRequestParameter(), ()=> IsInitialized && SelectedCustomRequestParameter != null);
      _addCustomRequestParameterCmd = new RelayCommand(() => AddCustomRequestParameter(), () => IsInitialized);
    }
    #endregion Constructor

    #region Properties

    public bool IsWMSLayer { get; set; }

    public bool CreateNewRowEnabled 
    {
      get
      {
        return _createNewRowEnabled;
      }
      set
      {
        SetProperty(ref _createNewRowEnabled, value, () => CreateNewRowEnabled);
      }
    }

    public ObservableCollection<CustomParameterItemViewModel> CustomRequestParameters
    {
      get
      {
        return _customRequestParameters;
      }
    }

    public CustomParameterItemViewModel SelectedCustomRequestParameter
    {
      get
      {
        return _selectedCustomRequestParameter;
      }
      set
      {
        SetProperty(ref _selectedCustomRequestParameter, value, () => SelectedCustomRequestParameter);
      }
    }
    #endregion Properties

    #region overrides

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // Cleared before the checks, so any exception or early return leaves the commands disabled
        // and makes ValidateInternal return null.
        IsInitialized = false;

        if (LayerPropertiesManager is null || !IsSingleLayer)
          throw new Exception("CustomRequestParametersViewModel - Initialize failed");

        if ((LayerPropertiesManager.Layers == null) || (LayerPropertiesManager.Layers.Count < 1))
          throw new Exception("CustomRequestParametersViewModel - Initialize failed");

        var layer = LayerPropertiesManager.Layers.First() as Mapping.Layer;
        if (layer == null)
          throw new Exception("CustomRequestParametersViewModel - Initialize failed");

        // A layer without custom parameter support returns here with IsInitialized still false, so
        // the page stays read-only and the collection stays empty.
        if (!layer.DoesSupportCustomParameters())
          return;

        // Connection types expose either CustomParameters (string maps) or CapabilitiesParameters
        // (a dictionary). WMS also sets IsWMSLayer, and WMS and WMTS record their map parameter
        // names for validation.
        var dataConnection = (layer as IInternalMapMember).DataConnection;

        IDictionary<string, object> capabilitiesConparameters = null;
        CIMStringMap[] customParameters = null;

        if (dataConnection is CIMAGSServiceConnection srvConnection)
        {
          customParameters = srvConnection.CustomParameters;
        }
        else if (dataConnection is CIMVectorTileDataConnection vtConnection)
        {
          customParameters = vtConnection.CustomParameters;
        }
        else if (dataConnection is CIMFeatureDatasetDataConnection fdConnection)
        {
          customParameters = fdConnection.CustomParameters;
        }
        else if (dataConnection is CIMWMSServiceConnection wmsConnection)
        {
          IsWMSLayer = true;
          capabilitiesConparameters = wmsConnection.CapabilitiesParameters;
          if (wmsConnection.MapParameters != null)
            _mapParametererNames.AddRange(wmsConnection.MapParameters.Select(p => p.Key.ToUpper()));
        }
        else if (dataConnection is CIMWMTSServiceConnection wmtsConnection)
        {
          capabilitiesConparameters = wmtsConnection.CapabilitiesParameters;
          if (wmtsConnection.MapParameters != null)
            _mapParametererNames.AddRange(wmtsConnection.MapParameters.Select(p => p.Key.ToUpper()));
        }
        else if (dataConnection is CIMWFSServiceConnection wfsConnection)
        {
          capabilitiesConparameters = wfsConnection.CapabilitiesParameters;
        }
        else if (dataConnection is CIMStandardDataConnection stConnection)
        {
          customParameters = stConnection.CustomParameters;
        }
        else if (dataConnection is CIMTiles3DDataConnection t3DConnection)
        {
          customParameters = t3DConnection.CustomParameters;
        }
        else if (dataConnection is CIMWCSServiceConnection wcsConnection)
        {
          capabilitiesConparameters = wcsConnection.CapabilitiesParameters;
        }

        // Custom parameters win over capabilities parameters. If neither has entries, one blank
        // row is added so the grid has something to edit. Capability values are cast with "as
        // string", so any non-string value becomes null.
        if (customParameters != null && customParameters.Length > 0)
        {
          foreach (var parameter in customParameters)
            _customRequestParameters.Add(new CustomParameterItemViewModel(parameter.Key, parameter.Value, this));
        }
        else if ((capabilitiesConparameters != null) && (capabilitiesConparameters.Count() > 0))
        {
          foreach (var parameter in capabilitiesConparameters)
            _customRequestParameters.Add(new CustomParameterItemViewModel(parameter.Key, parameter.Value as string, this));
        }
        else
        {
          _customRequestParameters.Add(new CustomParameterItemViewModel(this));
        }

        // The collection property has no setter that raises change notification, so the binding is
        // refreshed by hand.
        NotifyPropertyChanged("CustomRequestParameters");
        CreateNewRowEnabled = true;
        IsInitialized = true;
      }
      catch (Exception ex)
      {
        // A failed initialization is only traced; the page keeps IsInitialized false.
        Trace.WriteLine("--- InitializeAsync: begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- InitializeAsync : end ---");
      }
    }

    /// <summary>
    /// Sets the properties manager directly and then runs the normal initialization.
    /// </summary>
    internal async Task InitializeAsyncInternal(LayerPropertiesManager layerPropertiesManager)
    {
      this.LayerPropertiesManager = layerPropertiesManager;
      await InitializeAsync();
    }

    /// <summary>
    /// Disconnects both relay commands so they stop being re-evaluated after the page is torn down.
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (_removeCustomRequestParameterCmd != null)
        _removeCustomRequestParameterCmd.Disconnect();
      if (_addCustomRequestParameterCmd != null)
        _addCustomRequestParameterCmd.Disconnect();
    }

    protected override Task CommitAsync()
    {
      return CommitAsyncInternal();
    }

    internal async Task CommitAsyncInternal()
    {
      try
      {
        // check whether there is something to commit
        if (!IsModified || LayerPropertiesManager == null)
          return;

        if (LayerPropertiesManager == null || !IsSingleLayer)
          throw new Exception("CustomRequestParametersViewModel - CommitAsync failed");

        if ((LayerPropertiesManager.Layers == null) || (LayerPropertiesManager.Layers.Count < 1))
          throw new Exception("CustomRequestParametersViewModel - CommitAsync failed");

        var layer = LayerPropertiesManager.Layers.First() as Mapping.Layer;
        if (layer == null)
          throw new Exception("CustomRequestParametersViewModel - CommitAsync failed");

        // The definition obtained here is edited in place and handed back through
        // UpdateLayerDefinitionToModify at the end.
        var baseLayer = LayerPropertiesManager.GetLayerDefinitionToModify(layer);
        if (baseLayer == null)
          throw new Exception("CustomRequestParametersViewModel - CommitAsync failed");

        // The base commit finishes before the connection is rewritten.
        await base.CommitAsync();

        // Turns the edited rows into the form that UpdateDataConnection takes.
        var customParams = CustomParametersUtilities.GetUpdatedCustomRequestParameters(CustomRequestParameters);

        // The first matching layer type decides which connection is updated. A raster layer counts
        // only when its connection is WCS. Any other layer returns without setting the modified
        // flags.
        if (baseLayer is CIMImageServiceLayer imgLayer)
          await CustomParametersUtilities.UpdateDataConnection(imgLayer.DataConnection, customParams);
        else if (baseLayer is CIMServiceLayer srvLayer)
          await CustomParametersUtilities.UpdateDataConnection(srvLayer.ServiceConnection, customParams);
        else if (baseLayer is CIMFeatureLayer fLayer)
          await CustomParametersUtilities.UpdateDataConnection(fLayer.FeatureTable.DataConnection, customParams);
        else if (baseLayer is CIMVectorTileLayer vtLayer)
          await CustomParametersUtilities.UpdateDataConnection(vtLayer.DataConnection, customParams);
        else if (baseLayer is CIMIndexedSceneLayer isLayer)
          await CustomParametersUtilities.UpdateDataConnection(isLayer.DataConnection, customParams);
        else if (baseLayer is CIMDynamicServiceLayer dsLayer)
          await CustomParametersUtilities.UpdateDataConnection(dsLayer.ServiceConnection, customParams);
        else if (baseLayer is CIMTiles3DLayer t3Layer)
          await CustomParametersUtilities.UpdateDataConnection(t3Layer.DataConnection, customParams);
        else if (baseLayer is CIMSubtypeGroupLayer subtypeLayer)
          await CustomParametersUtilities.UpdateDataConnection(subtypeLayer.FeatureTable.DataConnection, customParams);
        else if (baseLayer is CIMRasterLayer rLayer)
        {
          if (rLayer.DataConnection is CIMWCSServiceConnection serviceConnection)
            await CustomParametersUtilities.UpdateDataConnection(serviceConnection, customParams);
          else
            return;
        }
        else { return; }

        // Reached only after a connection was updated; these flags plus the hand-back make the
        // manager apply the new definition.
        LayerPropertiesManager.LayerDefinitionModified = true;
        LayerPropertiesManager.LayerDrawingModified = true;
        LayerPropertiesManager.UpdateLayerDefinitionToModify(layer, baseLayer);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- CustomRequestParametersViewModel: begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- CustomRequestParametersViewModel : end ---");
      } 
    }
    #endregion overrides

    #region custom
    public ICommand RemoveCustomRequestParameterCmd
    {
      get
      {
        return _removeCustomRequestParameterCmd;
      }
    }
    /// <summary>
    /// Removes the selected row and marks the page modified; the command's can-execute already
    /// requires a selection.
    /// </summary>
    private void RemoveCustomRequestParameter()
    {
      if (!IsInitialized || CustomRequestParameters is null)
        return;
      CustomRequestParameters.Remove(SelectedCustomRequestParameter);
      IsModified = true;
    }

    public ICommand AddCustomRequestParameterCmd
    {
      get
      {
        return _addCustomRequestParameterCmd;
      }
    }
    private void AddCustomRequestParameter()
    {
      // Adds at most one blank row. Like the one added by CreateNewRow, this row uses this view
      // model as its callback.
      if (!CustomRequestParameters.Any(p => string.IsNullOrEmpty(p.PropertyName) && string.IsNullOrEmpty(p.PropertyValue)))
        CustomRequestParameters.Add(new CustomParameterItemViewModel(this));
    }
    #endregion custom

    #region INewRowTemplateConsumer implementation

    public int EditColumnNumber { get { return 1; } }

    /// <summary>
    /// An empty or null collection always allows a new row. Otherwise any row with HasError blocks
    /// it. Failing that, CreateNewRowEnabled decides, which Validate and CreateNewRow toggle.
    /// </summary>
    public bool CanCreateNewRow()
    {
      if (CustomRequestParameters is null || CustomRequestParameters.Count <= 0)
        return true;

      CustomParameterItemViewModel invalidParameter = CustomRequestParameters.FirstOrDefault(x => x.HasError);
      if (invalidParameter != null)
        return false;

      return CreateNewRowEnabled;
    }

    /// <summary>
    /// Adds a blank row only if none exists yet. It then blocks further new rows until a later
    /// validation passes.
    /// </summary>
    public void CreateNewRow()
    {
      if (!CustomRequestParameters.Any(p => string.IsNullOrEmpty(p.PropertyName) && string.IsNullOrEmpty(p.PropertyValue)))
      {
        CustomRequestParameters.Add(new CustomParameterItemViewModel(this));
        CreateNewRowEnabled = false;
      }        
    }

    /// <summary>
    /// Runs the checks in order and returns the first failing message, or null when valid or not
    /// yet initialized. For example, on a WMS layer the name "srs" becomes "SRS" and fails the
    /// reserved-word check before the map-parameter or duplicate checks run.
    /// </summary>
    private string ValidateInternal(CustomParameterItemViewModel item)
    {
      if (!IsInitialized || item is null)
        return null;

      if (string.IsNullOrEmpty(item.PropertyName))
        return ServiceLayerRes.EmptyCustomRequestParameterNameErrorMessage;

      if (IsWMSLayer && _wmsReserverdWords.Contains(item.PropertyName.ToUpper()))
        return string.Format(ServiceLayerRes.CustomRequestParameterNameUsingReservedWordErrorMessage, item.PropertyName);

      if ((_mapParametererNames != null) && (_mapParametererNames.Count > 0))
        if (_mapParametererNames.Contains(item.PropertyName.ToUpper()))
          return string.Format(ServiceLayerRes.CustomRequestParameterNameUsingCapabilityParameterNameErrorMessage, item.PropertyName);

      if ((CustomRequestParameters != null) && (CustomRequestParameters.Count() > 0))
      {
        // Groups the whole collection by upper-cased name, so "Token" and "TOKEN" count as
        // duplicates. Any duplicate pair anywhere fails the item being validated, and the message
        // carries this item's name.
        var duplicateItems = CustomRequestParameters.GroupBy(p => p.PropertyName.ToUpper()).Where(p => p.Count() > 1);
        if (duplicateItems.Count() > 0)
          return string.Format(ServiceLayerRes.DuplicateCustomRequestParameterNameErrorMessage, item.PropertyName);
      }

      return null;
    }

    /// <summary>
    /// Called by the item view models. The result for this one item alone sets CreateNewRowEnabled
    /// and IsValid, and every call marks the page modified.
    /// </summary>
    public string Validate(CustomParameterItemViewModel item)
    {
      var validateRes = ValidateInternal(item);
      CreateNewRowEnabled = string.IsNullOrEmpty(validateRes);
      if (!String.IsNullOrEmpty(validateRes))
        IsValid = false;
      else
        IsValid = true;

      IsModified = true;
      return validateRes;
    }

    /// <summary>
    /// Called by an item view model to delete itself. It then recomputes IsValid from whether any
    /// remaining row still has HasError.
    /// </summary>
    public void Remove(CustomParameterItemViewModel item)
    {
      if (!IsInitialized)
        return;

      // With nothing to remove the page is treated as valid.
      if ((CustomRequestParameters is null) || (CustomRequestParameters.Count <= 0))
      {
        IsValid = true;
        return;
      }

      CustomRequestParameters.Remove(item);
      IsModified = true;

      CustomParameterItemViewModel invalidParameter = CustomRequestParameters.FirstOrDefault(x => x.HasError);
      if (invalidParameter is null)
        IsValid = true;
      else
        IsValid = false;
    }

    /// <summary>
    /// Removal depends only on whether initialization completed.
    /// </summary>
    public bool CanRemove()
    {
      if (!IsInitialized)
        return false;
      return true;
    }
    #endregion INewRowTemplateConsumer implementation
  }
}
