/*
 * Wraps a terminal map feature for display in the pane that edits terminal paths. The constructor
 * wraps each supplied path info in a TerminalPathViewModel and works out a display layer name from
 * the active map. It then copies the feature's identifying fields into read-only properties.
 * IsSelected, LayerName and OriginalSelectedPath raise change notification through SetProperty.
 * IsSelected also calls FlashFeature, but only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TerminalMapFeatureViewModel : ViewModelBase
  {
    private int _layerID;
    private int _networkSourceID;
    private int _subtype;
    private int _assetType;
    private Guid _globalID;
    private long _OID;
    private string _displayName;
    private string _terminalConfigName;
    private string _terminalPathName;

    /// <summary>
    /// Filled once in the constructor, with one entry per supplied path in input order; Paths
    /// returns this same collection, so callers add to or remove from it directly.
    /// </summary>
    ObservableCollection<TerminalPathViewModel> _paths = new ObservableCollection<TerminalPathViewModel>();
    private ModifyTerminalPathsViewModel _parentPane;
    private bool _isSelected;
    private string _layerName;
    private ServiceContracts.TerminalMapFeature _terminalMapFeature;
    private TerminalPathViewModel _originalSelectedPath;

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        // SetProperty returns true only when the new value differs from the stored one, so
        // assigning the same value again does not call FlashFeature.
        if (SetProperty(ref _isSelected, value, () => IsSelected))
        {
          FlashFeature();
        }
      }
    }

    public int LayerID
    {
      get { return _layerID; }
    }

    public int NetworkSourceId
    {
      get { return _networkSourceID; }
    }
    public int Subtype
    {
      get { return _subtype; }
    }
    public int AssetType
    {
      get { return _assetType; }
    }
    public Guid GlobalID
    {
      get { return _globalID; }
    }
    public long OID
    {
      get { return _OID; }
    }
    public string DisplayName
    {
      get { return _displayName; }
    }
    public string TerminalConfigName
    {
      get { return _terminalConfigName; }
    }
    public string TerminalPathName
    {
      get { return _terminalPathName; }
    }
    public string LayerName
    {
      get { return _layerName; }
      set
      {
        SetProperty(ref _layerName, value, () => LayerName);
      }
    }
    public ServiceContracts.TerminalMapFeature TerminalMapFeature
    {
      get { return _terminalMapFeature; }
    }
    public ObservableCollection<TerminalPathViewModel> Paths
    {
      get { return _paths; }
    }

    public TerminalPathViewModel OriginalSelectedPath
    {
      get { return _originalSelectedPath; }
      set
      {
        SetProperty(ref _originalSelectedPath, value, () => OriginalSelectedPath);
      }
    }

    /// <summary>
    /// The paths argument must not be null, because the foreach dereferences it. When no standalone
    /// table matches the layer ID, an active map view is also required, because mapView.Map is
    /// dereferenced.
    /// </summary>
    public TerminalMapFeatureViewModel(ModifyTerminalPathsViewModel parentPane, ServiceContracts.TerminalMapFeature feature, IEnumerable<ServiceContracts.TerminalPathInfo> paths, bool isNew = false)
    {
      _parentPane = parentPane;
      _terminalMapFeature = feature;
      foreach (var path in paths)
      {
        _paths.Add(new TerminalPathViewModel(path));
      }

      var mapView = ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      var layer = ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.MappingInternal.GetStandaloneTable(feature.layerID);
      
      // The feature may be on a layer that is in the map of a different mapview, if table belong to other map, will set to null
      if (layer == null)
      {
        // The layer ID is matched against every layer in the active map view, including nested
        // ones. If no layer there has this ID, the layer name stays null.
        var featureLayer = mapView.Map.GetLayersAsFlattenedList().Where(item => ((IInternalMapMember)item).ID == feature.layerID).FirstOrDefault();           
        // The ?. lets a missing layer fall through to a null name instead of throwing. A layer
        // inside a SubtypeGroupLayer gets a name qualified by its group, so group "Devices" and
        // layer "Fuse" give "Devices : Fuse".
        var groupLayer = featureLayer?.Parent as SubtypeGroupLayer;       
        if (groupLayer != null)
        {
          _layerName = groupLayer.Name + " : " + featureLayer.Name;
        }
        else
        {
          _layerName = featureLayer?.Name;
        }
      }
      else
        _layerName = layer.Name;
      
      // This is the same layerID used for the name lookup above; the identity fields are copied
      // only after that lookup.
      _layerID = feature.layerID;
      _networkSourceID = feature.networkSourceID;
      _subtype = feature.subtype;
      _assetType = feature.assetType;
      _globalID = feature.globalID;
      _OID = feature.OID;
      _displayName = feature.displayName;
      _terminalConfigName = feature.terminalConfigName;
      _terminalPathName = feature.terminalPathName;
    }

    private void FlashFeature()
    {
      if (IsSelected)
      {
        long OID = this._OID;
      }
    }

    /// <summary>
    /// String concatenation treats a null layer name as empty, so a feature with no resolved layer
    /// and display name "F1" gives " - F1".
    /// </summary>
    public override string ToString()
    {
      return _layerName + " - " + _displayName;
    }
  }
}
