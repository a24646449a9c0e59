/*
 * Resets the unit ID of one utility network feature or table row as a single edit operation run on
 * the QueuedTask thread. ResetUnitID sets up an EditOperation, finds the utility network layer and
 * the map member whose ID matches unitInfo.layerID, and then registers a callback that calls the
 * facility network analyst service. The callback reports its outcome as a bool and message pair
 * instead of throwing. After the edit runs, SDE-backed layers get their version refreshed, and any
 * failure is raised again as a new Exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Facility;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {
    #region Untile ID
    internal async Task ResetUnitID(ServiceContracts.UnitInfo unitInfo)
    {
      await QueuedTask.Run(async () =>
      {
        var editOperation = new EditOperation();
        editOperation.Name = GenericRes.ResetUnitIDs;
        editOperation.ProgressMessage = GenericRes.ResetUnitIDsProgressMessage;
        editOperation.CancelMessage = Resources.Cancelling;
        // The reset changes neither the selection nor shows a modal failure dialog; failures reach
        // the caller through the exception thrown after the edit instead.
        editOperation.SelectModifiedFeatures = false;
        editOperation.SelectNewFeatures = false;
        editOperation.ShowModalMessageAfterFailure = false;

        var map = MappingInternal.ActiveMapView.Map;
        // GetUNLayer is tried first and FindUtilityNetworkLayer is the fallback; if both return
        // null the method finishes without editing and without reporting an error.
        var unl = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
        if (unl != null)
        {
          // The UtilityNetwork is not automatically edited as a part of edit operation
          Collection<Layer> layerCollection = new Collection<Layer>();
          layerCollection.Add(unl);

          // Focus set as though the user started the command by selecting an object in the map.
          var layers = map.GetLayersAsFlattenedList().OfType<FeatureLayer>().ToList();
          var standaloneTables = map.StandaloneTables;
          // Feature layers are searched before standalone tables, so a unit held in a table row
          // can still receive focus; if nothing matches, focusOIDs stays empty.
          MapMember mapMember = layers.FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID);
          if (mapMember == null)
            mapMember = standaloneTables.FirstOrDefault(item => ((IInternalMapMember)item).ID == unitInfo.layerID);

          List<Tuple<MapMember, long>> focusOIDs = new List<Tuple<MapMember, long>>();
          if (mapMember != null)
            focusOIDs.Add(new Tuple<MapMember, long>(mapMember, unitInfo.OID));


          try
          {
            AddCallback(editOperation, () =>
            {
              try
              {
                var mapID = ((IInternalMap)map).ID;
                (ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType, string facilityGdbPath) =
                     GetBaseNetworkLayerTypeAndPath(map);

                // An empty geodatabase path or an unknown base layer type throws here, and the
                // catch below turns that into a failed result carrying the message.
                if ((facilityGdbPath == string.Empty) || (baseNetworkLayerType == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUnknown))
                  throw new Exception(ModifyStartingPointsAndBarriersRes.MapTypeNotSupported);

                Singleton.FacilityNetworkAnalystService.ResetUnitID(InternalProjectExtensions.GetID(Project.Current),
                        mapID,
                        facilityGdbPath,
                        ref unitInfo);
              }
              catch (System.Runtime.InteropServices.COMException comException)
              {
                // The translated explanation is placed in front of the raw COM message, so both
                // appear in the error text.
                string errorMessage = TranslateUnitIDCOMError(comException) + comException.Message;
                return Tuple.Create(false, errorMessage);
              }
              catch (Exception exception)
              {
                return Tuple.Create(false, exception.Message);
              }
              return Tuple.Create(true, string.Empty);
            }, layerCollection, focusOIDs);


            // execute the edit
            await editOperation.ExecuteAsync();

            // The collection holds only the utility network layer, so at most one version refresh
            // happens.
            foreach (var layer in layerCollection)
            {
              CIMDataConnection dataConnection = ((IInternalMapMember)layer).DataConnection;
              CIMStandardDataConnection cimStandardDataConn = dataConnection as CIMStandardDataConnection;
              if (cimStandardDataConn != null && cimStandardDataConn.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.SDE)
              {
                await EditingModuleInternal.RefreshVersion(layer);
              }
            }

            // A failure from the edit is checked only after the SDE refresh, so the version is
            // refreshed even when the edit did not succeed.
            if (!editOperation.IsSucceeded)
              throw new Exception(editOperation.ErrorMessage);
          }
          catch (Exception exception2)
          {
            // Only the message is kept, so the original exception type, inner exception and stack
            // trace are lost to the caller.
            throw new Exception(exception2.Message);
          }
        }
      });
    }

    #endregion

    /// <summary>
    /// A pair of integer X and Y coordinates.
    /// </summary>
    private struct POINT
    {
      public int X;
      public int Y;
    }
  }
}
