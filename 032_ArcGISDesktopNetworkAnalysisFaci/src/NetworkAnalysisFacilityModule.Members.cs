using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The module's members that its partials and panes call and no partial held: the network
  /// element queries of the connectivity tools, the device and terminal reads of the modify panes,
  /// the terminal configuration change, the versioning checks and the circuit attribute rows.
  /// </summary>
  public partial class NetworkAnalysisFacilityModule
  {
    /// <summary>The serialized network elements under the click in the given layers.</summary>
    internal Task<string> QueryNetworkElementsInfoAsync(List<Layer> layers, MapViewInternal mapView, string baseNetworkLayerPath, esriContainerType containerType)
    {
      return QueuedTask.Run(() =>
      {
        int[] layerIDs = layers?.Select(layer => ((IInternalMapMember)layer).ID).ToArray();
        return FacilityNetworkAnalystService.QueryConnectivityInfo(CurrentProjectID, mapView.Map.URI, baseNetworkLayerPath,
          mapView.ViewerID, mapView.QuerySessionID, layerIDs, containerType);
      });
    }

    /// <summary>The serialized properties of the one network element with the class id and object id.</summary>
    internal Task<string> QuerySingleNetworkElementInfoAsync(MapViewInternal mapView, string baseNetworkLayerPath, int classID, long oid)
    {
      return QueuedTask.Run(() =>
        FacilityNetworkAnalystService.QuerySingleConnectivityInfo(CurrentProjectID, mapView.Map.URI, baseNetworkLayerPath, classID, oid));
    }

    /// <summary>
    /// The device selected beside the line with its terminals; a device with an empty global id
    /// when the selection holds none.
    /// </summary>
    internal Task<Tuple<DeviceMapFeature, IEnumerable<TerminalViewModel>>> GetDeviceInfoFromSelectionAsync(MapViewInternal view, LineMapFeature lineFeature)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var unLayer = GetUNLayer(view.Map) ?? FindUtilityNetworkLayer(view.Map);
          var device = new DeviceMapFeature();
          object[,] terminals = FacilityNetworkAnalystService.GetDeviceInfoFromSelection(CurrentProjectID, view.ViewerID, view.Map.URI, unLayer.URI, ref lineFeature, ref device);

          var result = new List<TerminalViewModel>();
          // Rows of name, id, single terminal flag and valid flag, as TerminalInfo holds them.
          int count = terminals == null ? 0 : terminals.Length / 4;
          for (int i = 0; i < count; i++)
          {
            var terminal = new TerminalInfo
            {
              name = (string)terminals[i, 0],
              id = (int)terminals[i, 1],
              isSingleTerminal = (bool)terminals[i, 2],
              isValid = (bool)terminals[i, 3]
            };
            result.Add(new TerminalViewModel(terminal));
          }
          return new Tuple<DeviceMapFeature, IEnumerable<TerminalViewModel>>(device, result);
        }
        catch (COMException ex)
        {
          throw new DeviceFeatureErrorException(ex.Message);
        }
      });
    }

    /// <summary>The selected terminal feature with the configurations that its asset type may take.</summary>
    internal Task<Tuple<TerminalMapFeature, IEnumerable<TerminalConfigurationInfo>>> GetTerminalInfoFromSelectionAsync(MapViewInternal view, bool includeRowSelection)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var unLayer = GetUNLayer(view.Map) ?? FindUtilityNetworkLayer(view.Map);
          var feature = new TerminalMapFeature();
          object[,] configurations = FacilityNetworkAnalystService.GetTerminalInfoFromSelection(CurrentProjectID, view.ViewerID, view.Map.URI, unLayer.URI, includeRowSelection, ref feature);

          var result = new List<TerminalConfigurationInfo>();
          // Rows of name, description and default flag, as TerminalConfigurationInfo holds them.
          int count = configurations == null ? 0 : configurations.Length / 3;
          for (int i = 0; i < count; i++)
          {
            result.Add(new TerminalConfigurationInfo
            {
              name = (string)configurations[i, 0],
              description = (string)configurations[i, 1],
              isDefault = (bool)configurations[i, 2]
            });
          }
          return new Tuple<TerminalMapFeature, IEnumerable<TerminalConfigurationInfo>>(feature, result);
        }
        catch (COMException ex)
        {
          throw new SourceErrorException(ex.Message);
        }
      });
    }

    /// <summary>
    /// Gives the feature the terminal configuration named in it; returns the feature as the
    /// service leaves it.
    /// </summary>
    internal Task<TerminalMapFeature> ModifyDeviceTerminalConfigurationAsync(TerminalMapFeature feature)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var map = MappingInternal.ActiveMapView.Map;
          var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
          FacilityNetworkAnalystService.UpdateTerminalConfiguration(CurrentProjectID, map.URI, unLayer.URI, ref feature);
          return feature;
        }
        catch (COMException ex)
        {
          throw new SourceErrorException(ex.Message);
        }
      });
    }

    /// <summary>Whether the active map's utility network is registered as versioned.</summary>
    internal bool CheckIsDatasetVersioned()
    {
      var map = MappingInternal.ActiveMapView?.Map;
      var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
      if (unLayer == null)
        return false;
      using var network = unLayer.GetUtilityNetwork();
      return network != null && network.GetRegistrationType() != RegistrationType.Nonversioned;
    }

    /// <summary>
    /// Refreshes the version of a layer read from a feature service at its default version, so
    /// that the edits made there show.
    /// </summary>
    internal async Task RefreshVersionIfDefaultService(UtilityNetworkLayer unLayer)
    {
      if (unLayer == null)
        return;
      var connection = (unLayer as IInternalMapMember).DataConnection as CIMStandardDataConnection;
      if (connection == null || connection.WorkspaceFactory != WorkspaceFactory.FeatureService)
        return;
      bool isDefault = await QueuedTask.Run(() => FacilityNetworkAnalystService.IsUtilityNetworkLayerConnectedAsDefaultVersion(CurrentProjectID, unLayer.URI));
      if (isDefault)
        await EditingModuleInternal.RefreshVersion(unLayer);
    }

    /// <summary>
    /// The circuit's attribute rows for the service: name and value, a coded value attribute
    /// giving the value of its chosen code.
    /// </summary>
    private static object[,] CreateCircuitAttributePropertiesArray(List<CircuitAttribute> circuitAttributes)
    {
      if (circuitAttributes == null || circuitAttributes.Count == 0)
        return new object[0, 0];

      var properties = new object[circuitAttributes.Count, 2];
      for (int i = 0; i < circuitAttributes.Count; i++)
      {
        var attribute = circuitAttributes[i];
        properties[i, 0] = attribute.Name;
        properties[i, 1] = attribute.DomainCodedValues is null ? attribute.Value : attribute.DomainCodedValue.Value;
      }
      return properties;
    }
  }

  /// <summary>The columns of the service's subnetwork controller rows (GetSubnetworkControllerInfoFromSelection).</summary>
  internal enum controllerFeatureInSubNetworkController
  {
    layerID,
    displayName,
    OID,
    globalID,
    tableName,
    networkSourceID,
    subtype,
    assetType,
    terminalID,
    tierName,
    subnetworkControllerName,
    subnetworkName,
    description,
    notes,
    __Count
  }

  /// <summary>The columns of the service's terminal feature rows (GetAllTerminalInfoFromSelection).</summary>
  internal enum terminalFeatureInfo
  {
    layerID,
    networkSourceID,
    subtype,
    assetType,
    globalID,
    OID,
    displayName,
    terminalConfiguratioName,
    terminalPathName,
    __Count
  }

  /// <summary>The columns of the service's terminal path rows (GetAllTerminalInfoFromSelection).</summary>
  internal enum terminalInfoIndex
  {
    name,
    description,
    terminalConfigurationName,
    isDefault,
    isValid,
    __Count
  }
}
