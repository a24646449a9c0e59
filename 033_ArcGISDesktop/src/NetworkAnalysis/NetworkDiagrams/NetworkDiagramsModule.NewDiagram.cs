/*
 * Creates a network diagram by running the CreateDiagram geoprocessing tool, then opens the result
 * in a new diagram map. NewDiagram first gets the utility network layer URI and the diagram
 * template from the shared NetworkDiagramContext, and stops with an error dialog if either is
 * missing. The tool arguments depend on whether the diagram is built from trace locations or from
 * a circuit name. On success, the returned diagram name is used to create the map on the queued
 * task, then to run any creation post processes for the template and open the map view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  internal sealed partial class NetworkDiagramsModule : Module, INetworkDiagramsServiceSync, IProgressSync, IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
  {
    #region public method

    /// <summary>
    /// Most failures end in an error dialog and an early return rather than an exception for the
    /// caller; fromLocation takes precedence over circuitName when both are supplied.
    /// </summary>
    internal async Task NewDiagram(string circuitName, string diagramTemplateName, bool fromLocation)
    {
      var context = NetworkDiagramContext;
      if (context == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.NewDiagramTitle);
        return;
      }

      var layer = context.ActiveNetworkLayer;
      var unLayerURI = "";
      // With no active network layer, the URI can still come from the active diagram map, but only
      // when a circuit name was given and that map is a network diagram map; otherwise it stays
      // empty and the check below stops the method.
      if (layer == null && !NetworkDiagramsUtil.IsEmpty(circuitName))
      {
        if (MappingInternal.ActiveMapView?.Map?.MapType == MapType.NetworkDiagram)
          unLayerURI = Current.GetUNLayerURIFromActiveDiagramMap();
      }
      else if (layer != null)
      {
        unLayerURI = layer.URI;
      }

      if (NetworkDiagramsUtil.IsEmpty(unLayerURI))
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.NewDiagramTitle);
        return;
      }

      try
      {
        // An empty template name falls back to the context's active template, refreshing the
        // template list first when none is active; a given name instead becomes the new active
        // template.
        if (string.IsNullOrEmpty(diagramTemplateName))
        {
          if (NetworkDiagramsUtil.IsEmpty(context.ActiveDiagramTemplate))
            await context.RefreshDiagramTemplates();
          diagramTemplateName = context.ActiveDiagramTemplate;
        }
        else
        {
          context.ActiveDiagramTemplate = diagramTemplateName;
        }
      }
      catch (Exception e)
      {
        NetworkDiagramsUtil.DisplayError(e.Message, Resources.RetrieveDiagramTemplates);
        return;
      }

      // This can only be empty here when the fallback found no active template, even after
      // refreshing.
      if (string.IsNullOrEmpty(diagramTemplateName))
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramTemplate, Resources.NewDiagramTitle);
        return;
      }

      try
      {
        string diagramName = null;
        // Arguments are positional: the URI and template come first, and the empty entries keep
        // the trace and circuit keywords in their expected slots. For example, circuit "C1"
        // without fromLocation gives [uri, template, "",
        // DO_NOT_CREATE_DIAGRAM_FROM_TRACE_LOCATIONS, CREATE_DIAGRAM_FROM_CIRCUIT_NAME, "C1"].
        var toolParam = new List<string> { unLayerURI, diagramTemplateName };
        if (fromLocation)
        {
          toolParam.Add("");
          toolParam.Add("CREATE_DIAGRAM_FROM_TRACE_LOCATIONS");
        }
        else if (!NetworkDiagramsUtil.IsEmpty(circuitName))
        {
          toolParam.Add("");
          toolParam.Add("DO_NOT_CREATE_DIAGRAM_FROM_TRACE_LOCATIONS");
          toolParam.Add("CREATE_DIAGRAM_FROM_CIRCUIT_NAME");
          toolParam.Add(circuitName);
        }

        using (var progressorSource = new ProgressDialog(Resources.Progressor_GenerateNewDiagram, Resources.CancelingMessage, true))
        {
          using (var cps = new CancelableProgressorSource(progressorSource))
          {
            var env = NetworkDiagramsUtil.OverwriteOutput();
            var gpResult = await Geoprocessing.ExecuteToolAsync("CreateDiagram" + "_nd", toolParam.ToArray(), env, cps.Progressor, GPExecuteToolFlags.AddToHistory);
            // A null or canceled result leaves diagramName null, so nothing is opened below.
            if (gpResult != null && !gpResult.IsCanceled)
            {
              // An error code above 1 is treated as a failure even when IsFailed is false, and
              // only warnings and errors are shown in the message box.
              if (gpResult.IsFailed || gpResult.ErrorCode > 1)
              {
                Geoprocessing.ShowMessageBox(gpResult.Messages
                  .Where(msg => (msg.Type == GPMessageType.Warning) || (msg.Type == GPMessageType.Error)), Resources.NewDiagramTitle, GPMessageBoxStyle.Error);
              }
              else
              {
                //gp success returns the diagram name
                diagramName = gpResult.Values[1];
                if (gpResult.HasWarnings)
                {
                  string message = "";
                  // All warnings are joined into one notification, and each is followed by a
                  // newline.
                  foreach (var msg in gpResult.Messages.Where(msg => (msg.Type == GPMessageType.Warning)))
                  {
                    message += msg.Text + '\n';
                  }
                  FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification()
                  {
                    ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource,
                    Title = Resources.NewDiagramTitle,
                    Message = message
                  });
                }
              }
            }
          }
        }

        //open the diagram
        if (!string.IsNullOrWhiteSpace(diagramName))
        {
          using (var progressorSource = new ProgressDialog(Resources.Progressor_OpenDiagram, true))
          {
            using (var ps = new ProgressorSource(progressorSource))
            {
              Map newMap = null;

              await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
              {
                // The diagram map gets a unique name, the diagram, and the user's background color.
                newMap = MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.NetworkDiagram, false, Current.CreateUniqueDiagramMapName(diagramName));
                if (newMap != null)
                {
                  Current.AddDiagramToMap(newMap, unLayerURI, diagramName);
                  CIMMap mapDef = newMap.GetDefinition();
                  mapDef.BackgroundColor = CIMColor.GetColorObject(Settings.Default.DefaultBackgroundColor);
                  newMap.SetDefinition(mapDef);
                }
              }, ps.Progressor);

              if (newMap != null)
              {
                // The first diagram layer in the new map, if any, is marked as consistency-checked
                // and then passed to the post processes.
                var oldDiagramLayer = newMap.Layers?.FirstOrDefault(layer => NetworkDiagramsUtil.IsDiagramLayer(layer));
                if (oldDiagramLayer as IInternalDiagramLayer is IInternalDiagramLayer tempInternalDiagramLayer)
                  tempInternalDiagramLayer.SetLayersConsistencyChecked(true);

                //run all post processes
                var postProcesses = NetworkDiagramsModule.SearchPostProcesses("esri_networkdiagrams_creationPostProcess", diagramTemplateName);

                // Post processes registered for creation and this template run before the map view
                // is opened.
                if (!postProcesses.IsNullOrEmpty())
                  await NetworkDiagramsModule.PostProcess(oldDiagramLayer as DiagramLayer, diagramTemplateName, postProcesses);
                NetworkDiagramsModule.MappingInternal.OpenMapView(newMap.URI, MapViewingMode.Map);

              }
            }
          }
        }
      }
      catch (Exception e)
      {
        // Catches errors from the tool run, map creation and post processing; by this point the
        // progress dialogs have already been disposed by their using blocks.
        NetworkDiagramsUtil.DisplayError(e.Message, Resources.NewDiagramTitle);
      }
    }
    #endregion public method
  }
}
