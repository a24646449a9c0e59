/*
 * Adds or updates subnetwork controllers and updates terminal paths and terminal connections in
 * utility network data. Each edit runs as an EditOperation whose callback hands the work to
 * FacilityNetworkAnalystService. Every method first reads the active map view and does no edit if
 * there is no view or map. Otherwise it finds the map members the edit touches by layer ID,
 * registers a callback with those members and object IDs through AddCallback, awaits the
 * operation, and turns a failed result into a typed exception. The callbacks capture the methods'
 * feature variables, so values the service writes back through ref arguments become the return
 * values.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : Module, IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {
    /// <summary>
    /// Returns sourceFeature unchanged when there is no active map. Otherwise it returns the
    /// feature after the service has had the chance to replace it. isUpdate is passed through to
    /// the service untouched.
    /// </summary>
    internal async Task<ControllerMapFeature> AddSubnetworkControllerAsync(ControllerMapFeature sourceFeature, bool isUpdate = false)
    {
      var activeView = MappingInternal.ActiveMapView;
      if (activeView == null || activeView.Map == null)
        return sourceFeature;

      // FindUtilityNetworkLayer runs only when GetUNLayer returns null for this map.
      var utilityNetworkLayer = GetUNLayer(activeView.Map) ?? FindUtilityNetworkLayer(activeView.Map);

      var argStandAloneTable = MappingInternal.GetStandaloneTable(sourceFeature.layerID);

      var mapMembers = new Collection<MapMember>();
      var editInfos = new List<Tuple<MapMember, long>>();

      bool isStandaloneTable = false;

      // A standalone table found for the layer ID means the controller row is in a table, not a
      // feature layer. That choice is recorded in isStandaloneTable and sent to the service.
      if (argStandAloneTable != null)
      {
        mapMembers.Add(argStandAloneTable);
        editInfos.Add(new Tuple<MapMember, long>(argStandAloneTable, sourceFeature.OID));
        isStandaloneTable = true;
      }
      else
      {
        // The flattened list includes layers nested in group layers. First() throws
        // InvalidOperationException if no feature layer has the ID.
        var layer = activeView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => ((IInternalMapMember)item).ID == sourceFeature.layerID).First();

        mapMembers.Add(layer);
        editInfos.Add(new Tuple<MapMember, long>(layer, sourceFeature.OID));
      }


      #region Create EditOperation
      // Turning off both selection flags leaves the user's selection as it was. With the modal
      // message off, failure is seen only through IsSucceeded and the exception thrown below.
      var execute = new EditOperation
      {
        Name = Resources.ModifySubnetworkControllerOpName,
        ProgressMessage = Resources.ModifySubnetworkControllerOpProgress,
        CancelMessage = Resources.ModifySubnetworkControllerOpCancel,
        ErrorMessage = Resources.ModifySubnetworkControllerOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };
      #endregion

      try
      {
        // The callback reports a (success, message) tuple. A COMException from the service becomes
        // (false, its message) instead of escaping the callback.
        AddCallback(execute, () =>
        {
          try
          {
            // Names are trimmed before the service sees them, so "  Main 1 " is sent as "Main 1".
            sourceFeature.subnetworkName = sourceFeature.subnetworkName.Trim();
            sourceFeature.subnetworkControllerName = sourceFeature.subnetworkControllerName.Trim();
            // Passing sourceFeature by ref lets the service replace the very variable the method
            // returns at the end.
            FacilityNetworkAnalystService.AddSubnetworkController(Project.Current.GetID(), activeView.Map.URI, utilityNetworkLayer.URI, isStandaloneTable, ref sourceFeature, isUpdate);
          }
          catch (COMException cex)
          {
            return new Tuple<bool, string>(false, cex.Message);
          }

          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, editInfos);

        await execute;
        // A failed operation is raised as SourceErrorException carrying the operation's
        // ErrorMessage.
        if (!execute.IsSucceeded)
        {
          throw new SourceErrorException(execute.ErrorMessage);
        }

        return sourceFeature;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Follows the same table-or-layer resolution as AddSubnetworkControllerAsync but needs no
    /// utility network layer. It sends the map URI and returns nothing.
    /// </summary>
    internal async Task UpdateTerminalPathAsync(TerminalMapFeature feature, TerminalPathInfo path)
    {
      var activeView = MappingInternal.ActiveMapView;
      if (activeView == null || activeView.Map == null)
        return;

      // Finding a standalone table for the layer ID switches both the edited member and the
      // isStandaloneTable flag.
      var argStandAloneTable = MappingInternal.GetStandaloneTable(feature.layerID);

      var mapMembers = new Collection<MapMember>();
      var editInfos = new List<Tuple<MapMember, long>>();

      bool isStandaloneTable = false;

      if (argStandAloneTable != null)
      {
        mapMembers.Add(argStandAloneTable);
        editInfos.Add(new Tuple<MapMember, long>(argStandAloneTable, feature.OID));
        isStandaloneTable = true;
      }
      else
      {
        var layer = activeView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>()
                                   .Where(item => ((IInternalMapMember)item).ID == feature.layerID).First();

        mapMembers.Add(layer);
        editInfos.Add(new Tuple<MapMember, long>(layer, feature.OID));
      }


      #region Create EditOperation
      var execute = new EditOperation
      {
        Name = Resources.UpdateTerminalConfigurationOpName,
        ProgressMessage = Resources.UpdateTerminalConfigurationOpProgress,
        CancelMessage = Resources.UpdateTerminalConfigurationOpCancel,
        ErrorMessage = Resources.UpdateTerminalConfigurationOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };
      #endregion

      try
      {
        AddCallback(execute, () =>
        {
          try
          {
            // The feature is passed by value here, so any change the service makes is not read
            // back.
            FacilityNetworkAnalystService.UpdateTerminalPath(Project.Current.GetID(), activeView.Map.URI, isStandaloneTable, feature, path);
          }
          catch (COMException cex)
          {
            return new Tuple<bool, string>(false, cex.Message);
          }

          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, editInfos);

        await execute;
        if (!execute.IsSucceeded)
        {
          // Failure surfaces as TerminalConfigurationErrorException with the operation's message.
          throw new TerminalConfigurationErrorException(execute.ErrorMessage);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Only the line feature's layer and OID are registered with the edit. The device feature is
    /// only passed to the service.
    /// </summary>
    internal async Task UpdateTerminalConnectionsAsync(LineMapFeature lineFeature, DeviceMapFeature deviceFeature)
    {
      var activeView = MappingInternal.ActiveMapView;
      if (activeView == null || activeView.Map == null)
        return;

      // Looks up the layer through Singleton.GetUNLayer and falls back to FindUtilityNetworkLayer
      // if that returns null.
      var unLayer = Singleton.GetUNLayer(activeView.Map) ?? FindUtilityNetworkLayer(activeView.Map);
      // No standalone-table branch exists here, so the line must belong to a feature layer in the
      // map.
      var editLayer = activeView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>()
                                    .Where(item => ((IInternalMapMember)item).ID == lineFeature.layerID).First();

      #region Create EditOperation
      var execute = new EditOperation
      {
        Name = Resources.UpdateTerminalConnectionsOpName,
        ProgressMessage = Resources.UpdateTerminalConnectionsOpProgress,
        CancelMessage = Resources.UpdateTerminalConnectionsOpCancel,
        ErrorMessage = Resources.UpdateTerminalConnectionsOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };
      #endregion

      // Built as a Collection of Layer, unlike the MapMember collections in the methods above.
      var mapMembers = new Collection<Layer> { editLayer };
      var editInfos = new List<Tuple<MapMember, long>>();
      editInfos.Add(new Tuple<MapMember, long>(editLayer, lineFeature.OID));

      try
      {
        AddCallback(execute, () =>
        {
          try
          {
            FacilityNetworkAnalystService.UpdateTerminalConnections(Project.Current.GetID(), unLayer.URI, ref lineFeature, deviceFeature);
          }
          catch (COMException cex)
          {
            // A COMException is rethrown instead of being turned into a (false, message) tuple, so
            // the callback only ever returns success.
            throw cex;
          }

          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, editInfos);

        await execute;
        // A failed operation becomes TerminalConnectionsErrorException.
        if (!execute.IsSucceeded)
        {
          throw new TerminalConnectionsErrorException(execute.ErrorMessage);
        }
      }
      catch (COMException cex)
      {
        // Any COMException reaching this handler is passed to Translate, and whatever Translate
        // returns is thrown.
        throw Translate(cex);
      }
    }

    /// <summary>
    /// Same edit as UpdateTerminalConnectionsAsync, but it returns lineFeature, possibly replaced
    /// by the service through ref. With no active map, the input feature comes back unchanged.
    /// </summary>
    internal async Task<LineMapFeature> UpdateTerminalConnections2Async(LineMapFeature lineFeature, DeviceMapFeature deviceFeature)
    {
      var activeView = MappingInternal.ActiveMapView;
      if (activeView == null || activeView.Map == null)
        return lineFeature;

      var unLayer = Singleton.GetUNLayer(activeView.Map) ?? FindUtilityNetworkLayer(activeView.Map);
      var editLayer = activeView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>()
                                    .Where(item => ((IInternalMapMember)item).ID == lineFeature.layerID).First();

      #region Create EditOperation
      var execute = new EditOperation
      {
        Name = Resources.UpdateTerminalConnectionsOpName,
        ProgressMessage = Resources.UpdateTerminalConnectionsOpProgress,
        CancelMessage = Resources.UpdateTerminalConnectionsOpCancel,
        ErrorMessage = Resources.UpdateTerminalConnectionsOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };
      #endregion

      var mapMembers = new Collection<Layer> { editLayer };
      var editInfos = new List<Tuple<MapMember, long>>();
      editInfos.Add(new Tuple<MapMember, long>(editLayer, lineFeature.OID));

      try
      {
        AddCallback(execute, () =>
        {
          try
          {
            // The ref argument is what makes the returned lineFeature reflect the service's
            // update.
            FacilityNetworkAnalystService.UpdateTerminalConnections(Project.Current.GetID(), unLayer.URI, ref lineFeature, deviceFeature);
          }
          catch (COMException cex)
          {
            throw cex;
          }

          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, editInfos);

        await execute;
        if (!execute.IsSucceeded)
        {
          throw new TerminalConnectionsErrorException(execute.ErrorMessage);
        }

        // Reached only when the operation reports success.
        return lineFeature;
      }
      catch (Exception ex)
      {
        // Unlike UpdateTerminalConnectionsAsync, every exception is rethrown here without going
        // through Translate.
        throw ex;
      }
    }
  }
}
