/*
 * View models for mapping each table to a target class. Each TableViewModel holds one table's
 * fields, plus TargetClassOptions picked by its mitaDorType. A read-only "Structure" option comes
 * first, then each GeometricNetworkViewModel in a shared collection adds its own options. The
 * table keeps listening to that collection, so options appear and vanish with networks. A
 * non-read-only TargetClassOption copies its network's DomainName whenever it changes, which
 * refreshes DisplayName. Choosing any target other than a Device clears IsController.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models
{
  internal class TableViewModel : PropertyChangedBase
  {
    private esriFeatureType _type;
    private mitaDorType _shapeType;

    private string _path = String.Empty;
    private string _name = String.Empty;
    private string _alias = String.Empty;
    private string _assetGroup = String.Empty;
    private string _validationError = String.Empty;
    private GeometricNetworkViewModel _parentNetwork;
    private bool _isController;
    private bool _isJunctionClass;
    private TargetClassOption _selectedTargetClass;
    private FieldViewModel _selectedTypeField;
    private ObservableCollection<TargetClassOption> _targetClasses = new ObservableCollection<TargetClassOption>();
    private ObservableCollection<FieldViewModel> _fields = new ObservableCollection<FieldViewModel>();

    public string Path
    {
      get { return _path; }
      set { SetProperty(ref _path, value, () => Path); }
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public string Alias
    {
      get { return _alias; }
      set { SetProperty(ref _alias, value, () => Alias); }
    }

    public string AssetGroup
    {
      get { return _assetGroup; }
      set { SetProperty(ref _assetGroup, value, () => AssetGroup); }
    }

    public string ValidationError
    {
      get { return _validationError; }
      set
      {
        // HasValidationError is derived from this text, so it is re-announced only when
        // SetProperty reports an actual change.
        if (SetProperty(ref _validationError, value, () => ValidationError))
        {
          NotifyPropertyChanged(() => HasValidationError);
        }
      }
    }

    public bool IsController
    {
      get { return _isController; }
      set { SetProperty(ref _isController, value, () => IsController); }
    }

    /// <summary>
    /// Only a Device target allows a controller. With no selection, the null-conditional compares
    /// null to Device and gives false.
    /// </summary>
    public bool CanEditController => SelectedTargetClass?.TargetType == TargetType.Device;
    
    public bool IsJunctionClass
    {
      get { return _isJunctionClass; }
      set { SetProperty(ref _isJunctionClass, value, () => IsJunctionClass); }
    }

    public bool HasValidationError => !String.IsNullOrWhiteSpace(ValidationError);

    public GeometricNetworkViewModel ParentNetwork
    {
      get { return _parentNetwork; }
      set
      {
        if (SetProperty(ref _parentNetwork, value, () => ParentNetwork) && _parentNetwork != null)
        {
          // Where the network path contains NetworkName, everything before its last occurrence is
          // kept, and the table name is appended to it. For example, "C:\a.gdb\Water\WaterNet"
          // with "WaterNet" gives "C:\a.gdb\Water\" + Name. Otherwise Path stays as it is.
          int idx = string.IsNullOrEmpty(_parentNetwork.NetworkName) ? -1 : _parentNetwork.Path?.LastIndexOf(_parentNetwork.NetworkName) ?? -1;
          if (idx >= 0)
          {
            string trimmedPath = _parentNetwork.Path.Substring(0, idx);

            Path = trimmedPath + Name;
          }
        }
        
      }
    }

    public ObservableCollection<TargetClassOption> TargetClasses => _targetClasses;

    public TargetClassOption SelectedTargetClass
    {
      get { return _selectedTargetClass; }
      set
      {
        if (SetProperty(ref _selectedTargetClass, value, () => SelectedTargetClass))
        {
          NotifyPropertyChanged(() => HasValidationError);
          NotifyPropertyChanged(() => CanEditController);
          // Keeps IsController true only while a Device is selected. For example, switching from
          // Device to Junction, or to null, resets it to false.
          if (!CanEditController)
          {
            IsController = false;
          }
        }
      }
    }
    
    public ObservableCollection<FieldViewModel> Fields => _fields;

    public FieldViewModel SelectedTypeField
    {
      get { return _selectedTypeField; }
      set { SetProperty(ref _selectedTypeField, value, () => SelectedTypeField); }
    }

    public TableViewModel(string name, 
                          string alias, 
                          esriFeatureType type,
                          mitaDorType shapeType, 
                          bool isJunctionClass,
                          string subtypeFieldName,
                          IEnumerable<FieldViewModel> fields,
                          GeometricNetworkViewModel parentNetwork,
                          ObservableCollection<GeometricNetworkViewModel> networks,
                          bool isStandalone = false)
    {
      // Backing fields are set directly, so no PropertyChanged fires during construction.
      // AssetGroup starts as a copy of the alias.
      _name = name;
      _alias = alias;
      _assetGroup = alias;
      _type = type;
      _shapeType = shapeType;
      _isJunctionClass = isJunctionClass;

      // A blank entry goes ahead of the fields sorted by alias, so the list has at least one item
      // even when fields is empty.
      _fields.Add(new FieldViewModel(String.Empty, String.Empty));
      _fields.AddRange(fields.OrderBy(f => f.Alias));

      if (!String.IsNullOrWhiteSpace(subtypeFieldName))
      {
        // Matched on Name, not Alias, ignoring case under the current culture. If no field
        // matches, no type field is selected.
        _selectedTypeField = _fields.FirstOrDefault(f => f.Name.Equals(subtypeFieldName, StringComparison.CurrentCultureIgnoreCase));
      }
      
      // Assigned through the property, and only after _name is set, so its setter can build Path
      // from the network path and Name.
      ParentNetwork = parentNetwork;
      
      // Standalone tables get no target options and never subscribe to the networks collection.
      if (isStandalone)
      {
        return;
      }

      // Tables whose shape type is Any or Null also get no options.
      if (_shapeType == mitaDorType.mitaDorAny || _shapeType == mitaDorType.mitaDorNull)
      {
        return;
      }

      if (_shapeType == mitaDorType.mitaDorPoint)
      {
        _targetClasses.Add(new TargetClassOption(null, true){DomainName = "Structure", TargetType = TargetType.Junction});
      }
      else if(_shapeType == mitaDorType.mitaDorPolyline || _shapeType == mitaDorType.mitaDorLine)
      {
        _targetClasses.Add(new TargetClassOption(null, true){DomainName = "Structure", TargetType = TargetType.Line});
      }
      else if (_shapeType == mitaDorType.mitaDorPolygon)
      {
        _targetClasses.Add(new TargetClassOption(null, true){DomainName = "Structure", TargetType = TargetType.Boundary});
        // Only polygons preselect Structure, since networks add no polygon options. For points and
        // lines the selection comes from the parent network below.
        _selectedTargetClass = _targetClasses.First();
      }
      
      foreach (GeometricNetworkViewModel network in networks)
      {
        // Only the parent network's options may be preselected. With no parent network, nothing is
        // selected for points and lines.
        AddNetworkTargetClassOptions(network, network == _parentNetwork);
      }
        
      // Later additions to and removals from the shared collection are mirrored by
      // NetworksOnCollectionChanged.
      networks.CollectionChanged += NetworksOnCollectionChanged;
    }

    private void NetworksOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.NewItems != null)
      {
        foreach (GeometricNetworkViewModel network in e.NewItems.OfType<GeometricNetworkViewModel>())
        {
          // Options for networks added after construction are never preselected.
          AddNetworkTargetClassOptions(network);
        }
      }
      if (e.OldItems != null)
      {
        foreach (GeometricNetworkViewModel network in e.OldItems.OfType<GeometricNetworkViewModel>())
        {
          // ToList takes a snapshot, because removing from _targetClasses while enumerating it
          // would throw.
          foreach (TargetClassOption targetClassOption in _targetClasses.Where(tc => tc.ParentNetwork == network)
                                                                        .ToList())
          {
            _targetClasses.Remove(targetClassOption);
            if (targetClassOption == _selectedTargetClass)
            {
              // Cleared through the property so listeners are notified, and IsController is reset
              // because null is not a Device.
              SelectedTargetClass = null;
            }
          }
        }
      }
    }

    private void AddNetworkTargetClassOptions(GeometricNetworkViewModel network,
                                              bool doSelect = false)
    {
      if (network == null)
      {
        return;
      }
      // Points get a Junction and a Device option per network, and lines get one Line option;
      // polygons and other shapes get none. Adding the same network twice adds its options twice.
      if (_shapeType == mitaDorType.mitaDorPoint)
      {
        _targetClasses.Add(new TargetClassOption(network){DomainName = network.DomainName, TargetType = TargetType.Junction});
        _targetClasses.Add(new TargetClassOption(network){DomainName = network.DomainName, TargetType = TargetType.Device});
        if (doSelect)
        {
          // IsJunctionClass decides which of the two new options is preselected: Junction when
          // true, Device otherwise.
          if (_isJunctionClass)
          {
            _selectedTargetClass = _targetClasses.FirstOrDefault(op => op.ParentNetwork == network && op.TargetType == TargetType.Junction);
          }
          else
          {
            _selectedTargetClass =
              _targetClasses.FirstOrDefault(op => op.ParentNetwork == network && op.TargetType == TargetType.Device);
          }
        }
      }
      else if (_shapeType == mitaDorType.mitaDorPolyline || _shapeType == mitaDorType.mitaDorLine)
      {
        _targetClasses.Add(new TargetClassOption(network){DomainName = network.DomainName, TargetType = TargetType.Line});
        if (doSelect)
        {
          // Each network adds exactly one option for lines, so matching on the network alone finds
          // the Line option just added.
          _selectedTargetClass = _targetClasses.FirstOrDefault(op => op.ParentNetwork == network);
        }
      }
    }
  }

  /// <summary>
  /// Immutable name and alias pair. TableViewModel puts one with empty strings at the head of its
  /// list.
  /// </summary>
  internal class FieldViewModel
  {
    public FieldViewModel(string name, string alias)
    {
      Name = name;
      Alias = alias;
    }

    public string Name { get; }
    public string Alias { get; }
  }

  internal class TargetClassOption : PropertyChangedBase
  {
    private string _domainName;
    
    /// <summary>
    /// Joins the two with no separator; for example, DomainName "Water" and TargetType.Line give
    /// "WaterLine".
    /// </summary>
    public string DisplayName => $"{DomainName}{TargetType}";

    public string DomainName
    {
      get { return _domainName; }
      set
      {
        if (SetProperty(ref _domainName, value, () => DomainName))
        {
          NotifyPropertyChanged(() => DisplayName);
        }
      }
    }
    public GeometricNetworkViewModel ParentNetwork { get; set; }

    public TargetType TargetType { get; set; }
    public bool IsReadonly { get; }

    public TargetClassOption(GeometricNetworkViewModel parentNetwork,
                             bool isReadonly = false)
    {
      ParentNetwork = parentNetwork;
      IsReadonly = isReadonly;

      if (ParentNetwork != null)
      {
        // Only non-read-only options follow later DomainName changes on the network. The first
        // value comes from the object initializer when the option is created.
        ParentNetwork.PropertyChanged += (sender, args) =>
        {
          if (!IsReadonly && args.PropertyName == nameof(GeometricNetworkViewModel.DomainName))
          {
            DomainName = ParentNetwork.DomainName;
          }
        };
      }
      
    }
  }
}
