/*
 * Adds the subnetwork and association operations to the facility network analysis module: showing
 * a popup for or flashing a subnetwork line, purging and tracing subnetworks, running a named
 * trace configuration, and reading, adding and deleting utility network associations. Most
 * operations do their map and service work inside QueuedTask.Run. Most of them first resolve the
 * active map view and its utility network layer, then call FacilityNetworkAnalystService with the
 * current project ID and the map and layer URIs. Row-shaped service results arrive as object[,]
 * arrays and are turned into typed lists or per-layer groups before return. Association changes
 * run as one EditOperation whose callback deletes before it adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : Module, IFacilityNetworkAnalystServiceSync,
    IInternalNetworkAnalysisFacilityModule
  {
    #region CANT TOUCH

    /// <summary>
    /// Resolves the subnetwork's layer and object ID on the queued task, then shows the popup from
    /// the caller's context with a one-entry layer-to-OID map. Returns true once ShowPopup has been
    /// called.
    /// </summary>
    internal async Task<bool> ShowPopupForSubnetwork(SubnetworkInfo subnetwork)
    {
      Dictionary<MapMember, List<long>> layerWithOID = await QueuedTask.Run(() =>
      {
        var layerWithOID = new Dictionary<MapMember, List<long>>();

        try
        {
          var mapView = MappingInternal.ActiveMapView;
          var layers = MappingInternal.ActiveMapView.Map.GetLayersAsFlattenedList();

          Layer layer = null;
          // A layerID of -1 means the layer of the subnetwork line feature is not yet known, so
          // the service is asked to find it. The layer lookup after that call reads
          // subnetwork.layerID again, so it relies on the call having filled it in through the ref
          // argument.
          if (subnetwork.layerID == -1)
          {
            // Prefer the layer from GetUNLayer and search the map only when it returns null;
            // several methods below repeat the same fallback.
            var utilityNetworkLayer = Singleton.GetUNLayer(mapView.Map);
            if (utilityNetworkLayer == null)
            {
              utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
            }

            // The three trailing false flags are passed through unchanged; when the call returns
            // false the lambda yields null instead of a dictionary.
            if (!Singleton.FacilityNetworkAnalystService.FindSubnetworkLineFeature(InternalProjectExtensions.GetID(Project.Current),
              mapView.ViewerID,
              mapView.Map.URI,
              utilityNetworkLayer.URI,
              ref subnetwork, false, false, false))
            {
              return null;
            }

            layer = layers.First(item => ((IInternalMapMember)item).ID == subnetwork.layerID);
          }
          else
          {
            // The layer is matched by internal map member ID over the flattened layer list, so
            // layers nested inside group layers are found too.
            layer = layers.First(item => ((IInternalMapMember)item).ID == subnetwork.layerID);
          }

          if (layer == null)
          {
            return null;
          }

          // Only one layer and one OID are ever added, so the popup shows the single subnetwork
          // line feature.
          layerWithOID[layer] = new List<long>();
          layerWithOID[layer].Add(subnetwork.OID);
        }
        catch (Exception exception)
        {
          // Failures are only written to trace output; the dictionary is returned as far as it was
          // filled, which is empty when the failure came before the layer entry was added.
          System.Diagnostics.Trace.WriteLine("--- ShowPopupForSubnetwork failed ---");
          System.Diagnostics.Trace.WriteLine(exception.Message);
          System.Diagnostics.Trace.WriteLine("--- ShowPopupForSubnetwork failed ---");
        }

        return layerWithOID;
      });

      // Runs after the queued task completes, with whatever the lambda returned.
      MappingInternal.ActiveMapView.ShowPopup(layerWithOID);
      return true;
    }

    /// <summary>
    /// Asks the service to purge one subnetwork, identified by its domain network, tier and
    /// subnetwork names, and returns the service's result. This method has no catch, so any
    /// exception surfaces through the returned task.
    /// </summary>
    internal Task<bool> PurgeSubnetworkFromSubnetworkPane(SubnetworkInfo subnetwork)
    {
      return QueuedTask.Run<bool>(() =>
      {
        var mapView = MappingInternal.ActiveMapView;
        var utilityNetworkLayer = Singleton.GetUNLayer(mapView.Map);
        if (utilityNetworkLayer == null)
        {
          utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
        }

        return Singleton.FacilityNetworkAnalystService.PurgeSubnetworkFromSubnetworkPane(InternalProjectExtensions.GetID(Project.Current),
          mapView.Map.URI,
          utilityNetworkLayer.URI,
          subnetwork.domainNetworkName,
          subnetwork.tierName,
          subnetwork.subnetworkName);
      });
    }

    /// <summary>
    /// Shows an OK-only message box whose icon follows the message type. Question shares the
    /// Information icon, and None or any unlisted value shows no icon; for example
    /// MessageType.Warning gives MessageBoxImage.Warning.
    /// </summary>
    internal static void DisplayError(string msg, string title, MessageType errorType)
    {
      MessageBoxImage icon;

      switch (errorType)
      {
        case MessageType.Error:
          icon = MessageBoxImage.Error;
          break;
        case MessageType.Warning:
          icon = MessageBoxImage.Warning;
          break;
        case MessageType.Information:
        case MessageType.Question:
          icon = MessageBoxImage.Information;
          break;
        case MessageType.None:
        default:
          icon = MessageBoxImage.None;
          break;
      }
      DialogManager.ShowMessageBox(msg, title, MessageBoxButton.OK, icon);
    }

    /// <summary>
    /// Flashes the subnetwork line feature, first resolving its layer and OID through the service
    /// when layerID is -1, as ShowPopupForSubnetwork does. The flash happens after the queued task
    /// and only when the lambda returned true; a false from FindSubnetworkLineFeature skips the
    /// flash and is passed back to the caller.
    /// </summary>
    internal async  Task<bool> FlashSubnetworkLine(SubnetworkInfo subnetwork)
    {
      var success = await QueuedTask.Run<bool>(() =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          if (subnetwork.layerID == -1)
          {
            var utilityNetworkLayer = Singleton.GetUNLayer(mapView.Map);
            if (utilityNetworkLayer == null)
            {
              utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
            }
            if (!Singleton.FacilityNetworkAnalystService.FindSubnetworkLineFeature(InternalProjectExtensions.GetID(Project.Current),
              mapView.ViewerID,
              mapView.Map.URI,
              utilityNetworkLayer.URI,
              ref subnetwork, false, false, false))
            {
              return false;
            }
          }
        }
        catch (Exception exception)
        {
          System.Diagnostics.Trace.WriteLine("--- FlashForSubnetwork failed ---");
          System.Diagnostics.Trace.WriteLine(exception.Message);
          System.Diagnostics.Trace.WriteLine("--- FlashForSubnetwork failed ---");
        }

        return true;
      });

      if (success)
      {
        // Uses layerID and OID as they stand after the lookup, so a subnetwork whose layer is
        // already known is flashed without any service call.
        MappingInternal.ActiveMapView.FlashFeature(subnetwork.layerID, subnetwork.OID);
      }
      return success;
    }

    /// <summary>
    /// Traces one subnetwork by its names, validating consistency unless the caller passes false,
    /// and returns the service's bool. The result goes into a captured local because the queued
    /// lambda itself returns nothing.
    /// </summary>
    internal async Task<bool> RunTraceSubnetwork(SubnetworkInfo subnetwork, bool validateConsistency = true)
    {
      var success = false;
      var mapView = MappingInternal.ActiveMapView;
      await QueuedTask.Run(() =>
      {
        try
        {
          var mapview = MappingInternal.ActiveMapView;
          var utilityNetworkLayer = Singleton.GetUNLayer(mapview.Map);
          if (utilityNetworkLayer == null)
          {
            utilityNetworkLayer = FindUtilityNetworkLayer(mapview.Map);
          }
          success = Singleton.FacilityNetworkAnalystService.TraceSubnetworkFromFindSubnetworkPane(
            InternalProjectExtensions.GetID(Project.Current),
            mapview.Map.URI,
            utilityNetworkLayer.URI,
            subnetwork.domainNetworkName,
            subnetwork.tierName,
            subnetwork.subnetworkName,
            validateConsistency);
        }
        catch (COMException e)
        {
          // COM failures are rewrapped as a plain Exception with the same message and the
          // COMException as inner exception, so callers need no COM-specific catch; any other
          // exception is rethrown.
          throw new Exception(e.Message, e);
        }
        catch (Exception e)
        {
          throw e;
        }
      });

      return success;
    }

    /// <summary>
    /// Runs a saved trace configuration, identified by GUID, against the map's base network layer.
    /// Returns the success flag, the service's warning text and one TraceFunctionResult per row of
    /// function output; the aggregated geometry paths and the clear-previous flag go to the service
    /// unchanged.
    /// </summary>
    internal Task<(bool success, string warningMessage, List<TraceFunctionResult> traceFunctionResults)>
      RunTraceWithNamedConfiguration(Guid traceConfigurationGUID, int traceType, bool hasFunctions,
        bool includeAggregatedGeometry, bool clearAllPreviousResult, string traceName,
        string aggregatedMultipointPath, string aggregatedLinePath, string aggregatedPolygonPath)
    {
      var success = false;
      var warningMessage = string.Empty;
      var traceFunctionResultsList = new List<TraceFunctionResult>();

      return QueuedTask.Run<(bool, string, List<TraceFunctionResult>)>(() =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          var (esriBaseNetworkLayerType, baseNetworkLayerPath) = GetBaseNetworkLayerTypeAndPath(mapView.Map);
          // A map without a supported base network layer, shown by an empty path or the unknown
          // type, stops here with the MapTypeNotSupported message before any trace runs.
          if (baseNetworkLayerPath == string.Empty || esriBaseNetworkLayerType == esriBaseNetworkLayerType.esriBNLTUnknown)
          {
            throw new Exception(ModifyStartingPointsAndBarriersRes.MapTypeNotSupported);
          }
          // Starts as an array with zero rows but the full column count; the service fills it
          // through the ref argument.
          var traceFunctionResults = new object[0, Constants.NumberOfColumnsInTraceFunctionResults];

          // The boolean argument after the layer path tells the service whether the base network
          // layer is a utility network rather than another base network type.
          Singleton.FacilityNetworkAnalystService.TraceWithNamedConfigurationFromTracePane(
            InternalProjectExtensions.GetID(Project.Current),
            mapView.Map.URI,
            mapView.ViewerID,
            baseNetworkLayerPath,
            esriBaseNetworkLayerType == esriBaseNetworkLayerType.esriBNLTUtilityNetwork,
            traceConfigurationGUID,
            traceType,
            hasFunctions,
            includeAggregatedGeometry,
            clearAllPreviousResult,
            traceName,
            aggregatedMultipointPath,
            aggregatedLinePath,
            aggregatedPolygonPath,
            out success,
            ref warningMessage,
            ref traceFunctionResults);

          var rowLength = 0;
          if (traceFunctionResults != null)
          {
            // The row count is the total element count divided by the column count; for example 3
            // rows give a Length of 3 times that count and so a rowLength of 3. A null array
            // leaves rowLength at 0 and yields an empty list.
            rowLength = traceFunctionResults.Length / Constants.NumberOfColumnsInTraceFunctionResults;
          }

          for (var i = 0; i < rowLength; i++)
          {
            // Columns are read by position: 0 function type, 1 network attribute, 2 filter name, 3
            // filter operator, 4 filter value, 5 numeric result, 6 function name. Each cast throws
            // if the service puts a different type in that cell.
            traceFunctionResultsList.Add(new TraceFunctionResult()
            {
              functionType = (esriTraceFunctionType)traceFunctionResults[i, 0],
              networkAttributeName = (string)traceFunctionResults[i, 1],
              filterName = (string)traceFunctionResults[i, 2],
              filterOperator = (esriTraceOperator)traceFunctionResults[i, 3],
              filterValue = (string)traceFunctionResults[i, 4],
              functionResult = (double)traceFunctionResults[i, 5],
              functionName = (string)traceFunctionResults[i, 6]
            });
          }
        }
        catch (COMException e)
        {
          // As in RunTraceSubnetwork, COM failures become plain exceptions that keep the
          // COMException as inner exception.
          throw new Exception(e.Message, e);
        }
        catch (Exception e)
        {
          throw e;
        }
        return (success, warningMessage, traceFunctionResultsList);
      });
    }

	    #endregion CANT TOUCH

    #region Associations

    /// <summary>
    /// Groups the global IDs of the given features by network source ID, formatting each GUID with
    /// the "B" format, which is braces around the hyphenated digits. For example, features with
    /// sources 5, 5 and 9 give {5: [g1, g2], 9: [g3]}. Duplicate GUIDs stay in the list, and an
    /// empty input gives an empty dictionary.
    /// </summary>
    private Dictionary<int, List<string>> GetUpdatedFeatures(List<AssociatedMapFeature> associations)
    {
      Dictionary<int, List<string>> updatedFeatures = new Dictionary<int, List<string>>();
      foreach (var association in associations)
      {
        var feature = association;
        if (!updatedFeatures.ContainsKey(feature.networkSourceID))
        {
          updatedFeatures[feature.networkSourceID] = new List<string>();
        }

        updatedFeatures[feature.networkSourceID].Add(feature.globalID.ToString("B"));
      }

      return updatedFeatures;
    }

    /// <summary>
    /// Builds the (map member, OID) pairs to refresh after an association edit, covering every
    /// added, deleted and updated child plus the parent. Each feature's layerID is matched against
    /// the flattened feature layers first and then against standalone tables. Features found in
    /// neither are left out, and a feature listed twice yields two pairs.
    /// </summary>
    private IEnumerable<Tuple<MapMember, long>> GetInvalidateFeatures(MapViewInternal mapView,
      AssociatedMapFeature parent, List<AssociatedMapFeature> addChildren,
      List<AssociatedMapFeature> deleteChildren, List<AssociatedMapFeature> updateChildren)
    {

      var affectedFeatures = new List<AssociatedMapFeature>();
      affectedFeatures.AddRange(addChildren);
      affectedFeatures.AddRange(deleteChildren);
      affectedFeatures.AddRange(updateChildren);
      affectedFeatures.Add(parent);

      var toRefresh = new List<Tuple<MapMember, long>>();
      var layers = mapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().ToList();
      var standaloneTables = mapView.Map.StandaloneTables;
      foreach (var feature in affectedFeatures)
      {
        MapMember layer = layers.FirstOrDefault(item => ((IInternalMapMember)item).ID == feature.layerID);
        if (layer == null)
        {
          layer = standaloneTables.FirstOrDefault(item => ((IInternalMapMember)item).ID == feature.layerID);
        }
        if (layer != null)
        {
          toRefresh.Add(new Tuple<MapMember, long>(layer, feature.OID));
        }
      }
      return toRefresh;
    }

    /// <summary>
    /// Applies association deletions and additions for one parent as a single edit operation. The
    /// result tuple holds success, the failed add index, the failed delete index, a fourth value
    /// that is -1 on every path here, and an error message or null.
    /// </summary>
    internal Task<Tuple<bool, int, int, int, string>> ModifyAssociationsAsync(AssociatedMapFeature parent,
      List<AssociatedMapFeature> addChildren, List<AssociatedMapFeature> deleteChildren,
      List<AssociatedMapFeature> updateChildren)
    {
      return QueuedTask.Run<Tuple<bool, int, int, int, string>>(async () =>
      {
        // With nothing to add, delete or update, no edit operation is created and failure is
        // reported with all indices at -1 and no message. updateChildren is passed only to
        // GetInvalidateFeatures for refreshing, never to the service.
        if (addChildren.Count() == 0 && deleteChildren.Count() == 0 && updateChildren.Count() == 0)
        {
          return Tuple.Create<bool, int, int, int, string>(false, -1, -1, -1, null);
        }

        EditOperation op = new EditOperation();
        op.Name = Resources.Associations_Modify;
        op.ProgressMessage = Resources.Associations_Modify_Progress;
        op.CancelMessage = Resources.Associations_Modify_Cancel;
        op.SelectModifiedFeatures = false;
        op.SelectNewFeatures = false;
        // The operation leaves the selection unchanged and shows no modal message on failure, so
        // failures reach the caller only through the returned tuple.
        op.ShowModalMessageAfterFailure = false;

        var mapView = MappingInternal.ActiveMapView;
        var utilityNetworkLayer = GetUNLayer(mapView.Map);
        if (utilityNetworkLayer == null)
        {
          utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
        }
        var unLayers = new Collection<Layer> { utilityNetworkLayer };

        var invalidateFeatures = GetInvalidateFeatures(mapView, parent, addChildren, deleteChildren, updateChildren);

        // These locals are captured by the callback and read again in the catch block below to
        // tell which step failed.
        var addIndexFailed = -1;
        var deleteIndexFailed = -1;
        bool addSuccess = false;
        bool deleteSuccess = false;
        try
        {
          // The callback runs when the operation executes. Deletions run before additions, and an
          // empty list marks its step as succeeded without a service call. Both calls receive
          // parent by ref, so the add call sees any change the delete call made to it.
          AddCallback(op, () =>
          {
            try
            {
              var mapId = ((IInternalMap)mapView.Map).ID;

              if (deleteChildren.Count() > 0)
              {
                object[,] deleteFeaturesArray = GetAssociationArray(deleteChildren);
                Singleton.FacilityNetworkAnalystService.DeleteAssociations(InternalProjectExtensions.GetID(Project.Current),
                  mapId,
                  utilityNetworkLayer.URI, ref parent, deleteFeaturesArray, out deleteSuccess);
              }
              else
              {
                deleteSuccess = true;
              }

              if (addChildren.Count() > 0)
              {
                object[,] addFeaturesArray = GetAssociationArray(addChildren);
                Singleton.FacilityNetworkAnalystService.AddAssociations(InternalProjectExtensions.GetID(Project.Current),
                  mapId,
                  utilityNetworkLayer.URI, ref parent, addFeaturesArray, out addSuccess, out addIndexFailed);
              }
              else
              {
                addSuccess = true;
              }
            }
            catch (COMException e)
            {
              // A COM failure inside the callback is translated and returned as a failed result
              // with its message instead of being thrown.
              var exception = Translate(e);
              return Tuple.Create<bool, string>(false, exception.Message);
            }

            return Tuple.Create<bool, string>(true, string.Empty);
          }, unLayers, invalidateFeatures);

          await op;

          // A failed operation is turned into an AssociationErrorException so it goes through the
          // same catch as any other failure.
          if (!op.IsSucceeded)
          {
            var exception = new AssociationErrorException(op.ErrorMessage);
            throw exception;
          }
        }
        catch (Exception exception)
        {
          // Failure is blamed on the delete step first, then on the add step, and otherwise
          // reported with no index. Only the failing step's index is filled in, and it stays -1 if
          // the service never set it.
          if (!deleteSuccess)
          {
            return Tuple.Create<bool, int, int, int, string>(false, -1, deleteIndexFailed, -1, exception.Message);
          }

          if (!addSuccess)
          {
            return Tuple.Create<bool, int, int, int, string>(false, addIndexFailed, -1, -1, exception.Message);
          }

          return Tuple.Create<bool, int, int, int, string>(false, -1, -1, -1, exception.Message);
        }

        return Tuple.Create<bool, int, int, int, string>(true, -1, -1, -1, null);
      });
    }

    /// <summary>
    /// Reads the parent's existing associations of one type and returns them grouped by map member
    /// through ProcessAssociationFeatures. COM failures are translated before being thrown, and the
    /// overload below does the same without a type filter.
    /// </summary>
    internal Task<List<Tuple<MapMember, List<AssociatedMapFeature>>>>
      GetExistingAssociatedFeaturesAsync(AssociatedMapFeature parentFeature, esriUtilityNetworkAssociationType type)
    {
      return QueuedTask.Run<List<Tuple<MapMember, List<AssociatedMapFeature>>>>(() =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          var utilityNetworkLayer = GetUNLayer(mapView.Map);
          if (utilityNetworkLayer == null)
          {
            utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
          }

          object[,] existingFeaturesArray = FacilityNetworkAnalystService.GetExistingAssociationInfoByType(
            InternalProjectExtensions.GetID(Project.Current),
            mapView.MapURI,
            utilityNetworkLayer.URI,
            ref parentFeature,
            type);
          return ProcessAssociationFeatures(existingFeaturesArray, mapView);
        }
        catch (COMException e)
        {
          throw Translate(e);
        }
      });
    }

    internal Task<List<Tuple<MapMember, List<AssociatedMapFeature>>>> GetExistingAssociatedFeaturesAsync(
      AssociatedMapFeature parentFeature)
    {
      return QueuedTask.Run<List<Tuple<MapMember, List<AssociatedMapFeature>>>>(() =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          var utilityNetworkLayer = GetUNLayer(mapView.Map);
          if (utilityNetworkLayer == null)
          {
            utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
          }

          object[,] existingFeaturesArray = FacilityNetworkAnalystService.GetExistingAssociationInfo(
            InternalProjectExtensions.GetID(Project.Current),
            mapView.MapURI,
            utilityNetworkLayer.URI,
            ref parentFeature);
          return ProcessAssociationFeatures(existingFeaturesArray, mapView);
        }
        catch (COMException e)
        {
          throw Translate(e);
        }
      });
    }

    /// <summary>
    /// Reads candidate parent features from the current selection and returns them grouped by map
    /// member. It also returns three service flags: whether target roles were selected, whether the
    /// functionality is enabled, and whether existing associations were deleted.
    /// </summary>
    internal Task<Tuple<List<Tuple<MapMember, List<AssociatedMapFeature>>>, bool, bool, bool>>
      GetParentAssociationInfoFromSelectionAsync()
    {
      return QueuedTask
        .Run<Tuple<List<Tuple<MapMember, List<AssociatedMapFeature>>>, bool, bool, bool>>(() =>
        {
          try
          {
            var mapView = MappingInternal.ActiveMapView;
            var utilityNetworkLayer = GetUNLayer(mapView.Map);
            if (utilityNetworkLayer == null)
            {
              utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
            }
            object[,] parentsArray;
            bool targetRolesSelected;
            bool functionalityEnabled;
            bool existingAssocDeleted;
            parentsArray = FacilityNetworkAnalystService.GetParentAssociationInfoFromSelection(InternalProjectExtensions.GetID(Project.Current),
              mapView.Map.URI,
              utilityNetworkLayer.URI,
              out targetRolesSelected,
              out functionalityEnabled,
              out existingAssocDeleted);
            return Tuple.Create(ProcessAssociationFeatures(parentsArray, mapView), targetRolesSelected, functionalityEnabled, existingAssocDeleted);
          }
          catch (AssociationRuleException exception)
          {
            // AssociationRuleException is rethrown unchanged, while COM failures are translated.
            throw exception;
          }
          catch (COMException e)
          {
            throw Translate(e);
          }
        });
    }

    /// <summary>
    /// Reads the association candidates in the current selection for the given parent and
    /// association type. The service receives the negation of parentIsFrom, so passing true sends
    /// false.
    /// </summary>
    internal Task<List<Tuple<MapMember, List<AssociatedMapFeature>>>> GetAssociationInfoFromSelectionAsync(
      AssociatedMapFeature parentFeature, bool parentIsFrom, esriUtilityNetworkAssociationType type)
    {
      return QueuedTask.Run<List<Tuple<MapMember, List<AssociatedMapFeature>>>>(() =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          var utilityNetworkLayer = GetUNLayer(mapView.Map);
          if (utilityNetworkLayer == null)
          {
            utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
          }
          object[,] existingAssociationsArray = FacilityNetworkAnalystService.GetAssociationInfoFromSelection(InternalProjectExtensions.GetID(Project.Current),
            mapView.Map.URI,
            utilityNetworkLayer.URI,
            ref parentFeature,
            !parentIsFrom,
            type);
          return ProcessAssociationFeatures(existingAssociationsArray, mapView);
        }
        catch (COMException e)
        {
          throw Translate(e);
        }
      });
    }



    #endregion Associations
  }
}
