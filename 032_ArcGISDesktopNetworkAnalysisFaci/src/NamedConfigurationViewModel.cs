/*
 * Represents one named trace configuration in a parent view model's list. It exposes the
 * configuration's fixed identity fields and its editable options: the trace name, whether to clear
 * earlier results, and three output locations for aggregated point, line and polygon geometry.
 * Setting IsActive makes this instance the parent's selected configuration and recomputes which
 * aggregated-geometry options are visible. The three browse commands all call one helper, which
 * opens a save-mode browse dialog filtered by geometry type and writes the chosen location into
 * the matching path property.
 */
using System.IO;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using Path = System.IO.Path;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class NamedConfigurationViewModel : ViewModelBase
  {

    /// <summary>
    /// Stored without a null check. Only the IsActive setter uses it, when it publishes the
    /// selection and asks for the active map's base network layer type.
    /// </summary>
    protected readonly ModifyStartingPointsAndBarriersViewModel _parent = null;

    protected readonly System.Guid _globalID = System.Guid.Empty;
    protected readonly string _name = null;
    protected readonly ServiceContracts.esriUtilityNetworkTraceType _traceType;
    protected readonly bool _includeAggregatedGeometry;
    protected readonly string _description = null;
    protected readonly bool _hasFunctions;

    private bool _isActive = false;
    private bool _isVisible = false;
    private bool _isVisibleAggregatedPolygon = false;
    private bool _clearAllPreviousResult;
    private string _traceName;

    private string _aggregatedPointPath;
    private string _aggregatedLinePath;
    private string _aggregatedPolygonPath;

    private RelayCommand _browseAggregatedPointTempFolderCommand;
    private RelayCommand _browseAggregatedLineTempFolderCommand;
    private RelayCommand _browseAggregatedPolygonTempFolderCommand;

    public NamedConfigurationViewModel(
      ModifyStartingPointsAndBarriersViewModel parent,
      System.Guid globalID,
      string name,
      ServiceContracts.esriUtilityNetworkTraceType traceType,
      bool includeAggregatedGeometry,
      string description,
      bool hasFunctions)
    {
      _parent = parent;
      _globalID = globalID;
      _name = name;
      _traceType = traceType;
      _includeAggregatedGeometry = includeAggregatedGeometry;
      _description = description;
      _hasFunctions = hasFunctions;

      // Runs the IsActive setter with false, which leaves both visibility flags false. Because
      // IsVisible is false, the && short-circuits and _parent is never dereferenced during
      // construction.
      IsActive = false;
      ClearAllPreviousResult = true;
      TraceName = string.Empty;

      // Each default output is a named feature class inside the project's default geodatabase, for
      // example the geodatabase path combined with "Trace_Results_Aggregated_Points".
      var dataFolderPath = Project.Current.DefaultGeodatabasePath;
      AggregatedPointPath = Path.Combine(dataFolderPath, "Trace_Results_Aggregated_Points");
      AggregatedLinePath = Path.Combine(dataFolderPath, "Trace_Results_Aggregated_Lines");
      AggregatedPolygonPath = Path.Combine(dataFolderPath, "Trace_Results_Aggregated_Polygons");
    }

    #region Properties

    public System.Guid GlobalId => _globalID;

    public string Name => _name;

    public ServiceContracts.esriUtilityNetworkTraceType TraceType => _traceType;

    public bool IncludeAggregatedGeometry => _includeAggregatedGeometry;

    public string Description => _description;

    public bool HasFunctions => _hasFunctions;

    public bool IsActive
    {
      get => _isActive;
      set
      {
        // The field is updated and change-notified before the parent is assigned, so anything
        // reading this instance through the parent already sees it as active.
        SetProperty(ref _isActive, value, () => IsActive);
        // Only activation updates the parent. Deactivating leaves SelectedNamedConfiguration
        // pointing at whatever it held.
        if (value)
          _parent.SelectedNamedConfiguration = this;

        // The aggregated output options show only for an active configuration whose
        // IncludeAggregatedGeometry is true. The polygon option additionally requires the active
        // map's base network layer to be a utility network. For example, active with
        // IncludeAggregatedGeometry true on a non-utility network gives IsVisible true and
        // IsVisibleAggregatedPolygon false.
        IsVisible = value && IncludeAggregatedGeometry;
        IsVisibleAggregatedPolygon =
          IsVisible
          && _parent.GetBaseNetworkLayerTypeForActiveMape() == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUtilityNetwork;
      }
    }

    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value, () => IsVisible);
    }

    public bool IsVisibleAggregatedPolygon
    {
      get => _isVisibleAggregatedPolygon;
      set => SetProperty(ref _isVisibleAggregatedPolygon, value, () => IsVisibleAggregatedPolygon);
    }

    public bool ClearAllPreviousResult
    {
      get => _clearAllPreviousResult;
      set => SetProperty(ref _clearAllPreviousResult, value, () => ClearAllPreviousResult);
    }

    public string TraceName
    {
      get => _traceName;
      set => SetProperty(ref _traceName, value, () => TraceName);
    }

    public string AggregatedPointPath
    {
      get => _aggregatedPointPath;
      set => SetProperty(ref _aggregatedPointPath, value, () => AggregatedPointPath);
    }

    public string AggregatedLinePath
    {
      get => _aggregatedLinePath;
      set => SetProperty(ref _aggregatedLinePath, value, () => AggregatedLinePath);
    }

    public string AggregatedPolygonPath
    {
      get => _aggregatedPolygonPath;
      set => SetProperty(ref _aggregatedPolygonPath, value, () => AggregatedPolygonPath);
    }

    /// <summary>
    /// Each command is created on first access and cached in its backing field, so bindings keep
    /// receiving the same instance.
    /// </summary>
    public ICommand BrowseAggregatedPointTempFolderCommand =>
      _browseAggregatedPointTempFolderCommand ?? (_browseAggregatedPointTempFolderCommand = new RelayCommand(
        () => SelectAggregatedGeometryTempFolder(ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint), true));

    public ICommand BrowseAggregatedLineTempFolderCommand =>
      _browseAggregatedLineTempFolderCommand ?? (_browseAggregatedLineTempFolderCommand = new RelayCommand(
        () => SelectAggregatedGeometryTempFolder(ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline), true));

    public ICommand BrowseAggregatedPolygonTempFolderCommand =>
      _browseAggregatedPolygonTempFolderCommand ?? (_browseAggregatedPolygonTempFolderCommand = new RelayCommand(
        () => SelectAggregatedGeometryTempFolder(ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon), true));

    /// <summary>
    /// Chooses the dialog's filter and title from the geometry type. Any value other than
    /// multipoint, polyline or polygon returns without showing a dialog.
    /// </summary>
    private void SelectAggregatedGeometryTempFolder(ArcGIS.Core.CIM.mitaDorType geometryType)
    {
      BrowseEnvironment browseEnv;
      if (geometryType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_multipoint")
        {
          Title = ModifyStartingPointsAndBarriersRes.AggregatedPointsFileLocation
        };
      }
      else if (geometryType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_line")
        {
          Title = ModifyStartingPointsAndBarriersRes.AggregatedLinesFileLocation
        };
      }
      else if (geometryType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_polygon")
        {
          Title = ModifyStartingPointsAndBarriersRes.AggregatedPolygonsFileLocation
        };
      }
      else
      {
        return;
      }

      // Save mode lets the user name a feature class that does not exist yet. Because
      // AlwaysUseInitialLocation is set, the dialog opens in the default geodatabase every time,
      // not where the user last browsed.
      browseEnv.IsSaveMode = true;
      browseEnv.SaveLocation = false;
      browseEnv.IsMultipleSelect = false;
      browseEnv.InitialLocation = Project.Current.DefaultGeodatabasePath;
      browseEnv.AlwaysUseInitialLocation = true;

      // A cancelled or dismissed dialog, with a result of false or null, leaves all three paths
      // unchanged.
      if (BrowseDialog.ShowDialog(browseEnv) != true)
        return;

      string selectedPath;
      // Uses the path of a selected existing item when there is one, and otherwise falls back to
      // the text the user typed as the new name.
      var selectedItem = browseEnv.SelectedItems.FirstOrDefault();
      if (selectedItem != null)
        selectedPath = selectedItem.Path;
      else
        selectedPath = browseEnv.SelectedText;

      // Unsupported types already returned earlier, so only polygon can reach the final else
      // branch.
      if (geometryType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint)
      {
        AggregatedPointPath = selectedPath;
      }
      else if (geometryType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline)
      {
        AggregatedLinePath = selectedPath;
      }
      else
      {
        AggregatedPolygonPath = selectedPath;
      }
    }

    /// <summary>
    /// Delegates to the parent type's static formatter, so every configuration shows its trace type
    /// with the same wording.
    /// </summary>
    public string TraceTypeToString => ModifyStartingPointsAndBarriersViewModel.TraceTypeToString(_traceType);

    /// <summary>
    /// Shows the two labelled values on separate lines. A null Description leaves nothing after its
    /// label.
    /// </summary>
    public string NamedConfigurationHoverTip => $"Name: {Name}\nDescription: {Description}";

    #endregion
  }
}
