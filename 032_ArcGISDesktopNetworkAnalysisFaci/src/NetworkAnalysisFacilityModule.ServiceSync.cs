/*
 * Runs four utility network edits. Each one looks up the active map and its utility network layer
 * and ends without error when either is missing. It then registers a callback on a new
 * EditOperation through AddCallback, along with the map members and object IDs involved, and
 * awaits the operation. The callback calls the facility network analyst service and reports the
 * outcome as a (bool, string) tuple instead of throwing. After the await, a failed operation
 * becomes an exception built from its ErrorMessage. The two unit ID methods also resolve the map's
 * base network layer type and path inside the callback, and they refresh the version of layers
 * whose data connection uses the SDE workspace factory.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Provides methods which have been added to the utility network and are not yet introduced into the 
  /// main ArcGIS.Desktop.Editing.UtilityNetworks namespace. The Service Contract 
  /// for this module is IInternalNetworkAnalysisFacilityModule. 
  /// </summary>
  /// <remarks>This module has methods that cannot be used by add-ins as there is a method 
  /// on this service contract which uses non ArcGIS.Desktop.Framework types (a COM reference).</remarks>
  public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {
    #region IFacilityNetworkAnalystServiceSync Implementation

    #region RemoveSubnetworkControllerAsync

    /// <member cref="ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.IFacilityNetworkAnalystServiceASync.RemoveSubnetworkControllerAsync"/>
    internal async Task RemoveSubnetworkControllerAsync(ControllerMapFeature sourceFeature)
    {
      // With no active view or map there is nothing to edit, so the method returns before any
      // operation is built.
      var mapView = MappingInternal.ActiveMapView;
      if (mapView is null || mapView.Map is null)
        return;

      var unLayer = GetUNLayer(mapView.Map);
      // GetUNLayer is tried first, and FindUtilityNetworkLayer is used only when it yields null.
      unLayer ??= FindUtilityNetworkLayer(mapView.Map);
      if (unLayer is null)
        return;

      // The controller's layerID may name a standalone table; when no table matches, the else
      // branch looks for a feature layer with that ID instead.
      var emd = MappingInternal.GetStandaloneTable(sourceFeature.layerID);
      Collection<MapMember> mapMembers = new Collection<MapMember>();
      List<Tuple<MapMember, long>> mapMemberOIDs = new List<Tuple<MapMember, long>>();

      if (emd is not null)
      {
        mapMembers.Add(emd);
        mapMemberOIDs.Add(new Tuple<MapMember, long>(emd, sourceFeature.OID));
      }
      else
      {
        // First throws InvalidOperationException when no feature layer in the flattened list has
        // this ID. The unit ID methods use FirstOrDefault instead and carry on with an empty OID
        // list.
        var layerMapMember = mapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => ((IInternalMapMember)item).ID == sourceFeature.layerID).First();
        mapMembers.Add(layerMapMember);
        mapMemberOIDs.Add(new Tuple<MapMember, long>(layerMapMember, sourceFeature.OID));
      }

      // Selection is left unchanged and no modal message appears on failure, because the failure
      // reaches the caller as an exception.
      var edit = new EditOperation()
      {
        Name = Resources.ModifySubnetworkControllerOpName,
        ProgressMessage = Resources.ModifySubnetworkControllerOpProgress,
        CancelMessage = Resources.ModifySubnetworkControllerOpCancel,
        ErrorMessage = Resources.ModifySubnetworkControllerOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };

      try
      {

        // The callback runs when the operation executes, not at this point. sourceFeature is
        // passed by ref, so any change the service makes lands in the captured parameter.
        this.AddCallback(edit, () =>
        {
          try
          {
            Singleton.FacilityNetworkAnalystService.RemoveSubnetworkController(Project.Current.GetID(), unLayer.URI, ref sourceFeature);
          }
          catch (COMException ex)
          {
            // A COM error becomes a false result carrying the COM message; any other exception
            // type is not caught here.
            return new Tuple<bool, string>(false, ex.Message);
          }
          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, mapMemberOIDs);
        // Awaiting the EditOperation runs it, so IsSucceeded is only meaningful after this await.
        await edit;
        if (!edit.IsSucceeded)
          throw new SourceErrorException(edit.ErrorMessage);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    #endregion

    #region RemoveTerminalConnectionAsync

    /// <member cref="ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.IFacilityNetworkAnalystServiceASync.RemoveTerminalConnectionAsync"/>
    internal async Task RemoveTerminalConnectionAsync(LineMapFeature lineFeature, DeviceMapFeature deviceFeature)
    {
      // Here the operation is built before the map checks, so it is simply discarded when no map
      // or utility network layer is found.
      var edit = new EditOperation()
      {
        Name = Resources.RemoveTerminalConnectionOpName,
        ProgressMessage = Resources.RemoveTerminalConnectionOpProgress,
        CancelMessage = Resources.RemoveTerminalConnectionOpCancel,
        ErrorMessage = Resources.RemoveTerminalConnectionOpError,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };

      var mapView = MappingInternal.ActiveMapView;
      if (mapView is null || mapView.Map is null)
        return;

      var unLayer = GetUNLayer(mapView.Map);
      unLayer ??= FindUtilityNetworkLayer(mapView.Map);
      if (unLayer is null)
        return;

      // Only the line feature's table or layer is registered, with the line's OID. The device
      // feature goes to the service but is not listed among the map members.
      var emd = MappingInternal.GetStandaloneTable(lineFeature.layerID);
      Collection<MapMember> mapMembers = new Collection<MapMember>();
      List<Tuple<MapMember, long>> mapMemberOIDs = new List<Tuple<MapMember, long>>();

      if (emd is not null)
      {
        mapMembers.Add(emd);
        mapMemberOIDs.Add(new Tuple<MapMember, long>(emd, lineFeature.OID));
      }
      else
      {

        var layerMapMember = mapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => ((IInternalMapMember)item).ID == lineFeature.layerID).First();
        mapMembers.Add(layerMapMember);
        mapMemberOIDs.Add(new Tuple<MapMember, long>(layerMapMember, lineFeature.OID));
      }

      try
      {
        this.AddCallback(edit, () =>
        {
          try
          {
            // lineFeature is passed by ref and deviceFeature by value.
            Singleton.FacilityNetworkAnalystService.RemoveTerminalConnections(Project.Current.GetID(), unLayer.URI, ref lineFeature, deviceFeature);
          }
          catch (COMException ex)
          {
            return new Tuple<bool, string>(false, ex.Message);
          }
          return new Tuple<bool, string>(true, string.Empty);
        }, mapMembers, mapMemberOIDs);
        await edit;
        if (!edit.IsSucceeded)
          throw new SourceErrorException(edit.ErrorMessage);

      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    #endregion

    #region ReserveUnitIDsAsync

    /// <member cref="ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.IFacilityNetworkAnalystServiceASync.ReserveUnitIDAsync"/>
    internal async Task ReserveUnitIDAsync(UnitInfo unitInfo, short reservationFirstUnit, short reservationNumUnits)
    {
      EditOperation edit = new EditOperation()
      {
        Name = GenericRes.ReserveUnitIDs,
        ProgressMessage = GenericRes.ReserveUnitIDsProgressMessage,
        CancelMessage = Resources.Cancelling,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };

      Map map = MappingInternal.ActiveMapView?.Map;
      if (map is null)
        return;

      var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);

      if (unLayer is not null)
      {
        // The utility network layer itself, not the unit's own layer or table, is the collection
        // passed to AddCallback and later checked for a version refresh.
        var layers = new Collection<Layer> { unLayer };

        // note that the unit info's layerID might belong to a standalone table, however we will be querying the object 
        // for its OID, so it is safe to find either the layer or standalone table with this layerID instead of exclusively 
        // from a layer or standalone table

        var mapMember = (map.GetLayersAsFlattenedList().ToList().OfType<FeatureLayer>().FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID) as MapMember)
            ?? map.StandaloneTables.FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID);

        // When neither a feature layer nor a standalone table has the unit's layerID, the OID list
        // stays empty and the edit still proceeds.
        var mapMemberOIDs = new List<Tuple<MapMember, long>>();
        if (mapMember is not null)
          mapMemberOIDs.Add(new Tuple<MapMember, long>(mapMember, unitInfo.OID));

        try
        {
          this.AddCallback(edit, () =>
          {
            try
            {
              // The map ID and base network path are resolved inside the callback, so they reflect
              // the map at the moment the operation runs.
              var mapID = ((IInternalMap)map).ID;
              var (baseNetworkLayerType, path) = GetBaseNetworkLayerTypeAndPath(map);
              // An empty path or an unknown layer type throws here. The general catch below turns
              // that into a false result carrying the not-supported message.
              if (path == string.Empty || baseNetworkLayerType == esriBaseNetworkLayerType.esriBNLTUnknown)
                throw new Exception(ModifyStartingPointsAndBarriersRes.MapTypeNotSupported);

              // unitInfo is passed by ref. The reservation's first unit and unit count are passed
              // through unchanged as shorts.
              FacilityNetworkAnalystService.ReserveUnitID(Project.Current.GetID(), mapID, path, ref unitInfo, reservationFirstUnit, reservationNumUnits);
            }

            catch (COMException ex)
            {
              // The translated text for the COM error is put in front of the raw COM message, so
              // the failure message carries both.
              string returnedMessage = TranslateUnitIDCOMError(ex) + ex.Message;
              return Tuple.Create(false, returnedMessage);
            }
            catch (Exception ex)
            {
              return Tuple.Create(false, ex.Message);
            }
            return Tuple.Create(true, string.Empty);
          }, layers, mapMemberOIDs);
          await edit;

          // The refresh runs after the await whether or not the edit succeeded, and before the
          // success check, so SDE layers are refreshed even when the method then throws.
          foreach (Layer layer in layers)
          {
            // A refresh happens only for a CIMStandardDataConnection whose workspace factory is
            // SDE. Other connection types fail the cast, come out null and are skipped.
            CIMStandardDataConnection cimConnection = (layer as IInternalMapMember).DataConnection as CIMStandardDataConnection;
            if (cimConnection is not null && cimConnection.WorkspaceFactory == WorkspaceFactory.SDE)
            {
              await EditingModuleInternal.RefreshVersion(layer);
            }
          }

          if (!edit.IsSucceeded)
            throw new Exception(edit.ErrorMessage);
        }
        catch (Exception ex)
        {
          // Every failure, including the one thrown just above, leaves as a plain Exception that
          // holds only the message text.
          throw new Exception(ex.Message);
        }
      }
    }
    #endregion

    #region ResizeUnitIDsAsync

    /// <member cref="ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule.IFacilityNetworkAnalystServiceASync.ResizeUnitIDAsync"/>
    internal async Task ResizeUnitIDAsync(UnitInfo unitInfo, short resizedNumUnits)
    {
      // Follows the same steps as ReserveUnitIDAsync; only the service call differs, taking just
      // the new unit count.
      EditOperation edit = new EditOperation()
      {
        Name = GenericRes.ResizeUnitIDs,
        ProgressMessage = GenericRes.ResizeUnitIDsProgressMessage,
        CancelMessage = Resources.Cancelling,
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
        ShowModalMessageAfterFailure = false
      };

      Map map = MappingInternal.ActiveMapView?.Map;
      if (map is null)
        return;

      var unLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);

      if (unLayer is not null)
      {
        var layers = new Collection<Layer> { unLayer };

        // Feature layers are searched before standalone tables, and the first match on layerID
        // wins.
        var mapMember = (map.GetLayersAsFlattenedList().ToList().OfType<FeatureLayer>().FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID) as MapMember)
        ?? map.StandaloneTables.FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID);

        var mapMemberOIDs = new List<Tuple<MapMember, long>>();
        if (mapMember is not null)
          mapMemberOIDs.Add(new Tuple<MapMember, long>(mapMember, unitInfo.OID));

        try
        {
          this.AddCallback(edit, () =>
          {
            try
            {
              var mapID = ((IInternalMap)map).ID;

              var (baseNetworkLayerType, path) = GetBaseNetworkLayerTypeAndPath(map);
              if (path == string.Empty || baseNetworkLayerType == esriBaseNetworkLayerType.esriBNLTUnknown)
                throw new Exception(ModifyStartingPointsAndBarriersRes.MapTypeNotSupported);

              // unitInfo is passed by ref together with resizedNumUnits.
              Singleton.FacilityNetworkAnalystService.ResizeUnitID(Project.Current.GetID(), mapID, path, ref unitInfo, resizedNumUnits);
            }

            catch (COMException ex)
            {
              string returnedMessage = TranslateUnitIDCOMError(ex) + ex.Message;
              return Tuple.Create(false, returnedMessage);
            }

            catch (Exception ex)
            {
              return Tuple.Create(false, ex.Message);
            }
            return Tuple.Create(true, string.Empty);
          }, layers, mapMemberOIDs);

          await edit;

          // As in ReserveUnitIDAsync, this refresh happens before IsSucceeded is checked.
          foreach (Layer layer in layers)
          {
            CIMStandardDataConnection cimConnection = (layer as IInternalMapMember).DataConnection as CIMStandardDataConnection;
            if (cimConnection is not null && cimConnection.WorkspaceFactory == WorkspaceFactory.SDE)
            {
              await EditingModuleInternal.RefreshVersion(layer);
            }
          }

          if (!edit.IsSucceeded)
            throw new Exception(edit.ErrorMessage);
        }
        catch (Exception ex)
        {
          // Wrapping keeps only the message, so callers see a plain Exception whatever the
          // original type was.
          throw new Exception(ex.Message);
        }
      }
    }
    #endregion

    #endregion
  }

}
