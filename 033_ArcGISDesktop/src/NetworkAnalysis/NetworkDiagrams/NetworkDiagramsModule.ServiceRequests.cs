/*
 * Wraps requests to the network diagrams service for the module. Most static helpers first check
 * the shared context, the active diagram layer or an argument, and return early (often after
 * showing an error) when one is missing. They then await an async counterpart on Current or call
 * NetworkDiagramsService directly. The awaiting helpers ignore OperationCanceledException, log
 * other exceptions to Trace, show them with DisplayError and return null or nothing, so callers
 * must read null as "no result". The async counterparts run the synchronous service calls inside
 * QueuedTask.Run and pass COMException through TranslateException, and the last region tracks
 * project event subscriptions by token.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Properties = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using SERVICECONTRACTS = ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  internal sealed partial class NetworkDiagramsModule : Module, SERVICECONTRACTS.INetworkDiagramsServiceSync, SERVICECONTRACTS.IProgressSync,
    IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
  {
    #region Internal methods

    /// <summary>
    /// Runs the select-connected request on the active diagram layer of the shared context under a
    /// progressor, passing the selection combination method from the current mapping selection
    /// settings.
    /// </summary>
    internal static async Task SelectConnected()
    {
      // Both checks show an error and return without throwing, so a caller awaiting this task
      // never sees a failure from a missing context or layer.
      var networkDiagramContext = NetworkDiagramContext;
      if (networkDiagramContext == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Properties.Resources.SelectConnectedTitle, MessageType.Error);
        return;
      }

      var selectDiagramLayer = networkDiagramContext.ActiveDiagramLayer;
      if (selectDiagramLayer == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Properties.Resources.SelectConnectedTitle, MessageType.Error);
        return;
      }

      using (var progSource = new ProgressorSource(Properties.Resources.Progressor_SelectConnected, false))
      {
        try
        {
          await Current.SelectConnectedAsync(selectDiagramLayer, MappingInternal.SelectionSettings.CombinationMethod, progSource.Progressor);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
          // Failures other than cancellation are logged between marker lines and then shown to the
          // user; the returned task still completes normally.
          Trace.WriteLine(@"--- select neighbors failed ---");
          Trace.WriteLine(ex.Message);
          Trace.WriteLine(@"--- select neighbors failed ---");

          NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.SelectConnectedTitle, MessageType.Error);
        }
      }
    }

    /// <summary>
    /// Copies the layout from the first diagram layer found in fromMap onto the active diagram
    /// layer, under a cancelable progress dialog. A failed precondition shows a message and
    /// returns: an error for a missing context or layer, a warning for a missing map view or source
    /// diagram.
    /// </summary>
    internal static async Task CopyLayoutFromDiagram(Map fromMap)
    {
      var networkDiagramContext = NetworkDiagramContext;
      if (networkDiagramContext == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Properties.Resources.CopyLayoutFromDiagramTitle, MessageType.Error);
        return;
      }

      var copyToDiagram = networkDiagramContext.ActiveDiagramLayer;
      if (copyToDiagram == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Properties.Resources.CopyLayoutFromDiagramTitle, MessageType.Error);
        return;
      }

      var mapView = MappingInternal.ActiveMapView;
      if (mapView == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveMap, Properties.Resources.CopyLayoutFromDiagramTitle, MessageType.Warning);
        return;
      }

      DiagramLayer copyFromDiagram = null;
      if (fromMap != null)
      {
        // Only the top-level layers of fromMap are scanned, and the type test is exact, so a layer
        // whose type derives from DiagramLayer is not picked; a null Layers collection is treated
        // as empty.
        foreach (var layer in fromMap.Layers ?? Enumerable.Empty<Layer>())
        {
          if (layer.GetType() == typeof(DiagramLayer))
          {
            copyFromDiagram = layer as DiagramLayer;
            break;
          }
        }
      }
      // Covers both a null fromMap and a map with no top-level diagram layer.
      if (copyFromDiagram == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoDiagramToProcess, Properties.Resources.CopyLayoutFromDiagramTitle, MessageType.Warning);
        return;
      }

      var progressorMessage = Properties.Resources.Progressor_CopyLayoutFromDiagram;
      var cancelString = Properties.Resources.CancelingMessage;
      // The dialog allows canceling and feeds a CancelableProgressorSource; a cancellation that
      // ends in OperationCanceledException is caught below without any message.
      using (var progressDlg = new ProgressDialog(progressorMessage, cancelString, true))
      {
        using (var cps = new CancelableProgressorSource(progressDlg))
        {
          try
          {
            await Current.CopyLayoutFromDiagramAsync(copyFromDiagram, copyToDiagram, mapView, cps.Progressor);
          }
          catch (OperationCanceledException)
          {
          }
          catch (Exception ex)
          {
            Trace.WriteLine(@"--- copy layout to diagram failed ---");
            Trace.WriteLine(ex.Message);
            Trace.WriteLine(@"--- copy layout to diagram failed ---");

            NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.CopyLayoutFromDiagramTitle, MessageType.Error);
          }
        }
      }
    }

    /// <summary>
    /// Asks for the flags of the given flag type, identifying the layer by project ID, map URI and
    /// layer URI. The result is null for a null layer, after cancellation or after a reported
    /// failure alike.
    /// </summary>
    internal static async Task<SERVICECONTRACTS.DGFlag[]> QueryDiagramFlags(DiagramLayer diagramLayer, int flagType)
    {
      if (diagramLayer == null)
        return null;

      SERVICECONTRACTS.DGFlag[] diagramFlags = null;
      try
      {
        diagramFlags =
            await
                Current.QueryDiagramFlagsAsync(Project.Current.GetID(), diagramLayer.Map.URI, diagramLayer.URI, flagType,
                    Progressor.None);
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- query diagram flags failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- query diagram flags failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.ErrorTitle_RetrieveDiagramFlags, MessageType.Error);
      }

      return diagramFlags;
    }

    /// <summary>
    /// Same request shape as QueryDiagramFlags with a viewer ID and x, y coordinates added; the
    /// result is null in the same cases.
    /// </summary>
    internal static async Task<SERVICECONTRACTS.DGFlag[]> LocateDiagramFlag(DiagramLayer diagramLayer, int viewerID,
        double x, double y, int flagType)
    {
      if (diagramLayer == null)
        return null;

      SERVICECONTRACTS.DGFlag[] diagramFlags = null;
      try
      {
        diagramFlags =
            await
                Current.LocateDiagramFlagAsync(Project.Current.GetID(), diagramLayer.Map.URI, diagramLayer.URI, viewerID, x, y,
                    flagType, Progressor.None);
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- locate diagram flag failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- locate diagram flag failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.ErrorTitle_LocateDiagramFlag, MessageType.Error);
      }

      return diagramFlags;
    }

    /// <summary>
    /// Unlike the flag helpers, the arguments are not checked here; they go straight to the
    /// service, and any exception it raises is reported and yields null.
    /// </summary>
    internal static async Task<SERVICECONTRACTS.DGDiagram[]> GetDiagramsInfo(string layerPath, string[] diagramNames)
    {
      SERVICECONTRACTS.DGDiagram[] dgDiagrams = null;
      try
      {
        dgDiagrams = await Current.GetDiagramsInfoAsync(layerPath, diagramNames, Progressor.None);
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- Get Diagrams Information failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- Get Diagrams Information failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.ErrorTitle_QueryDiagramInformation, MessageType.Error);
      }

      return dgDiagrams;
    }

    /// <summary>
    /// Sends the edited feature layer paths and the diagram layer paths to the service in one
    /// request; null on cancellation or after a reported failure.
    /// </summary>
    internal static async Task<SERVICECONTRACTS.DGDiagramLayerInfo[]> FindRelatedDiagramLayers(string[] editedFeatureLayerPaths,
      string[] diagramLayerPaths)
    {
      SERVICECONTRACTS.DGDiagramLayerInfo[] relatedDiagramLayers = null;
      try
      {
        relatedDiagramLayers = await Current.FindRelatedDiagramLayersAsync(editedFeatureLayerPaths, diagramLayerPaths, Progressor.None);
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- find related diagram layers failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- find related diagram layers failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.ErrorTitle_FindRelatedDiagramLayer, MessageType.Error);
      }

      return relatedDiagramLayers;
    }

    /// <summary>
    /// Returns the data connection the service builds for the layer, or null for a null layer,
    /// cancellation or failure; the error here is shown without a caption or message type.
    /// </summary>
    internal static async Task<CIMDataConnection> InitFindDiagramsTable(Layer activeLayer)
    {
      if (activeLayer == null)
        return null;

      CIMDataConnection dataConnection = null;
      try
      {
        dataConnection = await Current.InitFindDiagramsTableAsync(activeLayer, Progressor.None);
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- init DiagramJoinTables failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- init DiagramJoinTables failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message);
      }

      return dataConnection;
    }


    /// <summary>
    /// Synchronous call that forwards eid, flagType and addflag to the service and returns true
    /// with an empty string on success. A null layer returns false with a message rather than
    /// throwing. On COMException the translated exception is shown to the user and then thrown, so
    /// callers get both the message and the exception.
    /// </summary>
    internal static Tuple<bool, string> EditDiagramFlag(DiagramLayer diagramLayer, int eid, int flagType, bool addflag)
    {
      if (diagramLayer == null)
        return new Tuple<bool, string>(false, ExceptionAndWarningRes.FailedToEditFlagsMissingLayer);

      try
      {
        NetworkDiagramsService.EditDiagramFlag(Project.Current.GetID(), diagramLayer.URI, eid, flagType, addflag);
        return new Tuple<bool, string>(true, string.Empty);
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        var convertedException = TranslateException(ex);
        NetworkDiagramsUtil.DisplayError(convertedException.Message);
        throw convertedException;
      }
    }

    /// <summary>
    /// Unlike EditDiagramFlag, a COMException here is translated and thrown without being
    /// displayed, so the caller must report it.
    /// </summary>
    internal static Tuple<bool, string> RemoveDiagramFlags(DiagramLayer diagramLayer, int flagType)
    {
      if (diagramLayer == null)
        return new Tuple<bool, string>(false, ExceptionAndWarningRes.FailedToRemoveFlagsMissingLayer);

      try
      {
        NetworkDiagramsService.RemoveDiagramFlags(Project.Current.GetID(), diagramLayer.URI, flagType);
        return new Tuple<bool, string>(true, string.Empty);
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        throw TranslateException(ex);
      }
    }

    /// <summary>
    /// Moves CompareNetworks onto the QueuedTask thread, where the synchronous service call is
    /// made.
    /// </summary>
    internal static Task<Tuple<bool, string, string>> CompareNetworksAsync(Layer previousLayer, Layer newLayer)
    {
      return QueuedTask.Run(() => CompareNetworks(previousLayer, newLayer));
    }

    /// <summary>
    /// The tuple holds status, error string and error info. A null newLayer yields false with empty
    /// strings. A null previousLayer is sent to the service as a null URI.
    /// </summary>
    internal static Tuple<bool, string, string> CompareNetworks(Layer previousLayer, Layer newLayer)
    {
      if (newLayer == null)
        return new Tuple<bool, string, string>(false, "", "");

      // Reference equality: the same instance on both sides returns true without a service call,
      // while two distinct Layer objects still go to the service.
      if (newLayer == previousLayer)
        return new Tuple<bool, string, string>(true, "", "");

      try
      {
        string errString;
        string errInfo;
        bool status;
        NetworkDiagramsService.CompareNetworks(Project.Current.GetID(), previousLayer?.URI, newLayer.URI, out errString, out errInfo, out status);
        return new Tuple<bool, string, string>(status, errString, errInfo);
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        throw TranslateException(ex);
      }
    }

    /// <summary>
    /// Resolves the layer's spatial reference on the QueuedTask thread by blocking on the async
    /// query with Result and parsing the returned XML with SpatialReferenceBuilder.FromXml. A null
    /// layer, or null or empty XML, gives a null reference.
    /// </summary>
    internal static Task<SpatialReference> GetDiagramLayerSpatialReference(DiagramLayer diagramLayer)
    {
      if (diagramLayer == null)
        return Task.FromResult<SpatialReference>(null);

      try
      {
        return QueuedTask.Run(() =>
        {
          var spatialReferenceXml = Current.QueryDiagramLayerSpatialReferenceAsync(Project.Current.GetID(), diagramLayer.URI, Progressor.None).Result;

          if (string.IsNullOrEmpty(spatialReferenceXml)) return null;

          return SpatialReferenceBuilder.FromXml(spatialReferenceXml);
        });
      }
      catch (Exception ex)
      {
        Trace.WriteLine(@"--- get diagram layer spatial reference failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- get diagram layer spatial reference failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.ErrorTitle_RetrieveSpatialReference, MessageType.Error);
      }

      return Task.FromResult<SpatialReference>(null);
    }

    /// <summary>
    /// Zooms the active map view to every diagram layer at any depth of the map's layer tree, since
    /// the flattened list includes nested layers; nothing happens when no map view is active.
    /// </summary>
    internal static void ZoomToDiagramLayers()
    {
      var mapView = MappingInternal.ActiveMapView;
      if (mapView != null)
      {
        var diagramLayers = mapView.Map.GetLayersAsFlattenedList().Safe().OfType<DiagramLayer>();
        mapView.GotoLayer(diagramLayers.ToArray());
      }
    }

    /// <summary>
    /// Runs ReplaceDiagramSubLayers on the QueuedTask thread, which the layer removal and layer
    /// creation inside it need.
    /// </summary>
    internal static Task ReplaceDiagramSubLayersAsync(DiagramLayer diagramLayer, string newDiagramName, bool isStored, bool allLayersMode)
    {
      return QueuedTask.Run(() => { ReplaceDiagramSubLayers(diagramLayer, newDiagramName, isStored, allLayersMode); });
    }

    /// <summary>
    /// Rebuilds the diagram layer from its own data connection. IsStored is updated and the old
    /// layer is removed; when a new diagram name is given, the connection is pointed at that
    /// diagram and the map is renamed. SetSubLayersMode is applied with the connection XML before
    /// the new layer is created and cleared right after, so the mode brackets only this creation.
    /// The mapping undo category is then cleared.
    /// </summary>
    internal static void ReplaceDiagramSubLayers(DiagramLayer diagramLayer, string newDiagramName, bool isStored, bool allLayersMode)
    {
      // A null layer, or a layer with no map, leaves nothing to replace.
      var map = diagramLayer?.Map;

      if (map == null)
        return;

      try
      {
        // The cast gives the diagram-specific connection whose IsStored and Diagram properties are
        // edited below. The same edited object is serialized for the service call and also used as
        // the source of the new layer, which is placed through an index of -1.
        var dataConnection = diagramLayer.GetDataConnection() as CIMNetworkDiagramDataConnection;

        //Update dataConnection with user input
        dataConnection.IsStored = isStored;

        // Stays empty when a new diagram name is given; otherwise it takes the old layer's name,
        // which is read from the layer object after it has been removed from the map.
        var layerName = "";
        //Remove the original DiagramLayer
        map.RemoveLayer(diagramLayer);

        if (String.IsNullOrEmpty(newDiagramName))
        {
          //Use the current diagram layer's name
          layerName = diagramLayer.Name;
        }
        else
        {
          //If a diagram different from the current layer was chosen, update dataConnection with it
          dataConnection.Diagram = newDiagramName;

          //Rename the map
          map.SetName(newDiagramName);
        }

        //Set SubLayersMode for the DGSubNodeLayers
        NetworkDiagramsService.SetSubLayersMode(Project.Current.GetID(), map.URI, dataConnection.ToXml(), allLayersMode);

        // Construct layer creation params
        var layerCreationParams = new LayerCreationParams(dataConnection)
          {
          MapMemberPosition = MapMemberPosition.Index, MapMemberIndex = -1, Name = layerName
        };

        // Create a new layer based on the new datasource
        LayerFactory.Instance.CreateLayer<Layer>(layerCreationParams, map);

        // Set SubLayersMode to false for all DGSubNodeLayers
        NetworkDiagramsService.ClearSubLayersMode(Project.Current.GetID(), map.URI);

        // Purge the undostack
        map.OperationManager.ClearUndoCategory(RibbonRes.Operation_Category_Mapping);
      }
      catch (Exception ex)
      {
        // Failures at any step are logged and shown; steps already done, such as removing the old
        // layer, are not undone here.
        Trace.WriteLine(@"--- replace diagram sub layers failed ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- replace diagram sub layers failed ---");

        NetworkDiagramsUtil.DisplayError(ex.Message, Properties.Resources.NetworkDiagrams_Caption, MessageType.Error);
      }
    }

    /// <summary>
    /// Returns the service's consistency verdict, and false on any exception, including the one a
    /// null layer raises inside the lambda, so false also covers "could not check".
    /// </summary>
    internal Task<bool> IsDiagramLayerConsistentAsync(DiagramLayer diagramLayer)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return NetworkDiagramsService.IsDiagramLayerConsistent(Project.Current.GetID(), diagramLayer.URI);
        }
        catch (Exception)
        {
          return false;
        }
      });
    }

    /// <summary>
    /// Builds the executor for the plug-in ID, invokes it at once and returns its task.
    /// </summary>
    internal static Task SetCurrentTool(string plugInID)
    {
      var commandExecutor = GetCommandExecutor(plugInID);
      var task = commandExecutor.Invoke();
      return task;
    }

    /// <summary>
    /// Prefers the framework executor for the plug-in ID. When ExecuteCommand returns null, the
    /// fallback runs the plug-in wrapper as an ICommand only if CanExecute allows it, and returns a
    /// completed task. The wrapper is looked up before the fallback so the closure captures it.
    /// </summary>
    internal static Func<Task> GetCommandExecutor(string plugInID)
    {
      var wrapper = FrameworkApplication.GetPlugInWrapper(plugInID, true);
      var executor = FrameworkApplication.ExecuteCommand(plugInID);
      executor = executor ?? (() =>
      {
        var command = wrapper as ICommand;
        if (command != null)
        {
          if (command.CanExecute(null))
            command.Execute(null);
        }

        return Task.CompletedTask;
      });

      // The returned delegate calls whichever executor was chosen, each time it is invoked.
      return () => executor();
    }

    #endregion

    #region INetworkDiagramsService -> async counterparts

    /// <summary>
    /// A null path throws immediately, before any work is queued. The service's template names are
    /// copied into a new list, and a null result becomes an empty list.
    /// </summary>
    internal Task<List<string>> QueryDiagramTemplatesAsync(string networkLayerPath, Progressor progressor)
    {
      if (networkLayerPath == null)
        throw new NoActiveNetworkException(ExceptionAndWarningRes.NoActiveNetwork);

      return QueuedTask.Run(() =>
      {
        try
        {
          var dgTemplates = NetworkDiagramsService.QueryDiagramTemplates(Project.Current.GetID(), networkLayerPath);
          return dgTemplates != null ? new List<string>(dgTemplates) : new List<string>();
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw TranslateException(ex);
        }
      }, progressor);
    }

    /// <summary>
    /// Runs the search with the cancelable progressor attached to the queued task; a COMException
    /// is translated before it fails the task.
    /// </summary>
    internal Task SearchDiagramsAsync(SERVICECONTRACTS.DGCriteria dgCriteria, CancelableProgressor cancelableProgressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDiagramsService.SearchDiagrams(Project.Current.GetID(), ref dgCriteria);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw TranslateException(ex);
        }
        return;
      }, cancelableProgressor);
    }

    /// <summary>
    /// True only when the service confirms ownership; any exception, including one from a null
    /// layer, yields false instead of failing the task.
    /// </summary>
    internal Task<bool> IsNetworkOwnerAsync(Layer layer, string username)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          if (NetworkDiagramsService.IsNetworkOwner(Project.Current.GetID(), layer.URI, username))
            return true;
          else
          {
            return false;
          }
        }
        catch (Exception)
        {
          return false;
        }
      });
    }

    /// <summary>
    /// The path list is copied to an array for the service. A null list fails the task with the raw
    /// exception, since only COMException goes through TranslateException.
    /// </summary>
    internal Task<SERVICECONTRACTS.DGContextInfo[]> QueryDiagramContextAsync(int projectID, List<string> layerPaths,
      bool checkLayersConsistency, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return NetworkDiagramsService.QueryDiagramContext(projectID, layerPaths.ToArray(), checkLayersConsistency);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw TranslateException(ex);
        }
      }, progressor);
    }

    /// <summary>
    /// Same pattern as QueryDiagramContextAsync, without the consistency check flag.
    /// </summary>
    internal Task<SERVICECONTRACTS.DGNetworkInfo[]> QueryNetworkContextAsync(int projectID, List<string> layerPaths, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return NetworkDiagramsService.QueryNetworkContext(projectID, layerPaths.ToArray());
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          throw TranslateException(ex);
        }
      }, progressor);
    }

    #endregion

    #region Subscription for events

    /// <summary>
    /// Does nothing while no context has been created.
    /// </summary>
    private void InitializeContext()
    {
      _networkDiagramContext?.Initialize();
    }

    /// <summary>
    /// Subscribing only while a token is null keeps repeated calls from adding duplicate handlers.
    /// Unsubscribing sets every token back to null, so a later subscribe registers the handlers
    /// again.
    /// </summary>
    private void ManageSubscriptionToProjectEvents(bool subscribe)
    {
      if (subscribe)
      {
        if (_onProjectOpenedToken == null)
          _onProjectOpenedToken = ProjectOpenedEvent.Subscribe(OnProjectOpened);
        if (_onProjectClosingToken == null)
          _onProjectClosingToken = ProjectClosingEvent.Subscribe(OnProjectClosing);
        if (_onProjectClosedToken == null)
          _onProjectClosedToken = ProjectClosedEvent.Subscribe(OnProjectClosed);
      }
      else
      {
        if (_onProjectOpenedToken != null)
          ProjectOpenedEvent.Unsubscribe(_onProjectOpenedToken);
        _onProjectOpenedToken = null;

        if (_onProjectClosingToken != null)
          ProjectClosingEvent.Unsubscribe(_onProjectClosingToken);
        _onProjectClosingToken = null;

        if (_onProjectClosedToken != null)
          ProjectClosedEvent.Unsubscribe(_onProjectClosedToken);
        _onProjectClosedToken = null;
      }
    }


    #endregion
  }
}
