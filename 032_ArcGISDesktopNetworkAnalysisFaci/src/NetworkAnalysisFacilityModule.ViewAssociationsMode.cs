/*
 * Wraps utility-network association and containment operations for the module. Each service-backed
 * method runs its work on QueuedTask.Run and calls FacilityNetworkAnalystService; the COM-facing
 * ones pass COMException through Translate. Associations view mode keeps its state per map view in
 * the static EnabledAssociationsViews dictionary, keyed by viewer ID and map URI. Each entry
 * stores overlay graphic IDs, with -1 meaning not shown, together with the graphics strings.
 * Enabling always disables first, then draws through the service and records the IDs, while show,
 * hide and update work from those stored values. Container editing mode keeps its state per map
 * path in MapAndActiveContainer, and ResetMap removes that entry when it restores the view.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.NetworkAnalysis;
using E = ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using WPFControls = ArcGIS.Desktop.Framework.Controls;

using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class NetworkAnalysisFacilityModule : Module, IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
  {

    #region Public Methods- Associations
    
    /// <summary>
    /// Resolves the map's utility network layer with Singleton.GetUNLayer, falling back to
    /// FindUtilityNetworkLayer. It then asks the service for the selected line, which comes back
    /// through the ref argument, and for its devices, which come back as a two-dimensional object
    /// array. Each row of that array is unpacked into one DeviceMapFeature, and the line and device
    /// list are returned together as a Tuple.
    /// </summary>
    internal Task<Tuple<LineMapFeature, IEnumerable<DeviceMapFeature>>> GetLineInfoFromSelectionAsync(MapViewInternal view)
    {
      return QueuedTask.Run<Tuple<LineMapFeature, IEnumerable<DeviceMapFeature>>>(() => 
        {
          try
          {
            UtilityNetworkLayer unLayer = Singleton.GetUNLayer(view.Map);
            if (unLayer == null)
            {
              unLayer = FindUtilityNetworkLayer(view.Map);
            }

            LineMapFeature lineMapFeature = new LineMapFeature();
            // If neither lookup finds a layer, reading unLayer.URI throws a
            // NullReferenceException, which is not a COMException and so faults the returned task
            // without passing through Translate.
            var result = this.FacilityNetworkAnalystService.GetLineInfoFromSelection(Project.Current.GetID(), view.ViewerID, view.Map.URI, unLayer.URI, ref lineMapFeature);

            var devices = new List<DeviceMapFeature>();
            if (result != null)
            {
              // Length of a two-dimensional array counts every cell, so dividing by the 13 columns
              // gives the row count. For example, a 3 x 13 array has Length 39 and yields 3
              // devices. The column order 0 to 12 below must match what the service writes.
              for (int i = 0; i < result.Length / 13; i++)
              {
                DeviceMapFeature device = new DeviceMapFeature();
                // These casts unbox, so each cell must hold exactly the cast type (int, long, bool
                // or the given array type); any other boxed type throws InvalidCastException.
                device.layerID = (int)result[i, 0];
                device.layerName = result[i, 1].ToString();
                device.sourceID = (int)result[i, 2];
                device.subtype = (int)result[i, 3];
                device.assetType = (int)result[i, 4];
                // Column 5 goes through its string form, so it must be text that the Guid
                // constructor accepts, otherwise FormatException is thrown.
                device.globalID = new Guid(result[i, 5].ToString());
                device.OID = (long)result[i, 6];
                device.displayName = result[i, 7].ToString();
                device.isConnectedToFromPoint = (bool)result[i, 8];
                device.terminalNames = (string[])result[i, 9];
                device.terminalIDs = (int[])result[i, 10]; 
                device.terminalValidFlags = (short[])result[i, 11];
                device.isValid = (bool)result[i, 12];
                devices.Add(device);
              }
            }

            return new Tuple<LineMapFeature, IEnumerable<DeviceMapFeature>>(lineMapFeature, devices);
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            // Only COM failures are translated here; every other exception type reaches the
            // caller's await unchanged.
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Adds a controller when isUpdate is false and updates one when it is true. When the feature
    /// carries a layer name, the layer ID, layer name and display name are re-read from the
    /// controller feature found by global ID; otherwise zeros and empty strings are sent. The
    /// service result decides the return value: a nonzero result yields a new ControllerMapFeature,
    /// and 0 yields null.
    /// </summary>
    internal Task<ControllerMapFeature> ModifySourceAsync(ControllerMapFeature sourceFeature, bool isUpdate)
    {
      return QueuedTask.Run<ControllerMapFeature>(() =>
        {
          try
          {
            int layerID, oid;
            string displayName;

            string layerName = sourceFeature.layerName;
            if (!string.IsNullOrEmpty(layerName))
            {
              Inspector inspector = new Inspector();
              UtilityNetworkLayer unLayer = GetUNLayer(MappingInternal.ActiveMapView.Map);
              if (unLayer == null)
              {
                unLayer = FindUtilityNetworkLayer(MappingInternal.ActiveMapView.Map);
              }
              // Loads the controller-class feature with this global ID into the Inspector; its
              // feature layer then supplies the layer ID and name passed to the service.
              inspector.Load(unLayer, NetworkLayerHelper.FACILITY_CONTROLLER_CLASS_ID, sourceFeature.globalID);
              Layer layer = (Layer)inspector.FeatureLayer;
              layerID = layer.OIDValue;
              layerName = layer.Name;
              oid = (int)sourceFeature.OID;
              displayName = layer.UtilityNetworkLayerDefinition.GetFeatureDisplayName(inspector.Class.ID, inspector);
            }
            else
            {
              layerID = 0;
              layerName = string.Empty;
              oid = 0;
              displayName = string.Empty;
            }

            // The arrays stay null when there are no terminal configurations, and the count
            // argument below is then 0.
            int[] oids = null;
            int[] terminalIds = null;
            int[] sourceIds = null;
            if (sourceFeature.terminalConfigurations != null)
            {
              // The configurations are split into three parallel arrays that share one index. For
              // example, two configurations give arrays of length 2, where oids[1], terminalIds[1]
              // and sourceIds[1] together describe the second configuration.
              oids = new int[sourceFeature.terminalConfigurations.Length];
              terminalIds = new int[sourceFeature.terminalConfigurations.Length];
              sourceIds = new int[sourceFeature.terminalConfigurations.Length];
              for (int i = 0; i < sourceFeature.terminalConfigurations.Length; i++)
              {
                oids[i] = sourceFeature.terminalConfigurations[i].oid;
                terminalIds[i] = sourceFeature.terminalConfigurations[i].terminalID;
                sourceIds[i] = sourceFeature.terminalConfigurations[i].controllerSourceID;
              }
            }

            ControllerMapFeature controller;
            int result;
            if (isUpdate)
            {
              result = this.FacilityNetworkAnalystService.UpdateFacilityController(CurrentProjectID, layerName, layerID, sourceFeature.controllerSourceID,
                  sourceFeature.sourceType, sourceFeature.subtype, sourceFeature.controllerType,
                  sourceFeature.globalID, oid, displayName, (oids == null ? 0 : oids.Length), terminalIds, oids, sourceIds);
            }
            else
            {
              result = this.FacilityNetworkAnalystService.AddFacilityController(CurrentProjectID, layerName, layerID, sourceFeature.controllerSourceID,
                  sourceFeature.sourceType, sourceFeature.subtype, sourceFeature.controllerType,
                  sourceFeature.globalID, oid, displayName, (oids == null ? 0 : oids.Length), terminalIds, oids, sourceIds);
            }

            // A nonzero result is used as the controller source ID of the returned object. The
            // object copies the caller's type fields and terminal configurations, sets OID to 0,
            // and takes its display name from sourceFeature.Name, not from the name re-read above.
            if (result != 0)
            {
              controller = new ControllerMapFeature();
              controller.controllerSourceID = result;
              controller.sourceType = sourceFeature.sourceType;
              controller.subtype = sourceFeature.subtype;
              controller.controllerType = sourceFeature.controllerType;
              controller.globalID = sourceFeature.globalID;
              controller.OID = 0;
              controller.displayName = sourceFeature.Name;
              controller.terminalConfigurations = sourceFeature.terminalConfigurations;

              return controller;
            }
            else
            {
              return null;
            }
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Passes a terminal's path arrays to the service on the queued task. The lambda's true result
    /// only selects the value-returning QueuedTask.Run overload, and callers see it as a plain Task
    /// that completes or faults.
    /// </summary>
    internal Task ModifyTerminalPathsAsync(TerminalMapFeature feature, TerminalPathInfo path)
    {

      return QueuedTask.Run(() =>
        {
          try
          {

            this.FacilityNetworkAnalystService.ModifyTerminalPaths(CurrentProjectID, path.layerName, path.layerID, feature.terminalID,
                feature.displayName, path.totalCount, path.terminalIDs, path.OIDs, path.downstreamTerminalIDs, path.terminalSourceIDs);

            return true;
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Asks the service to connect the device's terminals to the line. The line and device are
    /// identified by their layer names and OIDs together with the device's source ID.
    /// </summary>
    internal Task ModifyTerminalConnectionsAsync(LineMapFeature lineFeature, DeviceMapFeature deviceFeature)
    {

      return QueuedTask.Run(() =>
        {
          try
          {
            this.FacilityNetworkAnalystService.ModifyTerminalConnections(CurrentProjectID, lineFeature.layerName, deviceFeature.layerName,
                deviceFeature.sourceID, lineFeature.OID, deviceFeature.OID, deviceFeature.terminalNames, deviceFeature.terminalIDs, 1);

            return true;
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Removes terminal connections between the device and the line. The line layer name comes from
    /// the first layer of the current map selection rather than from lineFeature.layerName. When
    /// the service returns a changed line feature, that feature's OID becomes the layer's new
    /// selection and the feature is returned; otherwise a new empty LineMapFeature is returned.
    /// </summary>
    internal Task<LineMapFeature> RemoveTerminalConnectionsAsync(LineMapFeature lineFeature, DeviceMapFeature deviceFeature)
    {

      return QueuedTask.Run<LineMapFeature>(() =>
        {
          try
          {
            // Takes the first element of the map's selected features without checking what
            // MoveNext returns. Keys.First() below then needs that element to hold at least one
            // layer, otherwise it throws InvalidOperationException.
            var selectEnum = MappingInternal.ActiveMapView.Map.SelectedFeatures.GetEnumerator();
            selectEnum.MoveNext();
            var selected = selectEnum.Current;

            string[] layerNames = new string[1];
            layerNames[0] = lineFeature.layerName;
            var currentlayer = selected.Keys.First() as BasicFeatureLayer;
            string lineLayerName = currentlayer.Name;
            LineMapFeature removedConnectiondLineFeature;
            this.FacilityNetworkAnalystService.RemoveTerminalConnections(CurrentProjectID, lineLayerName, deviceFeature.layerName, deviceFeature.sourceID,
                lineFeature.OID, deviceFeature.OID, deviceFeature.terminalNames, deviceFeature.terminalIDs, 1, out removedConnectiondLineFeature);
            if (removedConnectiondLineFeature != null)
            {
              selected.Clear();
              List<long> rowIDs = new List<long>();
              rowIDs.Add(removedConnectiondLineFeature.OID);
              // Selecting with an empty ObjectIDs list using the New method clears the layer's
              // selection before the next call selects only the changed line's OID.
              currentlayer.Select(new ArcGIS.Core.Data.QueryFilter() { ObjectIDs = new List<long>() }, SelectionCombinationMethod.New);
              long result = currentlayer.Select(new ArcGIS.Core.Data.QueryFilter() { ObjectIDs = rowIDs.ToArray() }, SelectionCombinationMethod.New).GetCount();
              selectEnum.MoveNext();
              selected = selectEnum.Current;
              selected[currentlayer] = new List<long>(selected[currentlayer].Concat(rowIDs));

              return removedConnectiondLineFeature;
            }

            return new LineMapFeature();
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Deletes a controller source. A minimal NetworkSourceCIM holding only the layer name and ID
    /// identifies the network source to the service; the remaining arguments identify the
    /// controller itself.
    /// </summary>
    internal Task DeleteSourceAsync(ControllerMapFeature sourceFeature)
    {
      return QueuedTask.Run(() =>
        {
          try
          {
            NetworkSourceCIM networkSource = new NetworkSourceCIM();
            networkSource.Name = sourceFeature.layerName;
            networkSource.ID = sourceFeature.layerID;

            this.FacilityNetworkAnalystService.DeleteSource(new NetworkSourceMapFeature(networkSource), CurrentProjectID, sourceFeature.controllerSourceID,
                  sourceFeature.sourceType, sourceFeature.globalID, (int)sourceFeature.OID, sourceFeature.displayName);

            return true;
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            throw Translate(e);
          }
        }
      );
    }

    /// <summary>
    /// Holds associations-view state per map view, keyed by (viewer ID, map URI), so two views of
    /// the same map keep separate overlays. Disabling calls Reset on an entry but leaves it in the
    /// dictionary, so a later enable updates the same object in place.
    /// </summary>
    private static Dictionary<Tuple<int, string>, AssociationsViewSettingsInfo> EnabledAssociationsViews { get; set; }

    /// <summary>
    /// Returns true only when an entry exists, is non-null and its InViewMode returns true. Any
    /// exception, such as one from a null dictionary, is logged and read as false.
    /// </summary>
    internal bool IsAssociationsViewModeEnabled(MapViewInternal mapView)
    {
      try
      {
        AssociationsViewSettingsInfo settings;
        var key = new Tuple<int, string>(mapView.ViewerID, mapView.MapURI);
        if (EnabledAssociationsViews.TryGetValue(key, out settings) &&
          settings != null && settings.InViewMode()) 
        {
          return true;
        }
      }

      catch (Exception e)
      {
        Trace.WriteLine("--- IsAssociationsViewModeEnabled exception ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- IsAssociationsViewModeEnabled exception ---");
      }
      return false;
    }

    /// <summary>
    /// Clears any previous graphics for the view, resolves the utility network layer and creates or
    /// refreshes the view's settings entry. It then projects the drawn extent into the layer's
    /// spatial reference and asks the service to draw the associations. On success it stores the
    /// overlay IDs and graphics, checks the button and shows a success toast with the count. When
    /// nothing is drawn it resets the entry and shows a warning toast that gives the reason.
    /// </summary>
    internal Task EnableViewAssociationsModeAsync(MapViewInternal mapView, ArcGIS.Core.Internal.CIM.EnvelopeN drawExtent, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // Waiting here ensures the old overlay graphics are removed before this entry's overlay
          // IDs are overwritten below.
          DisableViewAssociationsModeAsync(mapView, progressor).Wait();

          UtilityNetworkLayer unLayer = GetUNLayer(mapView.Map);
          if (unLayer == null)
          {
            unLayer = FindUtilityNetworkLayer(mapView.Map);
          }
          // A layer whose connection is broken is treated the same as a missing layer. The catch
          // block below then shows the message and leaves the mode off.
          if (unLayer == null || unLayer.ConnectionStatus == ConnectionStatus.Broken)
          {
            throw new NoUtilityNetworkLayerException("A utility network layer is needed for this operation.");
          }

          AssociationsViewSettingsInfo associationsViews;
          var key = new Tuple<int, string>(mapView.ViewerID, mapView.MapURI);
          // An existing entry is updated in place, so only its extent and layer path change and
          // its dictionary slot is kept.
          if (EnabledAssociationsViews.TryGetValue(key, out associationsViews))
          {
            associationsViews.ViewExtent = drawExtent;
            associationsViews.UtilityNetworkLayerPath = unLayer.URI;
          }
          else
          {
            associationsViews = new AssociationsViewSettingsInfo(mapView, unLayer.URI, drawExtent);
            EnabledAssociationsViews.Add(key, associationsViews);
          }

          // The drawn extent is projected from its own spatial reference into the layer's spatial
          // reference. Its corners are then copied into the WKSEnvelope form that DrawAssociations
          // takes.
          ArcGIS.Core.Geometry.Envelope envelope = CIMGeomertyHelper.ToCoreGeometry<ArcGIS.Core.Geometry.Envelope>(drawExtent);
          ArcGIS.Core.Geometry.SpatialReference layerSR = (unLayer as ArcGIS.Desktop.Mapping.Layer).GetSpatialReference();
          ArcGIS.Core.Geometry.ProjectionTransformation projection = ArcGIS.Core.Geometry.ProjectionTransformation.Create(envelope.SpatialReference, layerSR);
          ArcGIS.Core.Geometry.Envelope viewExtent = ArcGIS.Core.Geometry.GeometryEngine.Instance.ProjectEx(envelope, projection) as ArcGIS.Core.Geometry.Envelope;
          var inViewExtent = new WKSEnvelope()
          {
            XMin = viewExtent.XMin,
            YMin = viewExtent.YMin,
            XMax = viewExtent.XMax,
            YMax = viewExtent.YMax
          };
          
          int associations = 0;
          var settings = associationsViews.Settings;
          var enabledButton = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_View_Associations_Mode_Btn", true);
          // The button is unchecked before drawing and only checked again after a successful draw,
          // so the early return and any exception both leave it unchecked.
          enabledButton.Checked = false;

          string containmentGraphic = string.Empty;
          string attachmentGraphic = string.Empty;
          string connectivityGraphic = string.Empty;
          string boundingBoxGraphic = string.Empty;
          // settings and associations are passed by ref: the service may change the settings and
          // writes the number of associations. The four strings come back holding the graphics
          // that ShowUtilityNetworkAssociationGraphicsAsync later re-adds.
          var graphicIDs = FacilityNetworkAnalystService.DrawAssociations(CurrentProjectID, mapView.ViewerID, unLayer.URI, inViewExtent, ref settings, ref associations, ref containmentGraphic, ref connectivityGraphic, ref attachmentGraphic, ref boundingBoxGraphic); 
          
          Notification nb = new Notification();
          nb.Title = Properties.Resources.EnableAssocationsViewToastCaption;

          // The ID positions are fixed by the service. Index 0 is connectivity, 1 is containment
          // and 2 is attachments. Index 3 is the view-extent box, read only when includeViewExtent
          // is set and a fourth ID exists.
          if (graphicIDs != null && graphicIDs.Count() > 0)
          {
            associationsViews.ConnectivityOverlayGraphicID = graphicIDs[0]; 
            associationsViews.ContainmentOverlayGraphicID =  graphicIDs[1];            
            associationsViews.AttachmentsOverlayGraphicID =  graphicIDs[2];

            associationsViews.ContainmentGraphic = containmentGraphic;
            associationsViews.ConnectivityGraphic = connectivityGraphic;
            associationsViews.AttachmentGraphic = attachmentGraphic;
            associationsViews.BoundingBoxGraphic = boundingBoxGraphic;                

            if (associationsViews.Settings.includeViewExtent && graphicIDs.Count() > 3)
            {
              associationsViews.ViewExtentOverlayGraphicID = graphicIDs[3];
            }
          }
          else
          {
            associationsViews.Reset();

            nb.ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource;
            // An associations count of -1 selects the maximum-count-exceeded message; any other
            // count with no graphics selects the no-associations message.
            if (associations == -1)
            {
              nb.Message = Properties.Resources.EnableAssocationsViewToastMessageMaxCountExceeded;
            }
            else
            {
              nb.Message = Properties.Resources.EnableAssocationsViewToastMessageNoAssociations;
            }
            FrameworkApplication.AddNotification(nb);
            // Returning here skips checking the button again, so the toast is the only result of a
            // draw that found nothing.
            return;
          }

          enabledButton.Checked = true;

          nb.ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource;

          string message = Properties.Resources.EnableAssocationsViewToastMessageSuccess;
          
          // The count is appended straight after the resource text with no separator added. For
          // example, a count of 42 adds "42" at the end of the message.
          message += associations.ToString();
          nb.Message = message;
          FrameworkApplication.AddNotification(nb);
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- EnableViewAssociationsModeAsync exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- EnableViewAssociationsModeAsync exception ---");

          // On failure, any graphics already drawn are cleared, the error is shown in a message
          // box and the button is unchecked.
          DisableViewAssociationsModeAsync(mapView, progressor);
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(e.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);         
          var plugIn = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_View_Associations_Mode_Btn", true);
          if (plugIn != null)
            plugIn.Checked = false;
        }
      },
      progressor);
    }

    /// <summary>
    /// Does nothing unless IsAssociationsViewModeEnabled reports the view as in associations mode.
    /// Otherwise it removes each overlay whose stored ID is above -1 and then resets the entry. The
    /// finally block unchecks the button in every case, including the early return.
    /// </summary>
    internal Task DisableViewAssociationsModeAsync(MapViewInternal mapView, Progressor progressor)
    {
      return QueuedTask.Run(async () =>
      {
        try
        {
          if (!IsAssociationsViewModeEnabled(mapView))
            return;

          var key = new Tuple<int, string>(mapView.ViewerID, mapView.MapURI);
          AssociationsViewSettingsInfo associationsViews;
          if (EnabledAssociationsViews.TryGetValue(key, out associationsViews))
          {
            // The four removals are awaited one after another, so Reset runs only after all of
            // them have finished.
            if (associationsViews.ViewExtentOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(associationsViews.ViewExtentOverlayGraphicID);
            }
            if (associationsViews.ConnectivityOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(associationsViews.ConnectivityOverlayGraphicID);
            }
            if (associationsViews.AttachmentsOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(associationsViews.AttachmentsOverlayGraphicID);
            }
            if (associationsViews.ContainmentOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(associationsViews.ContainmentOverlayGraphicID);
            }
            associationsViews.Reset();

          }
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- DisableViewAssociationsModeAsync exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- DisableViewAssociationsModeAsync exception ---");
        }
        finally
        {
          var plugIn = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_View_Associations_Mode_Btn", true);
          if (plugIn != null)
            plugIn.Checked = false;
        }
      },
      progressor);
    }

    /// <summary>
    /// Fetches the layer's three association symbols from the service as strings and deserializes
    /// them into CIM symbol references. If no utility network layer is found, an empty
    /// AssociationSymbols is returned. On any exception, which is logged, the object is returned
    /// with whatever symbols were set before the failure.
    /// </summary>
    internal Task<AssociationSymbols> GetUtilityNetworkAssociatSymbolsAsync()
    {
      return QueuedTask.Run<AssociationSymbols>(() =>
      {
        AssociationSymbols associatSymbols = new AssociationSymbols();
        try
        {
          Map map = MappingInternal.ActiveMapView.Map;

          UtilityNetworkLayer unLayer = GetUNLayer(map);
          if (unLayer == null)
          {
            unLayer = FindUtilityNetworkLayer(map);
          }
          if (unLayer == null)
          {
            return associatSymbols;
          }

          string containmentSymbol = string.Empty;
          string connectivitySymbol = string.Empty;
          string attachmentSymbol = string.Empty;

          this.FacilityNetworkAnalystService.GetUtilityNetworkAssociationSymbols(CurrentProjectID, map.URI, unLayer.URI,
            ref containmentSymbol, ref connectivitySymbol, ref attachmentSymbol);

          // The as cast yields null whenever the deserialized object is not a CIMSymbolReference,
          // so that symbol is simply left unset.
          associatSymbols.StructuralAttachmentSymbol = XmlUtil.DeserializeCIMObject(attachmentSymbol) as CIMSymbolReference;
          associatSymbols.ConnectivitySymbol = XmlUtil.DeserializeCIMObject(connectivitySymbol) as CIMSymbolReference;
          associatSymbols.ContainmentSymbol = XmlUtil.DeserializeCIMObject(containmentSymbol) as CIMSymbolReference;
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- GetUtilityNetworkAssociatSymbolsAsync exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- GetUtilityNetworkAssociatSymbolsAsync exception ---");
        }

        return associatSymbols;
      }
      );
    }

    /// <summary>
    /// Serializes each symbol to a string, sending an empty string for any null symbol, and stores
    /// the strings through the service. It then redraws the view-mode graphics with the new
    /// symbols. The outer run returns the inner redraw Task, typed as Task&lt;Task&gt;, so awaiting
    /// the returned Task finishes when the redraw task has been obtained, not when the redraw
    /// completes.
    /// </summary>
    internal Task SetUtilityNetworkAssociatSymbolsAsync(AssociationSymbols associationSymbols)
    {
      return QueuedTask.Run<Task>(() =>
        {
          try
          {
            Map map = MappingInternal.ActiveMapView.Map;
            UtilityNetworkLayer unLayer = GetUNLayer(map);
            if (unLayer == null)
            {
              unLayer = FindUtilityNetworkLayer(map);
            }
            if (unLayer == null)
            {
              // Task.FromResult(0) supplies an already completed Task for the paths that have
              // nothing left to do.
              return Task.FromResult(0);
            }
          
            string containmentSymbol = string.Empty;
            if (associationSymbols.ContainmentSymbol != null)
            {
              containmentSymbol = XmlUtil.SerializeCartoXObject(associationSymbols.ContainmentSymbol);
            }

            string connectivitySymbol = string.Empty;
            if (associationSymbols.ConnectivitySymbol != null)
            {
              connectivitySymbol = XmlUtil.SerializeCartoXObject(associationSymbols.ConnectivitySymbol);
            }

            string attachmentSymbol = string.Empty;
            if (associationSymbols.StructuralAttachmentSymbol != null)
            {
              attachmentSymbol = XmlUtil.SerializeCartoXObject(associationSymbols.StructuralAttachmentSymbol);
            }

            this.FacilityNetworkAnalystService.SetUtilityNetworkAssociationSymbols(CurrentProjectID, map.URI, unLayer.URI,
                containmentSymbol, connectivitySymbol, attachmentSymbol, false);

            // Only the active map view is redrawn; other views in associations mode keep their
            // previous symbols.
            return UpdateViewAssociationsModeGraphicsAsync(MappingInternal.ActiveMapView, associationSymbols);
          }
          catch (Exception e)
          {
            Trace.WriteLine("--- GetUtilityNetworkAssociatSymbolsAsync exception ---");
            Trace.WriteLine(e.Message);
            Trace.WriteLine("--- GetUtilityNetworkAssociatSymbolsAsync exception ---");
          }

          return Task.FromResult(0);
        }
      );
    }

    /// <summary>
    /// Runs only when the view is in associations mode. It clears the current overlays and re-adds
    /// the connectivity, containment and attachment overlays over the stored view extent. Each
    /// overlay uses the supplied symbol or, if that symbol is missing, a default from SymbolHelper.
    /// A 100 x 100 picture of each symbol at 96 DPI is stored in the entry. The view-extent overlay
    /// is not redrawn here.
    /// </summary>
    internal Task UpdateViewAssociationsModeGraphicsAsync(MapViewInternal mapView, AssociationSymbols associationSymbols)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          if (IsAssociationsViewModeEnabled(mapView))
          {
            // Disabling unchecks the button and resets the entry, but keeps the entry in the
            // dictionary, so the lookup below still finds it; the button is checked again at the
            // end.
            DisableViewAssociationsModeAsync(mapView, null).Wait();

            AssociationsViewSettingsInfo associationsViews;
            var key = new Tuple<int, string>(mapView.ViewerID, mapView.MapURI);
            if (EnabledAssociationsViews.TryGetValue(key, out associationsViews))
            {
              ArcGIS.Core.Geometry.Envelope envelope = CIMGeomertyHelper.ToCoreGeometry<ArcGIS.Core.Geometry.Envelope>(associationsViews.ViewExtent);

              int width = 100;
              int height = 100;

              // connectivity
              CIMSymbol connectivitySymbol;
              if (associationSymbols != null && associationSymbols.ConnectivitySymbol != null)
              {
                connectivitySymbol = associationSymbols.ConnectivitySymbol.Symbol;
              }
              else
              {
                connectivitySymbol = SymbolHelper.PreviousUtilityNetworkConnectivityAssociationSymbol_GetSymbol();
              }

              // The layer is found again from the path stored in the entry's own map view. If the
              // layer is no longer found, unLayer is null and the resulting exception is logged by
              // the catch below.
              UtilityNetworkLayer unLayer = associationsViews.MapView.Map.FindLayer(associationsViews.UtilityNetworkLayerPath, true) as UtilityNetworkLayer;
              // The replacer turns the chosen symbol into the final one. The overlay and the
              // stored picture both use that same result, so they match.
              var completeConnectivitySymbol = unLayer.UtilityNetworkSymbolReplacer.ReplaceConnectivityAssociationSymbol(connectivitySymbol);
              associationsViews.ConnectivityOverlayGraphicID = mapView.AddOverlayGraphic((envelope as ArcGIS.Core.Geometry.Geometry).ToCIMGeometry(), completeConnectivitySymbol, 1, 1);
              associationsViews.ConnectivityGraphic = SymbolHelper.GetPictureFromSymbol(completeConnectivitySymbol, width, height, 96.0);

              // contain
              CIMSymbol containmentSymbol;
              if (associationSymbols != null && associationSymbols.ContainmentSymbol != null)
              {
                containmentSymbol = associationSymbols.ContainmentSymbol.Symbol;
              }
              else
              {
                containmentSymbol = SymbolHelper.PreviousUtilityNetworkContainmentAssociationSymbol_GetSymbol();
              }
              var completeContainmentSymbol = unLayer.UtilityNetworkSymbolReplacer.ReplaceContainmentAssociationSymbol(containmentSymbol);
              associationsViews.ContainmentOverlayGraphicID = mapView.AddOverlayGraphic((envelope as ArcGIS.Core.Geometry.Geometry).ToCIMGeometry(), completeContainmentSymbol);
              associationsViews.ContainmentGraphic = SymbolHelper.GetPictureFromSymbol(completeContainmentSymbol, width, height, 96.0);

              // attach
              CIMSymbol attachmentSymbol;
              if (associationSymbols != null && associationSymbols.StructuralAttachmentSymbol != null)
              {
                attachmentSymbol = associationSymbols.StructuralAttachmentSymbol.Symbol;
              }
              else
              {
                attachmentSymbol = SymbolHelper.UtilityNetworkAttachmentAssociationSymbol_GetSymbol();
              }
              var completeAttachmentSymbol = unLayer.UtilityNetworkSymbolReplacer.ReplaceStructuralAttachmentAssociationSymbol(attachmentSymbol);
              associationsViews.AttachmentsOverlayGraphicID = mapView.AddOverlayGraphic((envelope as ArcGIS.Core.Geometry.Geometry).ToCIMGeometry(), completeAttachmentSymbol);
              associationsViews.AttachmentGraphic = SymbolHelper.GetPictureFromSymbol(completeAttachmentSymbol, width, height, 96.0);

              var enabledButton = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_View_Associations_Mode_Btn", true);
              if (enabledButton != null)
                enabledButton.Checked = true;
            }
          }
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- UpdateViewAssociationsModeGraphicsAsync exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- UpdateViewAssociationsModeGraphicsAsync exception ---");
        }
      }
      );
    }

    /// <summary>
    /// Toggles each of the four overlays of the active view from the stored graphics. A requested
    /// overlay is added only when its graphic is non-empty and its ID is -1. An unrequested overlay
    /// is removed when shown, and its ID goes back to -1. Repeating a call with the same flags
    /// therefore changes nothing.
    /// </summary>
    internal Task ShowUtilityNetworkAssociationGraphicsAsync(bool includeContainment, bool includeConnectivity, bool includeAttachments, bool includeBoundingBox)
    {
      return QueuedTask.Run(async () =>
      {
        try
        {
          var mapView = MappingInternal.ActiveMapView;
          if (!IsAssociationsViewModeEnabled(mapView))
            return;

          var key = new Tuple<int, string>(mapView.ViewerID, mapView.MapURI);
          AssociationsViewSettingsInfo settings;
          if (EnabledAssociationsViews.TryGetValue(key, out settings)) 
          {
            // The -1 checks keep an overlay from being added twice; the removal branches set the
            // ID back to -1 so it is not removed twice.
            if (includeContainment && !string.IsNullOrEmpty(settings.ContainmentGraphic) && settings.ContainmentOverlayGraphicID == -1)
            {
              settings.ContainmentOverlayGraphicID = await mapView.AddOverlayGraphicAsync(settings.ContainmentGraphic, false);
            }
            else if (!includeContainment && settings.ContainmentOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(settings.ContainmentOverlayGraphicID);
              settings.ContainmentOverlayGraphicID = -1;
            }

            if (includeBoundingBox && !string.IsNullOrEmpty(settings.BoundingBoxGraphic) && settings.ViewExtentOverlayGraphicID == -1)
            {
              settings.ViewExtentOverlayGraphicID = await mapView.AddOverlayGraphicAsync(settings.BoundingBoxGraphic, false);
            }
            else if (!includeBoundingBox && settings.ViewExtentOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(settings.ViewExtentOverlayGraphicID);
              settings.ViewExtentOverlayGraphicID = -1;
            }

            if (includeConnectivity && !string.IsNullOrEmpty(settings.ConnectivityGraphic) && settings.ConnectivityOverlayGraphicID == -1)
            {
              settings.ConnectivityOverlayGraphicID = await mapView.AddOverlayGraphicAsync(settings.ConnectivityGraphic, false);
            }
            else if (!includeConnectivity && settings.ConnectivityOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(settings.ConnectivityOverlayGraphicID);
              settings.ConnectivityOverlayGraphicID = -1;
            }

            if (includeAttachments && !string.IsNullOrEmpty(settings.AttachmentGraphic) && settings.AttachmentsOverlayGraphicID == -1)
            {
              settings.AttachmentsOverlayGraphicID = await mapView.AddOverlayGraphicAsync(settings.AttachmentGraphic, false);
            }
            else if (!includeAttachments && settings.AttachmentsOverlayGraphicID > -1)
            {
              await mapView.RemoveOverlayGraphicAsync(settings.AttachmentsOverlayGraphicID);
              settings.AttachmentsOverlayGraphicID = -1;
            }   
          }
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- ShowUtilityNetworkAssociationGraphicsAsync exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- ShowUtilityNetworkAssociationGraphicsAsync exception ---");
        }
      }
      );
    }

    #endregion Public Methods- Associations

    #region Public Methods- Containment

    // Map and Active Container
    private static Dictionary<string, ContainmentViewSettings> MapAndActiveContainer { get; set; }

    /// <summary>
    /// Restores a map view to its state before a container was made active. It resets the extent
    /// and scale, removes the container overlay, drops the map's entry from MapAndActiveContainer,
    /// and reapplies the original display-filter setting to the utility network feature layers. It
    /// returns without changes when no container is set or when the view shows a different map,
    /// using a case-insensitive URI comparison.
    /// </summary>
    private void ResetMap(MapViewInternal mapView, ContainmentViewSettings mapSettings)
    {
      try
      {
        if (!mapSettings.ActiveContainerSet())
        {
          return;
        }

        if (string.Compare(mapView.Map.URI, mapSettings.MapURI, true) != 0)
        {
          return;
        }

        // The extent is applied again after the scale, so the final extent is the stored original
        // one.
        mapView.Extent = mapSettings.OriginalExtent;
        mapView.MapScale = mapSettings.OriginalMapScale;
        mapView.Extent = mapSettings.OriginalExtent;
        if (mapSettings.OverlayGraphicID > -1)
        {
          mapView.RemoveOverlayGraphicAsync(mapSettings.OverlayGraphicID).Wait();
        }
        // Removing the entry ends container editing mode for the map, because
        // IsContainerEditingModeEnabled only checks whether this key exists.
        MapAndActiveContainer.Remove(mapSettings.MapURI);

        Layer layer = mapView.Map.FindLayer(mapSettings.UtilityNetworkLayerPath, true);
        if (layer != null)
        {
          // The original display-filter flag is reapplied to every feature layer path the service
          // lists under the utility network layer; if that layer is no longer found, the filters
          // are left as they are.
          string[] utilityNetworkFeatureLayerPaths = FacilityNetworkAnalystService.GetUtilityNetworkFeatureLayerPaths(Project.Current.GetID(), mapView.Map.URI, layer.URI, true, false);

          FacilityNetworkAnalystService.SetUtilityNetworkDisplayFilters(Project.Current.GetID(), mapSettings.MapURI, mapSettings.OriginalDisplayFilterEnabled, utilityNetworkFeatureLayerPaths);
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- ResetActiveContainer exception ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- ResetActiveContainer exception ---");
      }
    }

    /// <summary>
    /// Resets the map through ResetMap, then resets the context's container edit mode, deactivates
    /// the active-container state and unchecks the button. Every view of the map looks up the same
    /// entry under the map path, so the loop stops after the first view that finds one.
    /// </summary>
    internal Task DisableContainerEditingMode(string mapPath, Progressor progressor)
    {
      return QueuedTask.Run(async () =>
      {
        try
        {
          var map = MappingInternal.FindMap(mapPath);
          foreach (var view in MappingInternal.GetMapViews(map))
          {
            ContainmentViewSettings mapSettings;
            if (MapAndActiveContainer.TryGetValue(mapPath, out mapSettings)) 
            {
              ResetMap(view, mapSettings);
              break;                            
            }
          }

          await _networkAnalysisFacilityContext.ResetContainerEditMode(map);

          FrameworkApplication.State.Deactivate("esri_networkanalysis_utility_active_container_state");

          var plugIn = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_Container_EditMode_Btn", true);
          plugIn.Checked = false;                    
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- DisableContainerEditingMode exception ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- DisableContainerEditingMode exception ---");
        }
      },
      progressor);
    }

    internal bool IsContainerEditingModeEnabled(string mapPath)
    {
      try
      {
        ContainmentViewSettings settings;
        // Container editing mode counts as enabled whenever an entry exists for the map path. Any
        // exception is logged and read as false.
        return MapAndActiveContainer.TryGetValue(mapPath, out settings);
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- IsContainerEditingModeEnabled exception ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- IsContainerEditingModeEnabled exception ---");
      }

      return false;
    }

    /// <summary>
    /// Returns the stored container for the map path. A missing entry, or a failed lookup that is
    /// logged, gives a new empty AssociatedMapFeature instead of null.
    /// </summary>
    internal AssociatedMapFeature GetActiveContainer(string mapPath)
    {
      try 
      { 
        ContainmentViewSettings settings;
        if (MapAndActiveContainer.TryGetValue(mapPath, out settings))
        {
          return settings.Container;
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- GetActiveContainer exception ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- GetActiveContainer exception ---");
      }

      return new AssociatedMapFeature();
    }   
    #endregion Public Methods- Containment
  }
}
