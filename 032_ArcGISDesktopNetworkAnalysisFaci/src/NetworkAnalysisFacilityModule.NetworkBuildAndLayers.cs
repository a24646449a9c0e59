using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Tools;
using Notification = ArcGIS.Desktop.Framework.Notification;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {
    /// <summary>
    /// Retrieve the current map view, and update the geometric network with 
    /// the extent currently assocaited with the current map view
    /// </summary>
    private static async void BuildAsyncCurrentExtent()
    {
      // The TOC post-validity state is cleared before validating. A false result leaves it cleared
      // and shows no message.
      FrameworkApplication.State.Deactivate(@"esri_editing_TOCItemSelectedIsValidForPost");
      try
      {
        // Utility network, limited to the current view extent.
        var result = await Singleton.BuildBaseNetwork(true);
        if (result)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.ValidateSuccessful,
            ImageSource = Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
      }
      catch (Exception exp)
      {
        // The message is matched exactly against the two warning resources thrown by BuildHelper,
        // which turns them into a warning toast instead of an error dialog. Changing either
        // resource text or wrapping the exception would send them to the error dialog.
        if (exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate) == 0 ||
            exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_ErrorsWereFoundDuringValidate) == 0)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = exp.Message,
            ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
        else
        {
          // Every other failure, including non-warning exceptions from the queued task, is
          // reported in a modal error dialog. Because the method is async void, this catch is the
          // only place those exceptions are handled.
          MessageBox.Show(exp.Message, ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Exception_Caption_ValidateNetworkTopology,
          MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Update the trace network with the full extent of the network layer
    /// </summary>
    private static async void BuildTraceNetworkFullExtent()
    {
      FrameworkApplication.State.Deactivate(@"esri_editing_TOCItemSelectedIsValidForPost");

      try
      {
        // Trace network, using the full layer extent.
        var result = await Singleton.BuildBaseNetwork(false, false);
        if (result)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.ValidateSuccessful,
            ImageSource = Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
      }
      catch (Exception exp)
      {
        if (exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate) == 0 ||
            exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_ErrorsWereFoundDuringValidate) == 0)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = exp.Message,
            ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
        else
        {
          MessageBox.Show(exp.Message, ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Exception_Caption_ValidateNetworkTopology,
          MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Retrieve the current map view, and update the geometric network with 
    /// the extent currently assocaited with the current map view
    /// </summary>
    private static async void BuildTraceNetworkCurrentExtent()
    {
      FrameworkApplication.State.Deactivate(@"esri_editing_TOCItemSelectedIsValidForPost");

      try
      {
        // Trace network, limited to the current view extent.
        var result = await Singleton.BuildBaseNetwork(false);
        if (result)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.ValidateSuccessful,
            ImageSource = Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
      }
      catch (Exception exp)
      {
        if (exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate) == 0 ||
            exp.Message.CompareTo(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_ErrorsWereFoundDuringValidate) == 0)
        {
          var note = new Notification
          {
            Title = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Caption_ValidateNetworkTopology,
            Message = exp.Message,
            ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource
          };
          FrameworkApplication.AddNotification(note);
        }
        else
        {
          MessageBox.Show(exp.Message, ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Exception_Caption_ValidateNetworkTopology,
          MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Builds the base network given the active map and the flag indicating whether or not to use the current view when building the layer.
    /// 
    /// If 'useCurrentExtent' is true, the Feature Extent calculated by the map view or scene view is used.
    /// If 'useCurrentExtent' is false, the Layer Extent is used.
    /// </summary>
    /// <param name="isUtilityNetwork">The is utility network.</param>
    /// <param name="useCurrentExtent">The use current extent.</param>
    /// <returns>returns true if the validate operation succeeded</returns>
    internal Task<bool> RebuildBaseNetwork(bool isUtilityNetwork, bool useCurrentExtent = true)
    {
      // No EID preservation and no dirty-area restriction are used. BuildBaseNetwork passes true
      // for both.
      return BuildHelper(isUtilityNetwork, useCurrentExtent, false, false, false);
    }

    /// <summary>
    /// Builds the base network given the active map and the flag indicating whether or not to use the current view when building the layer.
    /// 
    /// If 'useCurrentExtent' is true, the Feature Extent calculated by the map view or scene view is used.
    /// If 'useCurrentExtent' is false, the Layer Extent is used.
    /// </summary>
    /// <param name="isUtilityNetwork">The is utility network.</param>
    /// <param name="useCurrentExtent">The use current extent.</param>
    /// <returns>returns true if the validate operation succeeded</returns>
    internal Task<bool> BuildBaseNetwork(bool isUtilityNetwork, bool useCurrentExtent = true)
    {
      // Validation runs synchronously within the edit operation (runAsAsync false), keeps EIDs and
      // respects dirty areas.
      return BuildHelper(isUtilityNetwork, useCurrentExtent, false, true, true);
    }

    /// <summary>
    /// Builds the base network given the active map and the flag indicating whether or not to use the current view when building the layer.
    /// 
    /// If 'useCurrentExtent' is true, the Feature Extent calculated by the map view or scene view is used.
    /// If 'useCurrentExtent' is false, the Layer Extent is used.
    /// </summary>
    /// <param name="isUtilityNetwork">The is utility network.</param>
    /// <param name="useCurrentExtent">The use current extent.</param>
    /// <param name="runAsAsync">The run as async.</param>
    /// <param name="preserveEID">The preserve eid.</param>
    /// <param name="respectDA">The repect da.</param>
    /// <returns>returns true if the validate operation succeeded</returns>
    internal Task<bool> BuildHelper(bool isUtilityNetwork, bool useCurrentExtent = true,
                                                           bool runAsAsync = false,
                                                           bool preserveEID = true,
                                                           bool respectDA = true)
    {
      // Runs on the QueuedTask thread, which the EditOperation and the map and layer calls
      // require.
      return QueuedTask.Run(async () =>
      {
        // The using block closes the progress dialog even when a warning exception is thrown
        // below.
        using (var progressDialog = new ProgressDialog(Resources.ValidateNetworkTopology_Progress, false))
        {
          progressDialog.Show();

          var op = new EditOperation
          {
            Name = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.ValidateNetworkTopology,
            ShowProgressor = false,
            SelectModifiedFeatures = false,
            SelectNewFeatures = false,
            ShowModalMessageAfterFailure = true
          };

          bool hasErrors = false;
          bool hasEmptyArea = false;

          MapViewInternal mapView = MappingInternal.ActiveMapView;

          Map map = mapView.Map;
          Layer networkLayer = null;

          if (isUtilityNetwork)
          {
            networkLayer = Singleton.GetUNLayer(map);
          }
          else
          {
            networkLayer = Singleton.GetTNLayer(map);
          }

          // With no map view or network layer, the result is false without any exception, so
          // callers show neither a toast nor an error.
          if (mapView == null || networkLayer == null)
            return false;

          // The network layer is the only member the edit operation registers as edited.
          var editMembers = new Collection<Layer> { networkLayer };

          AddCallback(op, () =>
          {
            try
            {
              var domainExtent = string.Empty;
              // The current extent is the map view extent serialized through the CIM XML helper.
              // Otherwise the network layer's own queried extent is used as XML.
              if (useCurrentExtent)
                domainExtent = XmlUtil.SerializeCartoXObject(mapView.Extent);
              else
                domainExtent = networkLayer.QueryExtent(false).ToXml();

              Singleton.FacilityNetworkAnalystService.ValidateBaseNetwork(Project.Current.GetID(), networkLayer.URI,
                domainExtent, runAsAsync, preserveEID, respectDA, ref hasErrors, ref hasEmptyArea);


              // This runs only when validation returns without throwing, so a failed validation
              // never sends the topology update hint for the layer.
              Singleton.FacilityNetworkAnalystService.LayerUpdated(Project.Current.GetID(),
                new string[] { networkLayer.Map.URI }, new string[] { networkLayer.URI }, eLayerUpdateHint.NetworkTopology);
            }
            catch (COMException comExp)
            {
              string exceptionMessage;
              // Each of the two HRESULTs maps to its own localized resource message. Any other COM
              // error passes its own message through unchanged.
              if (comExp.HResult == unchecked((int)0x80043107))
              {
                exceptionMessage = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.ValidateNetworkTopology_NotEnabled;
              }
              else if (comExp.HResult == unchecked((int)0x80040502))
              {
                exceptionMessage = ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.FDO_E_SERVER_ERROR_NO_CAPABILITY;
              }
              else
              {
                exceptionMessage = comExp.Message;
              }

              // Returning false with a message marks the edit operation as failed, and
              // ShowModalMessageAfterFailure then shows that message to the user. Only
              // COMException is turned into a result here; any other exception leaves the callback
              // unhandled.
              return new Tuple<bool, string>(false, exceptionMessage);
            }
            return new Tuple<bool, string>(true, string.Empty);
          }, editMembers);

          // hasErrors and hasEmptyArea are only written by the callback while the operation
          // executes, so they must be read after this await. Moving the checks above it would
          // always see false.
          await op;

          if (hasEmptyArea)
          {
            // When both flags are set, the empty-area warning is the one raised, so callers never
            // see the errors-found warning in that case.
            throw new Exception(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_NoDirtyAreaFoundDuringValidate);
          }

          if (hasErrors)
          {
            throw new Exception(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_ErrorsWereFoundDuringValidate);
          }

          return op.IsSucceeded;
        }
      });
    }

    /// <summary>
    /// Attempts to return the path to the last UtilityNetworkLayer with focus - or - any selected UtilityNetworkLayer in the TOC
    /// </summary>
    /// <returns></returns>
    internal static string GetActiveUtilityNetworkLayerPath()
    {
      UtilityNetworkLayer fnLayer = GetActiveUtilityNetworkLayer();

      if (fnLayer == null)
        return string.Empty;

      return fnLayer.URI;
    }

    /// <summary>
    /// Attempts to return the last UtilityNetworkLayer with focus - or - any selected UtilityNetworkLayer in the TOC
    /// </summary>
    /// <returns></returns>
    internal static UtilityNetworkLayer GetActiveUtilityNetworkLayer()
    {
      if (MappingInternal.ActiveTOC == null)
        return null;

      // Exactly one selected utility network layer in the TOC wins outright. None, or more than
      // one, falls through to the DBUserName matching below.
      if (MappingInternal.ActiveTOC.SelectedLayers.OfType<UtilityNetworkLayer>().Count() == 1)
        return MappingInternal.ActiveTOC.SelectedLayers.OfType<UtilityNetworkLayer>().FirstOrDefault();

      UtilityNetworkLayer fn = null;
      var dbUserNames = new List<string>();

      Map map = MappingInternal.ActiveMapView.Map;
      if (MappingInternal.ActiveTOC.SelectedLayers.Any())
      {
        foreach (Layer layer in MappingInternal.ActiveTOC.SelectedLayers)
        {
          if (layer == null)
            continue;

          string dbUserName = ((IInternalMapMember)layer).DBUserName;

          // With no active map view, the map is taken from the first non-null selected layer.
          if (map == null)
            map = layer.Map;

          if (map == null)
            return null;

          var l = map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>();
          foreach (UtilityNetworkLayer network in l)
          {
            if (string.Equals(((IInternalMapMember)network).DBUserName, dbUserName, StringComparison.CurrentCultureIgnoreCase))
            {
              fn = network;
              dbUserNames.Add(dbUserName);
            }
          }
        }

        // fn holds the last matching network layer. It is returned only when every match came from
        // a single DBUserName. Zero matches, or matches under several names, fall back to the
        // first utility network layer in the flattened map. Distinct uses the default
        // case-sensitive comparer, so names that differ only in case count as two and take the
        // fallback.
        if (dbUserNames.Distinct().Count() == 1)
          return fn;

        if (map == null)
          return null;

        return map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>().FirstOrDefault();
      }

      if (map == null)
        return null;

      return map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>().FirstOrDefault();
    }

    /// <summary>
    /// Attempts to return the last TraceNetworkLayer with focus - or - any selected TraceNetworkLayer in the TOC
    /// </summary>
    /// <returns></returns>
    internal static TraceNetworkLayer GetActiveTraceNetworkLayer()
    {
      if (MappingInternal.ActiveTOC == null)
        return null;

      if (MappingInternal.ActiveTOC.SelectedLayers.OfType<TraceNetworkLayer>().Count() == 1)
        return MappingInternal.ActiveTOC.SelectedLayers.OfType<TraceNetworkLayer>().FirstOrDefault();

      TraceNetworkLayer tn = null;
      var dbUserNames = new List<string>();

      Map map = MappingInternal.ActiveMapView.Map;
      if (MappingInternal.ActiveTOC.SelectedLayers.Any())
      {
        foreach (Layer layer in MappingInternal.ActiveTOC.SelectedLayers)
        {
          if (layer == null)
            continue;

          string dbUserName = ((IInternalMapMember)layer).DBUserName;

          if (map == null)
            map = layer.Map;

          if (map == null)
            return null;

          var l = map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>();
          foreach (TraceNetworkLayer network in l)
          {
            if (string.Equals(((IInternalMapMember)network).DBUserName, dbUserName, StringComparison.CurrentCultureIgnoreCase))
            {
              tn = network;
              dbUserNames.Add(dbUserName);
            }
          }
        }

        // fn holds the last matching network layer. It is returned only when every match came from
        // a single DBUserName. Otherwise the first trace network layer in the flattened map is
        // returned.
        if (dbUserNames.Distinct().Count() == 1)
          return tn;

        if (map == null)
          return null;

        return map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>().FirstOrDefault();
      }

      if (map == null)
        return null;

      return map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>().FirstOrDefault();
    }

    /// <summary>
    /// Attempts to return the last utility network layer associated with the map - or - any selected utility network layer in the map
    /// </summary>
    /// <param name="map"></param>
    /// <returns></returns>
    public static UtilityNetworkLayer GetSelectedUtilityNetworkLayerInMap(Map map)
    {
      UtilityNetworkLayer fn = null;
      var connectionProperties = new List<string>();

      IReadOnlyList<Layer> layers = null;

      foreach (MapViewInternal mapView in MappingInternal.GetMapViews(map).Safe())
      {
        // Each pass overwrites layers, so only the selected layers of the last map view enumerated
        // for this map are used.
        layers = MappingInternal.GetPublicMapView(mapView).GetSelectedLayers();
      }

      if (layers != null && layers.Count() != 0)
      {
        foreach (Layer layer in layers)
        {
          if (layer == null)
            continue;

          string dbUserName = ((IInternalMapMember)layer).DBUserName;

          var l = map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>();
          foreach (UtilityNetworkLayer network in l)
          {
            if (string.Equals(((IInternalMapMember)network).DBUserName, dbUserName, StringComparison.CurrentCultureIgnoreCase))
            {
              fn = network;
              connectionProperties.Add(dbUserName);
            }
          }
        }

        // As in GetActiveUtilityNetworkLayer, one distinct DBUserName returns the last match.
        // Otherwise the first utility network layer in the flattened map is returned.
        if (connectionProperties.Distinct().Count() == 1)
          return fn;

        return map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>().FirstOrDefault();
      }

      return map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>().FirstOrDefault();
    }

    /// <summary>
    /// Attempts to return the last trace network layer associated with the map - or - any selected trace network layer in the map
    /// </summary>
    /// <param name="map"></param>
    /// <returns></returns>
    public static TraceNetworkLayer GetSelectedTraceNetworkLayerInMap(Map map)
    {
      TraceNetworkLayer fn = null;
      var connectionProperties = new List<string>();

      IReadOnlyList<Layer> layers = null;

      foreach (MapViewInternal mapView in MappingInternal.GetMapViews(map).Safe())
        layers = MappingInternal.GetPublicMapView(mapView).GetSelectedLayers();

      if (layers != null && layers.Count() != 0)
      {
        foreach (Layer layer in layers)
        {
          if (layer == null)
            continue;

          string dbUserName = ((IInternalMapMember)layer).DBUserName;

          var l = map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>();
          foreach (TraceNetworkLayer network in l)
          {
            if (string.Equals(((IInternalMapMember)network).DBUserName, dbUserName, StringComparison.CurrentCultureIgnoreCase))
            {
              fn = network;
              connectionProperties.Add(dbUserName);
            }
          }
        }

        if (connectionProperties.Distinct().Count() == 1)
          return fn;

        return map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>().FirstOrDefault();
      }

      return map.GetLayersAsFlattenedList().OfType<TraceNetworkLayer>().FirstOrDefault();
    }

    /// <summary>
    /// Searches the specified map for the utility network layer associated with the given URI
    /// </summary>
    /// <param name="map">The map.</param>
    /// <param name="FNkPath">The FNK path.</param>
    /// <returns></returns>
    internal static UtilityNetworkLayer FindUtilityNetworkLayer(Map map, string FNkPath)
    {
      if (map == null || string.IsNullOrEmpty(FNkPath))
        return null;

      // Only top-level map.Layers is searched, not the flattened list. The first layer whose URI
      // matches exactly (ordinal) decides the result, so it is null if that layer is not a
      // UtilityNetworkLayer.
      foreach (Layer layer in map.Layers.Safe())
      {
        if (layer.URI == FNkPath)
          return layer as UtilityNetworkLayer;
      }

      return null;
    }

    /// <summary>
    /// Searches the specified map for the trace network layer associated with the given URI
    /// </summary>
    /// <param name="map"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    internal static TraceNetworkLayer FindTraceNetworkLayer(Map map, string path)
    {
      if (map == null || string.IsNullOrEmpty(path))
        return null;

      // The first URI match decides. If that layer is not a TraceNetworkLayer, the cast yields
      // null and no other layer is tried. Only top-level layers are searched.
      return map.Layers
          .Safe()
          .Where(layer => layer.URI == path)
          .Select(layer => layer as TraceNetworkLayer).FirstOrDefault();
    }

    /// <summary>
    /// Searches the specified map for a utility network layer
    /// </summary>
    public static UtilityNetworkLayer FindUtilityNetworkLayer(Map map)
    {
      if (map == null)
        return null;

      UtilityNetworkLayer layer = null;

      // Only top-level layers are checked. A utility network layer inside a group layer is not
      // found here, unlike the flattened search in GetActiveUtilityNetworkLayer.
      foreach (var l in map.Layers.Safe())
      {
        layer = l as UtilityNetworkLayer;
        if (layer != null)
          return layer;
      }

      return null;
    }

    /// <summary>
    /// Searches the specified map for a trace layer network
    /// </summary>
    public static TraceNetworkLayer FindTraceNetworkLayer(Map map)
    {
      if (map == null)
        return null;

      return map.Layers
          .Safe()
          .OfType<TraceNetworkLayer>().FirstOrDefault();
    }

    /// <summary>
    /// The active path to a starting locations table in the active geodatabase workspace
    /// </summary>
    /// <value>
    /// The starting locations path.
    /// </value>
    internal string StartingLocationsPath
    {
      get => _startingLocationsPath;
      // SetProperty stores the value and raises the property change for StartingLocationsPath.
      set => SetProperty(ref _startingLocationsPath, value, () => StartingLocationsPath);
    }

    internal string BarriersPath
    {
      get => _barriersPath;
      set => SetProperty(ref _barriersPath, value, () => BarriersPath);
    }

    internal string StoppingLocationsPath
    {
      get => _stoppingLocationsPath;
      set => SetProperty(ref _stoppingLocationsPath, value, () => StoppingLocationsPath);
    }

    /// <summary>
    /// Gets or sets the tracing graphics.
    /// </summary>
    internal Dictionary<string, List<TracingFlag>> TracingGraphics
    {
      get;
      set;
    }

    internal static NetElementInfo NetElementInfo
    {
      // The static accessor forwards to the singleton's instance field, so every caller shares one
      // value.
      get => Singleton._netElementInfo;
      set => Singleton._netElementInfo = value;
    }

    /// <summary>
    /// Takes the selected network features and passes them up to the Server
    /// </summary>
    internal static async Task PropagateSelection(Map targetMap)
    {
      MapViewInternal mapView = MappingInternal.ActiveMapView;
      Map map = mapView.Map;
      var singleton1 = Singleton;
      UtilityNetworkLayer utilityNetworkLayer = singleton1.GetUNLayer(map);

      // Get the map selection from the Map View
      if (mapView == null || mapView.SelectionCount < 1)
      {
        var msg = new ErrorMessageDialog(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.PropagateSelctionTitle, ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Warning_NoMapSelection, MessageType.Warning);
        msg.ShowDialog();

        return;
      }

      if (utilityNetworkLayer == null)
      {
        // This throw is outside the try below, so a missing utility network layer reaches the
        // caller rather than the error dialog.
        throw new Exception(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Error_NoActiveFacilityNetworkLayer);
      }

      try
      {
        Progressor progressor = new ProgressorSource(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Progressor_PropagateSelection).Progressor;
        var singleton = Singleton;
        await singleton.PropagateSelectionAsync(utilityNetworkLayer, targetMap, progressor);
      }
      catch (OperationCanceledException)
      {
        // Cancellation through the progressor ends the call silently, with no message.
        return;
      }
      catch (Exception exp)
      {
        // The exception text goes only to the trace output; the user sees a fixed generic message.
        Trace.WriteLine(@"--- propagate selection to map failed ---");
        Trace.WriteLine(exp.Message);
        Trace.WriteLine(@"--- propagate selection to map failed ---");
        MessageBox.Show(@"Failed to propagate selection to geographic map(s).", ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Takes the selected network features and passes them up to the Server
    /// </summary>
    internal Task PropagateSelectionAsync(UtilityNetworkLayer utilityNetworkLayer, Map map, Progressor progressor)
    {
      if (utilityNetworkLayer == null)
      {
        throw new Exception(ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources.Error_NoActiveFacilityNetworkLayer);
      }

      // A null target map is passed to the service as an empty path, not as null.
      string mapPath = "";
      if (map != null)
      {
        mapPath = map.URI;
      }

      return QueuedTask.Run(() =>
      {
        try
        {
          FacilityNetworkAnalystService.PropagateSelection(Project.Current.GetID(), utilityNetworkLayer.Map.URI, utilityNetworkLayer.URI, mapPath);
        }
        catch (COMException comExp)
        {
          // COM failures are converted by Translate before leaving the queued task, so callers
          // never see the raw COMException.
          throw Translate(comExp);
        }
      }, progressor);
    }

    #region Edit Callback Methods

    /// <summary>
    /// Adds the callback.
    /// </summary>
    /// <param name="op">The op.</param>
    /// <param name="func">The func.</param>
    /// <param name="editMembers">The edit members.</param>
    /// <param name="invalidateFeatures">The invalidate features.</param>
    internal void AddCallback(EditOperation op, Func<Tuple<bool, string>> func, IEnumerable<MapMember> editMembers,
      IEnumerable<Tuple<MapMember, long>> invalidateFeatures = null)
    {
      // Forwards to the editing module unchanged. The callback's Tuple result decides whether the
      // operation succeeds, and its string is the failure message.
      EditingModuleInternal.AddCallback(op, func, editMembers, invalidateFeatures);
    }

    #endregion
  }
}
