/*
 * Flattens association and tracing-point feature lists into object tables, and wraps the facility
 * network analyst service for subnetwork work: listing subnetworks, reading the active one,
 * rendering, finding lines and controllers, checking topology and updating. Most methods run their
 * body on QueuedTask and find the utility network layer by trying GetUNLayer first and then
 * FindUtilityNetworkLayer. They then pass the project ID, map URI and layer URI to the service.
 * Subnetwork rows come back as 12-column object tables, which are unpacked into SubnetworkInfo
 * values and sorted. Most methods rethrow COMException through Translate.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : ArcGIS.Desktop.Framework.Contracts.Module, IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {
    /// <summary>
    /// Builds one row per association with 29 fixed columns. An empty list gives a 0×29 array. The
    /// column positions act as a contract, so any reader of the array depends on this exact order.
    /// </summary>
    private object[,] GetAssociationArray(List<AssociatedMapFeature> associations)
    {
      // Count() is evaluated before the loop, so the row count equals the number of loop
      // iterations and index never passes the last row.
      object[,] associationArray = new object[associations.Count<AssociatedMapFeature>(), 29];
      int index = 0;
      foreach (AssociatedMapFeature association in associations)
      {
        AssociatedMapFeature AMF = association;
        associationArray[index, 0] = (object) AMF.layerID;
        associationArray[index, 1] = (object) AMF.OID;
        // Guid format "B" writes the 32 hex digits with hyphens inside braces. The same format is
        // used for every GUID column here and in GetTracingPointsArray.
        associationArray[index, 2] = (object) AMF.globalID.ToString("B");
        associationArray[index, 3] = (object) AMF.subtype;
        associationArray[index, 4] = (object) AMF.networkSourceID;
        associationArray[index, 5] = (object) AMF.isVisible;
        associationArray[index, 6] = (object) AMF.displayName;
        associationArray[index, 7] = (object) AMF.terminalID;
        associationArray[index, 8] = (object) AMF.tableName;
        associationArray[index, 9] = (object) AMF.isContent;
        associationArray[index, 10] = (object) AMF.assetType;
        associationArray[index, 11] = (object) AMF.associationRecordID.ToString("B");
        associationArray[index, 12] = (object) AMF.viewScale;
        associationArray[index, 13] = (object) AMF.isContainerType;
        associationArray[index, 14] = (object) AMF.associationType;
        associationArray[index, 15] = (object) AMF.toGlobalID.ToString("B");
        associationArray[index, 16] = (object) AMF.fromGlobalID.ToString("B");
        associationArray[index, 17] = (object) AMF.percentAlong;
        associationArray[index, 18] = (object) AMF.fromTerminalID;
        associationArray[index, 19] = (object) AMF.toTerminalID;
        associationArray[index, 20] = (object) AMF.isJunction;
        associationArray[index, 21] = (object) AMF.fromNetworkSourceID;
        associationArray[index, 22] = (object) AMF.toNetworkSourceID;
        associationArray[index, 23] = (object) AMF.firstUnit;
        associationArray[index, 24] = (object) AMF.lastUnit;
        associationArray[index, 25] = (object) AMF.fromFirstUnit;
        associationArray[index, 26] = (object) AMF.fromLastUnit;
        associationArray[index, 27] = (object) AMF.toFirstUnit;
        associationArray[index, 28] = (object) AMF.toLastUnit;
        ++index;
      }
      return associationArray;
    }

    /// <summary>
    /// Builds one row per tracing point. The column count comes from
    /// Constants.NumberOfColumnsInTracingPoint, while the loop writes columns 0 to 19. That
    /// constant must therefore be at least 20, or the last assignments throw
    /// IndexOutOfRangeException.
    /// </summary>
    private object[,] GetTracingPointsArray(List<TracingMapFeature> tracingPoints)
    {
      object[,] pointsArray = new object[tracingPoints.Count<TracingMapFeature>(), Constants.NumberOfColumnsInTracingPoint];
      int index = 0;
      foreach (TracingMapFeature tracingPoint in tracingPoints)
      {
        TracingMapFeature tracingMapFeature = tracingPoint;
        pointsArray[index, 0] = (object) tracingMapFeature.objectID;
        pointsArray[index, 1] = (object) tracingMapFeature.layerID;
        pointsArray[index, 2] = (object) tracingMapFeature.layerName;
        pointsArray[index, 3] = (object) tracingMapFeature.featureOID;
        pointsArray[index, 4] = (object) tracingMapFeature.globalID.ToString("B");
        pointsArray[index, 5] = (object) tracingMapFeature.subtype;
        pointsArray[index, 6] = (object) tracingMapFeature.assetType;
        pointsArray[index, 7] = (object) tracingMapFeature.sourceID;
        pointsArray[index, 8] = (object) tracingMapFeature.isVisible;
        pointsArray[index, 9] = (object) tracingMapFeature.displayName;
        pointsArray[index, 10] = (object) tracingMapFeature.terminalID;
        pointsArray[index, 11] = (object) tracingMapFeature.percentAlong;
        pointsArray[index, 12] = (object) tracingMapFeature.displayX;
        pointsArray[index, 13] = (object) tracingMapFeature.displayY;
        pointsArray[index, 14] = (object) tracingMapFeature.displayZ;
        pointsArray[index, 15] = (object) tracingMapFeature.isFilterBarrier;
        pointsArray[index, 16] = (object) tracingMapFeature.firstUnit;
        pointsArray[index, 17] = (object) tracingMapFeature.lastUnit;
        pointsArray[index, 18] = (object) tracingMapFeature.isGroupedFeature;
        pointsArray[index, 19] = (object) tracingMapFeature.colorScheme;
        ++index;
      }
      return pointsArray;
    }

    #region Facility Network

    /// <summary>
    /// Reads the subnetworks table connection for the active map's utility network layer. The
    /// service returns it as XML, and this method deserializes that XML into a CIMDataConnection on
    /// the queued thread.
    /// </summary>
    internal Task<CIMDataConnection> GetSubnetworksTable()
    {
      return QueuedTask.Run<CIMDataConnection>((Func<CIMDataConnection>) (() =>
      {
        try
        {
          // ActiveMapView is dereferenced without a null check, so this method needs an open map
          // view, unlike GetActiveSubnetwork.
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          string subnetworksTable = this.FacilityNetworkAnalystService.GetSubnetworksTable(Project.Current.GetID(), utilNetworkLayer.URI);
          // A null or empty XML string from the service yields a null result instead of a
          // deserialization attempt, so callers must handle null.
          return !string.IsNullOrEmpty(subnetworksTable) ? XmlUtil.DeserializeXMLEx<CIMDataConnection>(subnetworksTable, false) : (CIMDataConnection) null;
        }
        catch (COMException ex)
        {
          throw ex;
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }));
    }

    /// <summary>
    /// Lists subnetworks known to the map, optionally limited to the current map extent and capped
    /// by maxRecordCount. When no utility network layer exists, or the service returns nothing, the
    /// result is an empty list and no exception is raised.
    /// </summary>
    internal Task<List<SubnetworkInfo>> GetSubnetworksInMap(bool useMapExtent, long maxRecordCount, CancelableProgressor progressor)
    {
      return QueuedTask.Run<List<SubnetworkInfo>>((Func<List<SubnetworkInfo>>) (() =>
      {
        try
        {
          List<SubnetworkInfo> subnetworkInfoList = new List<SubnetworkInfo>();
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            return subnetworkInfoList;
          object[,] subnetworksInMap = this.FacilityNetworkAnalystService.GetSubnetworksInMap((int) Project.Current.GetID(), activeMapView.Map.URI, utilNetworkLayer.URI, activeMapView.ViewerID, useMapExtent, maxRecordCount);
          if (subnetworksInMap == null)
            return subnetworkInfoList;
          // Length of a two-dimensional array counts every element, so dividing by the 12 columns
          // gives the row count. For example, 36 elements give 3 rows. This assumes the service
          // always returns exactly 12 columns.
          int length = subnetworksInMap.Length / 12;
          if (length == 0)
            return subnetworkInfoList;
          for (int index = 0; index < length; ++index)
          {
            SubnetworkInfo subnetworkInfo = default(SubnetworkInfo);
            // Each cast below is an unboxing, so the boxed value in that cell must be exactly the
            // target type. For example, an int stored in column 1 would throw instead of widening
            // to long. Parse throws if column 0 is not a GUID string.
            subnetworkInfo.globalID = Guid.Parse((string) subnetworksInMap[index, 0]);
            subnetworkInfo.OID = (long) subnetworksInMap[index, 1];
            subnetworkInfo.subnetworkName = (string) subnetworksInMap[index, 2];
            subnetworkInfo.tierName = (string) subnetworksInMap[index, 3];
            subnetworkInfo.tierID = (int) subnetworksInMap[index, 4];
            subnetworkInfo.domainNetworkName = (string) subnetworksInMap[index, 5];
            subnetworkInfo.status = (int) subnetworksInMap[index, 6];
            subnetworkInfo.layerID = (int) subnetworksInMap[index, 7];
            subnetworkInfo.tierRank = (int) subnetworksInMap[index, 8];
            subnetworkInfo.lastUpdate = (string) subnetworksInMap[index, 9];
            subnetworkInfo.lastExportAcknowledged = (string) subnetworksInMap[index, 10];
            subnetworkInfo.deleted = (int) subnetworksInMap[index, 11];
            subnetworkInfoList.Add(subnetworkInfo);
          }
          // Orders rows by domain network name, then by ascending tier rank, then by tier name
          // only when both ranks are 0. For example, ("Electric", rank 2) sorts after ("Electric",
          // rank 1). Two rank-0 tiers named "Medium" and "High" sort as "High", then "Medium".
          // Equal nonzero ranks compare as equal, and List.Sort is not stable, so their relative
          // order is not kept.
          subnetworkInfoList.Sort((Comparison<SubnetworkInfo>) ((x, y) => x.domainNetworkName.CompareTo(y.domainNetworkName) != 0 ? x.domainNetworkName.CompareTo(y.domainNetworkName) : (x.tierRank != y.tierRank ? (x.tierRank >= y.tierRank ? 1 : -1) : (x.tierRank != 0 ? 0 : x.tierName.CompareTo(y.tierName)))));
          return subnetworkInfoList;
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Queries the subnetworks table itself with a query expression instead of the map. The rows
    /// have the same 12-column layout as GetSubnetworksInMap. A missing utility network layer
    /// throws here instead of returning an empty list.
    /// </summary>
    internal Task<List<SubnetworkInfo>> GetSubnetworksInSubnetworksTable(string queryExpression, long maxRecordCount, CancelableProgressor progressor)
    {
      return QueuedTask.Run<List<SubnetworkInfo>>((Func<List<SubnetworkInfo>>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          object[,] subnetworksInSubnetworksTable = this.FacilityNetworkAnalystService.GetSubnetworksInSubnetworksTable((int) Project.Current.GetID(), utilNetworkLayer.URI, queryExpression, maxRecordCount);
          List<SubnetworkInfo> subnetworkInfoList = new List<SubnetworkInfo>();
          if (subnetworksInSubnetworksTable == null)
            return subnetworkInfoList;
          // Uses the same row-count rule as GetSubnetworksInMap: total elements divided by 12
          // columns.
          int length = subnetworksInSubnetworksTable.Length / 12;
          if (length == 0)
            return subnetworkInfoList;
          for (int index = 0; index < length; ++index)
          {
            SubnetworkInfo subnetworkInfo = default(SubnetworkInfo);
            subnetworkInfo.globalID = Guid.Parse((string) subnetworksInSubnetworksTable[index, 0]);
            subnetworkInfo.OID = (long) subnetworksInSubnetworksTable[index, 1];
            subnetworkInfo.subnetworkName = (string) subnetworksInSubnetworksTable[index, 2];
            subnetworkInfo.tierName = (string) subnetworksInSubnetworksTable[index, 3];
            subnetworkInfo.tierID = (int) subnetworksInSubnetworksTable[index, 4];
            subnetworkInfo.domainNetworkName = (string) subnetworksInSubnetworksTable[index, 5];
            subnetworkInfo.status = (int) subnetworksInSubnetworksTable[index, 6];
            // Column 7 is ignored, and layerID is set to -1 because these rows come from the table
            // and not from a map layer. FindSubnetworkLine reads -1 as the signal to look the line
            // up through the service instead of through a map layer.
            subnetworkInfo.layerID = -1;
            subnetworkInfo.tierRank = (int) subnetworksInSubnetworksTable[index, 8];
            subnetworkInfo.lastUpdate = (string) subnetworksInSubnetworksTable[index, 9];
            subnetworkInfo.lastExportAcknowledged = (string) subnetworksInSubnetworksTable[index, 10];
            subnetworkInfo.deleted = (int) subnetworksInSubnetworksTable[index, 11];
            subnetworkInfoList.Add(subnetworkInfo);
          }
          // Uses the same ordering as GetSubnetworksInMap, so both lists present subnetworks in
          // the same order.
          subnetworkInfoList.Sort((Comparison<SubnetworkInfo>) ((x, y) => x.domainNetworkName.CompareTo(y.domainNetworkName) != 0 ? x.domainNetworkName.CompareTo(y.domainNetworkName) : (x.tierRank != y.tierRank ? (x.tierRank >= y.tierRank ? 1 : -1) : (x.tierRank != 0 ? 0 : x.tierName.CompareTo(y.tierName)))));
          return subnetworkInfoList;
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Returns the active subnetwork string from the service. This is the only method here that
    /// checks for a missing active map view, and it returns an empty string in that case. A missing
    /// utility network layer still throws.
    /// </summary>
    internal Task<string> GetActiveSubnetwork()
    {
      return QueuedTask.Run<string>((Func<string>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          if (activeMapView == null)
            return string.Empty;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          return this.FacilityNetworkAnalystService.GetActiveSubnetwork(Project.Current.GetID(), activeMapView.Map.URI, utilNetworkLayer.URI);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Renders one subnetwork, identified by GUID, in the map found by mapPath. The map is looked
    /// up by path instead of taken from the active view. An unknown path returns quietly, while a
    /// map without a utility network layer throws.
    /// </summary>
    internal Task RenderSubnetworkFeatures(string mapPath, Guid subnetworkID, int backgroundTransparencyValue, CancelableProgressor progressor)
    {
      return QueuedTask.Run((Action) (() =>
      {
        try
        {
          Map map = NetworkAnalysisFacilityModule.MappingInternal.FindMap(mapPath);
          if (map == null)
            return;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          this.FacilityNetworkAnalystService.RenderSubnetworkFeatures(Project.Current.GetID(), mapPath, utilNetworkLayer.URI, subnetworkID, backgroundTransparencyValue);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Identical to RenderSubnetworkFeatures except that the service identifies the subnetwork by
    /// name instead of GUID.
    /// </summary>
    internal Task RenderSubnetworkFeaturesFromName(string mapPath, string subnetworkName, int backgroundTransparencyValue, CancelableProgressor progressor)
    {
      return QueuedTask.Run((Action) (() =>
      {
        try
        {
          Map map = NetworkAnalysisFacilityModule.MappingInternal.FindMap(mapPath);
          if (map == null)
            return;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          this.FacilityNetworkAnalystService.RenderSubnetworkFeaturesFromName(Project.Current.GetID(), mapPath, utilNetworkLayer.URI, subnetworkName, backgroundTransparencyValue);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Asks the service to reset the subnetwork renderer for the active map and returns the
    /// service's boolean. The active map view must exist.
    /// </summary>
    internal Task<bool> ResetActiveSubnetworkRenderer(CancelableProgressor progressor)
    {
      return QueuedTask.Run<bool>((Func<bool>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
          return this.FacilityNetworkAnalystService.ResetActiveSubnetworkRenderer(Project.Current.GetID(), activeMapView.Map.URI, utilNetworkLayer.URI);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Runs synchronously on the calling thread, so callers must already be on the queued thread;
    /// FindSubnetworkLine calls it from inside its QueuedTask. SubnetworkInfo is a value type,
    /// because the list builders assign fields on default(SubnetworkInfo). Any change the service
    /// makes through ref therefore reaches only this method's copy and never the caller's value.
    /// </summary>
    internal bool FindSubnetworkLineFeature(SubnetworkInfo subnetwork, MapViewInternal mapView, bool zoom, bool pan, bool selectOnMap)
    {
      try
      {
        UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(mapView.Map);
        if (utilNetworkLayer == null)
          utilNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
        if (utilNetworkLayer == null)
          throw new Exception(FindSubnetworkRes.NoUtilityNetworkInMap);
        return Singleton.FacilityNetworkAnalystService.FindSubnetworkLineFeature(Project.Current.GetID(), mapView.ViewerID, mapView.Map.URI, utilNetworkLayer.URI, ref subnetwork, zoom, pan, selectOnMap);
      }
      catch (COMException ex)
      {
        throw Translate(ex);
      }
    }

    /// <summary>
    /// Zooms, pans and/or selects a subnetwork's line feature. When the subnetwork carries a real
    /// layer ID that matches a feature layer in the active map, this is done directly on that
    /// layer. Otherwise the work is handed to FindSubnetworkLineFeature and the service.
    /// </summary>
    internal Task<bool> FindSubnetworkLine(SubnetworkInfo subnetwork, bool zoom, bool pan, bool selectOnMap)
    {
      return QueuedTask.Run<bool>((Func<bool>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          // A layerID of -1 marks rows built by GetSubnetworksInSubnetworksTable, which have no
          // map layer to search.
          if (subnetwork.layerID == -1)
            return this.FindSubnetworkLineFeature(subnetwork, activeMapView, zoom, pan, selectOnMap);
          // Matches on the internal map-member ID across all nested layers. When no layer matches,
          // the method falls back to the service path, as it does for -1.
          IEnumerable<FeatureLayer> source = activeMapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where<FeatureLayer>((Func<FeatureLayer, bool>) (item => ((IInternalMapMember) item).ID == (long) subnetwork.layerID));
          if (source.IsEmpty<FeatureLayer>())
            return this.FindSubnetworkLineFeature(subnetwork, activeMapView, zoom, pan, selectOnMap);
          FeatureLayer theLayer = source.First<FeatureLayer>();
          long[] numArray = new long[1]{ subnetwork.OID };
          if (zoom)
            activeMapView.ZoomToFeature((Layer) theLayer, numArray);
          // Zoom takes precedence: a pan happens only when zoom is false, because zooming already
          // brings the feature into view.
          if (pan & !zoom)
            activeMapView.PanToFeature((Layer) theLayer, numArray);
          if (selectOnMap)
          {
            // Builds a selection containing only this feature and sets it on the map, so it
            // replaces the map's existing selection instead of adding to it.
            SelectionSetBuilder selectionSetBuilder = new SelectionSetBuilder();
            selectionSetBuilder.Add((MapMember) theLayer, subnetwork.OID);
            activeMapView.Map.SetSelection(selectionSetBuilder.ToPublicSelectionSet());
          }
          return true;
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Asks the service to select the subnetwork's controllers, then zooms, pans or selects the
    /// subnetwork's own feature on its layer. Returns false, before any service call, when no
    /// feature layer matches the subnetwork's layer ID.
    /// </summary>
    internal Task<bool> FindSubnetworkControllers(SubnetworkInfo subnetwork, bool zoom, bool pan, bool selectOnMap)
    {
      return QueuedTask.Run<bool>((Func<bool>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          IEnumerable<FeatureLayer> source = activeMapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where<FeatureLayer>((Func<FeatureLayer, bool>) (item => ((IInternalMapMember) item).ID == (long) subnetwork.layerID));
          // Unlike most methods here, there is no throw when both layer lookups return null. In
          // that case utilNetworkLayer.URI below throws NullReferenceException.
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          if (source.IsEmpty<FeatureLayer>())
            return false;
          // The boolean result of the controller selection is discarded. The method still returns
          // true once the layer is found and the zoom, pan and selection steps finish.
          Singleton.FacilityNetworkAnalystService.SelectSubnetworkControllersFromSubnetwork(Project.Current.GetID(), activeMapView.MapURI, utilNetworkLayer.URI, subnetwork.subnetworkName);
          long[] numArray = new long[1]{ subnetwork.OID };
          FeatureLayer theLayer = source.First<FeatureLayer>();
          if (zoom)
            activeMapView.ZoomToFeature((Layer) theLayer, numArray);
          if (pan & !zoom)
            activeMapView.PanToFeature((Layer) theLayer, numArray);
          if (selectOnMap)
          {
            SelectionSetBuilder selectionSetBuilder = new SelectionSetBuilder();
            selectionSetBuilder.Add((MapMember) theLayer, subnetwork.OID);
            activeMapView.Map.SetSelection(selectionSetBuilder.ToPublicSelectionSet());
          }
          return true;
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Asks the service whether network topology is enabled for the active map's utility network
    /// layer. With no layer found, the URI access throws instead of returning false.
    /// </summary>
    internal Task<bool> IsNetworkTopologyEnabledFromSubnetworkPane()
    {
      return QueuedTask.Run<bool>((Func<bool>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          return Singleton.FacilityNetworkAnalystService.IsNetworkTopologyEnabledFromSubnetworkPane(Project.Current.GetID(), activeMapView.MapURI, utilNetworkLayer.URI);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Selects the controllers of the named subnetwork through the service and returns its result.
    /// The subnetwork is identified by subnetworkName only.
    /// </summary>
    internal Task<bool> SelectSubnetworkControllersFromSubnetwork(SubnetworkInfo subnetwork)
    {
      return QueuedTask.Run<bool>((Func<bool>) (() =>
      {
        try
        {
          MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
          UtilityNetworkLayer utilNetworkLayer = this.GetUNLayer(activeMapView.Map);
          if (utilNetworkLayer == null)
            utilNetworkLayer = FindUtilityNetworkLayer(activeMapView.Map);
          return Singleton.FacilityNetworkAnalystService.SelectSubnetworkControllersFromSubnetwork(Project.Current.GetID(), activeMapView.MapURI, utilNetworkLayer.URI, subnetwork.subnetworkName);
        }
        catch (COMException ex)
        {
          throw Translate(ex);
        }
      }));
    }

    /// <summary>
    /// Project ID, active view, map and map path are captured on the calling thread before queuing.
    /// This requires an active map view at call time. status starts at -1 and is returned unchanged
    /// when no utility network layer is found.
    /// </summary>
    internal Task<int> UpdateSubnetworkAsync(SubnetworkInfo subnetwork)
    {
      int projectId = (int) Project.Current.GetID();
      MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      Map map = activeMapView.Map;
      string mapPath = map.URI;
      int status = -1;
      UtilityNetworkLayer utilityNetworkLayer = (UtilityNetworkLayer) null;
      // The lambda is async, so this overload of QueuedTask.Run unwraps the inner Task<int>. The
      // await of RefreshVersion in the finally block completes before the returned task does.
      return QueuedTask.Run<int>((Func<Task<int>>) (async () =>
      {
        // isFGDBOrMGDB is true for file geodatabase and SQLite workspaces. It is passed to
        // UpdateSubnetwork and also decides which refresh runs in the finally block.
        bool isFGDBOrMGDB = Singleton.CheckWorkspaceType(WorkspaceFactory.FileGDB) || Singleton.CheckWorkspaceType(WorkspaceFactory.SQLite);
        try
        {
          // GetUNLayer is called with a null map here, unlike the other methods, which pass a map.
          // FindUtilityNetworkLayer still falls back to the captured map.
          utilityNetworkLayer = this.GetUNLayer((Map) null);
          if (utilityNetworkLayer == null)
            utilityNetworkLayer = FindUtilityNetworkLayer(map);
          if (utilityNetworkLayer == null)
            return status;
          // The workspace-type flag is passed through so the service can handle local workspaces
          // differently. The returned integer becomes the task result.
          status = Singleton.FacilityNetworkAnalystService.UpdateSubnetwork(projectId, mapPath, utilityNetworkLayer.URI, isFGDBOrMGDB, subnetwork);
        }
        catch (Exception ex)
        {
          throw ex;
        }
        finally
        {
          // The refresh runs whenever a layer was found, including when UpdateSubnetwork threw.
          // The exception then propagates after the refresh finishes.
          if (utilityNetworkLayer != null)
          {
            if (isFGDBOrMGDB)
            {
              // The active map view is read again here instead of using the captured map path. If
              // the user switched views during the update, the currently active map is the one
              // refreshed.
              Singleton.FacilityNetworkAnalystService.RefreshMap(Project.Current.GetID(), NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Map.URI, utilityNetworkLayer.URI);
            }
            else
            {
              // For workspaces that are neither file geodatabase nor SQLite, the layer's version
              // is refreshed instead of the map.
              await EditingModuleInternal.RefreshVersion(utilityNetworkLayer);
            }
          }
        }
        // Reached only when the update path did not return early. status holds the value from
        // UpdateSubnetwork.
        return status;
      }));
    }
    #endregion Facility Network
  }
}
