using System;
using System.Collections;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using InternalNAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A network analysis layer: its sublayers and tables are the classes of its analysis (stops,
  /// routes, facilities, barriers...), each reading the network analysis class of its name. What
  /// the layer solves and supports is as the engine reports it.
  /// </summary>
  public class NetworkAnalystLayer : CompositeLayerWithTables, IInternalNetworkAnalystLayer
  {
    private NASolveType _solveType;
    private bool _isServiceLayer;
    private bool _supportsAutoRelocate;
    private bool _supportsIgnoreInvalidLocations;
    private bool _supportsLocateSettings;
    private InternalNAClassType[] _classTypesNativeOrder = new InternalNAClassType[0];
    private InternalNAClassType[] _classTypesSortOrder = new InternalNAClassType[0];
    private string[] _classNamesNativeOrder = new string[0];

    internal NetworkAnalystLayer() { }

    /// <summary>The kind of analysis the layer solves.</summary>
    public NASolveType SolveType => _solveType;

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      foreach (var prop in new[] { LayerProperty.NASolveType, LayerProperty.NAIsServiceLayer, LayerProperty.NASupportsAutoRelocate,
        LayerProperty.NASupportsIgnoreInvalidLocations, LayerProperty.NASupportsLocateSettings, LayerProperty.NAClassTypesNativeOrder,
        LayerProperty.NAClassTypesSortOrder, LayerProperty.NAClassNamesNativeOrder })
      {
        if (properties != null && properties.ContainsKey(prop))
          SyncProperty(prop, properties.GetValue(prop));
      }
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      switch (prop)
      {
        case LayerProperty.NASolveType:
          if (value != null) _solveType = (NASolveType)Convert.ToInt32(value);
          break;
        case LayerProperty.NAIsServiceLayer:
          _isServiceLayer = value != null && Convert.ToBoolean(value);
          break;
        case LayerProperty.NASupportsAutoRelocate:
          _supportsAutoRelocate = value != null && Convert.ToBoolean(value);
          break;
        case LayerProperty.NASupportsIgnoreInvalidLocations:
          _supportsIgnoreInvalidLocations = value != null && Convert.ToBoolean(value);
          break;
        case LayerProperty.NASupportsLocateSettings:
          _supportsLocateSettings = value != null && Convert.ToBoolean(value);
          break;
        case LayerProperty.NAClassTypesNativeOrder:
          _classTypesNativeOrder = ToClassTypes(value);
          break;
        case LayerProperty.NAClassTypesSortOrder:
          _classTypesSortOrder = ToClassTypes(value);
          break;
        case LayerProperty.NAClassNamesNativeOrder:
          _classNamesNativeOrder = (value as IEnumerable)?.Cast<object>().Select(name => name?.ToString()).ToArray() ?? new string[0];
          break;
        default:
          base.SyncProperty(prop, value);
          break;
      }
    }

    private static InternalNAClassType[] ToClassTypes(object value) =>
      (value as IEnumerable)?.Cast<object>().Select(type => (InternalNAClassType)Convert.ToInt32(type)).ToArray() ?? new InternalNAClassType[0];

    #region IInternalNetworkAnalystLayer

    bool IInternalNetworkAnalystLayer.IsServiceLayer => _isServiceLayer;

    bool IInternalNetworkAnalystLayer.SupportsAutoRelocate => _supportsAutoRelocate;

    bool IInternalNetworkAnalystLayer.SupportsIgnoreInvalidLocations => _supportsIgnoreInvalidLocations;

    bool IInternalNetworkAnalystLayer.SupportsLocateSettings => _supportsLocateSettings;

    /// <summary>The analysis classes in the order they are shown (the engine's order when it gives no other).</summary>
    InternalNAClassType[] IInternalNetworkAnalystLayer.NAClassTypes => _classTypesSortOrder.Length > 0 ? _classTypesSortOrder : _classTypesNativeOrder;

    /// <summary>The name of the analysis class, or empty when the layer has no such class.</summary>
    string IInternalNetworkAnalystLayer.GetNAClassName(InternalNAClassType naClassType)
    {
      int index = Array.IndexOf(_classTypesNativeOrder, naClassType);
      return index >= 0 && index < _classNamesNativeOrder.Length ? _classNamesNativeOrder[index] : string.Empty;
    }

    /// <summary>The sublayer or table that reads the analysis class (its data set has the class's name).</summary>
    MapMember IInternalNetworkAnalystLayer.FindSubDataLayer(InternalNAClassType naClassType)
    {
      string className = ((IInternalNetworkAnalystLayer)this).GetNAClassName(naClassType);
      if (string.IsNullOrEmpty(className))
        return null;
      return GetLayersAsFlattenedList().Cast<MapMember>().Concat(StandaloneTables)
        .FirstOrDefault(member => string.Equals((member.GetDataConnection() as CIMStandardDataConnection)?.Dataset, className, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// What the analysis class is used for: a class whose sublayer takes located points is an
    /// input with locations, a class the solve writes is an output, as the solver names them.
    /// </summary>
    NAClassCapability IInternalNetworkAnalystLayer.GetNAClassCapabilities(InternalNAClassType naClassType)
    {
      if (Array.IndexOf(_classTypesNativeOrder, naClassType) < 0)
        return NAClassCapability.None;
      switch (naClassType)
      {
        case InternalNAClassType.RTE_Routes:
        case InternalNAClassType.SA_Polygons:
        case InternalNAClassType.SA_Lines:
        case InternalNAClassType.CF_Routes:
        case InternalNAClassType.OD_Lines:
        case InternalNAClassType.LA_Lines:
        case InternalNAClassType.VRP_DepotVisits:
        case InternalNAClassType.VRP_RenewalVisits:
        case InternalNAClassType.VRP_Routes_Polygon:
        case InternalNAClassType.VRP_Routes_Line:
          return NAClassCapability.Output;
        case InternalNAClassType.VRP_Routes:
        case InternalNAClassType.VRP_Zones:
        case InternalNAClassType.VRP_RouteZones:
        case InternalNAClassType.VRP_OrderSpecialties:
        case InternalNAClassType.VRP_OrderPairs:
        case InternalNAClassType.VRP_RouteSpecialties:
        case InternalNAClassType.VRP_RouteRenewals:
        case InternalNAClassType.VRP_Breaks:
          return NAClassCapability.Input;
        default:
          return NAClassCapability.Input | NAClassCapability.Location;
      }
    }

    #endregion
  }
}
