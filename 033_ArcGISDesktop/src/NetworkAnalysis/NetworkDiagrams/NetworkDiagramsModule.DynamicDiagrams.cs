using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  internal sealed partial class NetworkDiagramsModule : Module
  {
    /// <summary>
    /// Create a new dynamic diagram.
    /// Depending on the fromLocation flag, opens a modal dialog box.
    /// </summary>
    /// <param name="diagramTemplateName">Name of the diagram template</param>
    internal static async Task NewDiagram(string diagramTemplateName, bool fromLocation = false, string circuitName = "")
    {
      // retrieve the pointer to the active map
      var geoMap = MappingInternal.ActiveMapView.Map;
      // create a unique diagram name for the network
      DiagramLayer diagramLayer = null;

      // With no circuit name, a unique name is generated only when the active template supports
      // display rules; otherwise an empty name is passed to NewDynamicDiagram.
      if (String.IsNullOrEmpty(circuitName))
      {
        var diagramUniqueName = NetworkDiagramContext.ActiveDiagramTemplateSupportsDisplayRules
            ? NetworkDiagramsUtil.FindUniqueDiagramName(geoMap, diagramTemplateName)
            : String.Empty;
        diagramLayer = await DynamicDiagramsUtil.NewDynamicDiagram(diagramTemplateName, String.Empty, diagramUniqueName);
      }
      else
      {
        // A circuit name is always made unique within the map, whatever the template supports.
        var userDiagramUniqueName = NetworkDiagramsUtil.FindUniqueDiagramName(geoMap, circuitName);
        diagramLayer = await DynamicDiagramsUtil.NewDynamicDiagram(diagramTemplateName, String.Empty, userDiagramUniqueName);
      }

      // A null layer means creation produced nothing, so the location step is skipped.
      if (diagramLayer is null) return;
      // the following should be only executed if the tool is ran from contents toolbar
      if (fromLocation && LocationPicker.Active)
      {
        // The diagram layer is passed twice, presumably in two parameter positions the location
        // tool expects. The polygon drawn in the location picker supplies the diagram location.
        var parameters = Geoprocessing.MakeValueArray(diagramLayer, MappingInternal.ActiveMapView, diagramLayer,
                                                      LocationPicker.PolygonGeometry, NetworkDiagramContext.GetParentNetworkLayer(diagramLayer));
        await ExecuteWithProgressSourceAsync(DynamicDiagramsUtil.DiagramLocationToolName, parameters);
      }
    }

    /// <summary>
    /// Overwrite a dynamic Diagram.
    /// </summary>
    /// <param name="selectionCount">Number of selected map features</param>
    /// <param name="geoMap">The current geo map</param>
    /// <param name="dynamicDiagram">Information on the active dynamic diagram</param>
    internal static async Task OverwriteDynamic(int selectionCount, Map geoMap, Diagram dynamicDiagram)
    {
      // The guards run in order: diagram, context, network, selection. Each shows its own error
      // and returns before any tool is started.
      if (null == dynamicDiagram)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagram, Resources.OverwriteDynamicTitle);
        return;
      }
      var diagramContext = NetworkDiagramContext;
      if (null == diagramContext)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.OverwriteDynamicTitle);
        return;
      }

      if (null == diagramContext.ActiveNetwork)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.OverwriteDynamicTitle);
        return;
      }

      // An empty map selection is only a warning, but the overwrite still does not run.
      if (selectionCount < 1)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoMapSelection, Resources.OverwriteDynamicTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return;
      }

      try
      {
        // Fetch the layer path from the diagram identifier.
        var layerPaths = diagramContext.GetDiagramLayerPath(dynamicDiagram.DiagramIdentifier);

        // First() throws when no layer path is found; the catch below turns that into an error
        // message.
        var layerPath = layerPaths.First();

        var parameters = new List<string> { layerPath, geoMap.URI };
        // The Progress dialog that will display the progressor, cancel button, and will block the UI while the tool is running.
        var progressTitle = Resources.Progressor_GenerateOverwriteDynamic;
        var progressCancel = Resources.CancelingMessage;

        // Create the message dialog and cancelable progressor source
        using (var progressDlg = new ProgressDialog(progressTitle, progressCancel, true))
        using (var cps = new CancelableProgressorSource(progressDlg))
        {
          // Run the tool
          var overwriteEnv = NetworkDiagramsUtil.OverwriteOutput();
          var result = await Geoprocessing.ExecuteToolAsync(string.Concat("OverwriteDiagram", "_nd"), parameters.ToArray(), overwriteEnv, cps.Progressor, GPExecuteToolFlags.AddToHistory);

          // A null result and a canceled run both return silently, with no message, no
          // post-process and no map refresh.
          if (null == result || result.IsCanceled) return;

          // ErrorCode above 1 is treated as failure even when IsFailed is false; codes 0 and 1
          // fall through to the warning check and the post-process.
          if (result.IsFailed || result.ErrorCode > 1)
          {
            //toast code when error code is 1825 
            int errorCode = result.Messages.Where(msg => msg.Type == GPMessageType.Error).Select(msg => msg.ErrorCode).FirstOrDefault(); //1825
            // Only the first error message's code is checked, so 1825 shows a toast only when it
            // is the first error; any other first code gets the blocking message box.
            if (errorCode == 1825)
            {
              string messageResults = "";
              // The toast lists every error message, one per line, not just the one that carried
              // 1825.
              foreach (IGPMessage igpMessage in result.Messages.Where(msg => msg.Type == GPMessageType.Error))
              {
                messageResults += igpMessage.Text + "\n";
              }
              Notification notification = new Notification();
              notification.ImageSource = Application.Current.Resources["Error_Toast48"] as System.Windows.Media.ImageSource;
              notification.Title = Resources.OverwriteDynamicTitle;
              notification.Message = messageResults;
              FrameworkApplication.AddNotification(notification);
              return;
            }
            // Something wrong, so display failure message and return.
            Geoprocessing.ShowMessageBox(result.ErrorMessages, Resources.OverwriteDynamicTitle, GPMessageBoxStyle.Error);
            return;
          }

          // Warnings do not stop the overwrite: the toast is shown and the post-process and map
          // refresh still run.
          if (result.HasWarnings)
          {
            //show toast notific with these results
            string messageResults = "";
            foreach (IGPMessage igpMessage in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
            {
              messageResults += igpMessage.Text + "\n";
            }
            Notification notification = new Notification();
            notification.ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource;
            notification.Title = Resources.OverwriteDynamicTitle;
            notification.Message = messageResults;
            FrameworkApplication.AddNotification(notification);
          }

          // Run post-process - stick info on the feature layer.
          var postProcessMethods = SearchPostProcesses("esri_networkdiagrams_overwritePostProcess", dynamicDiagram.DiagramTemplateName);
          // Post-processes registered for this template run only after the tool succeeded; the
          // layer is looked up by path, and the cast yields null if it is not a DiagramLayer.
          if (postProcessMethods.IsNullOrEmpty() == false)
          {
            await PostProcess(MappingInternal.GetLayer(layerPath) as DiagramLayer, dynamicDiagram.DiagramTemplateName, postProcessMethods);
          }

          // Refresh the maps.
          dynamicDiagram.RefreshMaps();
        }
      }
      catch (Exception e)
      {
        // Any exception from the lookup, the tool or a post-process is shown to the user. The maps
        // are then not refreshed.
        NetworkDiagramsUtil.DisplayError(e.Message, Resources.OverwriteDynamicTitle);
      }
    }

    /// <summary>
    /// Recalculate the diagram extent
    /// </summary>
    /// <returns>A <see cref="Task"/></returns>
    internal static async Task RecalculateDiagramExtent()
    {
      var diagramContext = NetworkDiagramContext;

      if (null == diagramContext)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.RecalculateDiagramExtentTitle);
        return;
      }
      var diagramLayer = diagramContext.ActiveDiagramLayer;

      if (null == diagramLayer)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.RecalculateDiagramExtentTitle);
        return;
      }
      MapViewInternal mapView = MappingInternal.ActiveMapView;
      if (null == mapView)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveMap, Resources.RecalculateDiagramExtentTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return;
      }
      
      // The Progress dialog that will display the progressor, cancel button, and will block the UI while the tool is running.
      var progressTitle = Resources.Progressor_RecalculateDiagramExtent;
      var progressCancel = Resources.CancelingMessage;

      // Create the message dialog and cancelable progressor source
      using (var progressDlg = new ProgressDialog(progressTitle, progressCancel, true))
      using (var cps = new CancelableProgressorSource(progressDlg))
      {
        try
        {
          // The progressor lets the user cancel; cancellation surfaces as
          // OperationCanceledException and ends the command silently.
          await Current.RecalculateDiagramExtentAsync(diagramLayer, mapView, cps.Progressor);
        }
        catch (OperationCanceledException)
        {
          return;
        }
        catch (Exception e)
        {
          // The trace lines bracket the message so that it stands out in the trace output; the
          // user also gets a dialog.
          Trace.WriteLine("--- recalculate diagram extent failed ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- recalculate diagram extent failed ---");
          NetworkDiagramsUtil.DisplayError(e.Message, Resources.RecalculateDiagramExtentTitle);
          return;
        }
      }
    }

    /// <summary>
    /// Recalculate containers geometries
    /// Deleted containers will be skipped
    /// </summary>
    /// <returns>A <see cref="Task"/></returns>
    internal static async Task RecalculateContainersGeometries()
    {
      var diagramContext = NetworkDiagramContext;

      if (null == diagramContext)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.RecalculateContainersGeometriesTitle);
        return;
      }
      var diagramLayer = diagramContext.ActiveDiagramLayer;

      if (null == diagramLayer)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.RecalculateContainersGeometriesTitle);
        return;
      }
      MapViewInternal mapView = MappingInternal.ActiveMapView;
      if (null == mapView)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveMap, Resources.RecalculateContainersGeometriesTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return;
      }

      // The Progress dialog that will display the progressor, cancel button, and will block the UI while the tool is running.
      var progressTitle = Resources.Progressor_RecalculateContainersGeometries;
      var progressCancel = Resources.CancelingMessage;

      // Create the message dialog and cancelable progressor source
      using (var progressDlg = new ProgressDialog(progressTitle, progressCancel, true))
      using (var cps = new CancelableProgressorSource(progressDlg))
      {
        try
        {
          // Cancellation is handled as in RecalculateDiagramExtent: it ends the command silently.
          await Current.RecalculateContainersGeometriesAsync(diagramLayer, mapView, cps.Progressor);
        }
        catch (OperationCanceledException)
        {
          return;
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- recalculate containers geometries failed ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- recalculate containers geometries failed ---");
          NetworkDiagramsUtil.DisplayError(e.Message, Resources.RecalculateContainersGeometriesTitle);
          return;
        }
      }
    }

    /// <summary>
    /// Recalculate edges geometries
    /// Deleted edges will be skipped
    /// </summary>
    /// <returns>A <see cref="Task"/></returns>
    internal static async Task RecalculateEdgesGeometries()
    {
      var diagramContext = NetworkDiagramContext;

      if (null == diagramContext)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.RecalculateEdgesGeometriesTitle);
        return;
      }
      var diagramLayer = diagramContext.ActiveDiagramLayer;

      if (null == diagramLayer)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramLayer, Resources.RecalculateEdgesGeometriesTitle);
        return;
      }
      MapViewInternal mapView = MappingInternal.ActiveMapView;
      if (null == mapView)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveMap, Resources.RecalculateEdgesGeometriesTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return;
      }

      // The Progress dialog that will display the progressor, cancel button, and will block the UI while the tool is running.
      var progressTitle = Resources.Progressor_RecalculateEdgesGeometries;
      var progressCancel = Resources.CancelingMessage;

      // Create the message dialog and cancelable progressor source
      using (var progressDlg = new ProgressDialog(progressTitle, progressCancel, true))
      using (var cps = new CancelableProgressorSource(progressDlg))
      {
        try
        {
          // Cancellation is handled as in RecalculateDiagramExtent: it ends the command silently.
          await Current.RecalculateEdgesGeometriesAsync(diagramLayer, mapView, cps.Progressor);
        }
        catch (OperationCanceledException)
        {
          return;
        }
        catch (Exception e)
        {
          Trace.WriteLine("--- recalculate edges geometries failed ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- recalculate edges geometries failed ---");
          NetworkDiagramsUtil.DisplayError(e.Message, Resources.RecalculateEdgesGeometriesTitle);
          return;
        }
      }
    }

    /// <summary>
    /// Apply the processType ('update diag_type_display_rule' or 'delete diagram') on the given diagrams
    /// </summary>
    /// <param name="processType"> the process type to apply (update type or delete) </param>
    /// <param name="layer"> the diagram layer to work with </param>
    /// <param name="diagrams"> the list of diagram to update/delete </param>
    /// <returns> true, if succeed</returns>
    internal static async Task<bool> ApplyOnDiagrams(DiagramProcessType processType, Layer layer, List<string> diagrams)
    {
      string errorTitle;
      string errorHeader;
      string progressTitle;
      string progressCancel;
      string gpToolName;
      switch (processType)
      {
        // Any process type other than Delete, including unknown values, falls back to the update
        // tool and update messages.
        case DiagramProcessType.Update:
        default:
          {
            errorTitle = Resources.ErrorTitle_UpdateDiagrams;
            errorHeader = Resources.ErrorHeader_UpdateDiagrams;
            _ = Resources.ErrorWarning_UpdateDiagrams;
            progressTitle = Resources.Progressor_UpdateDiagrams;
            progressCancel = Resources.Cancel_UpdateDiagrams;
            gpToolName = string.Concat("UpdateDiagram", "_nd");
            break;
          }
        case DiagramProcessType.Delete:
          {
            errorTitle = Resources.ErrorTitle_DeleteDiagrams;
            errorHeader = Resources.ErrorHeader_DeleteDiagrams;
            _ = Resources.ErrorWarning_DeleteDiagrams;
            progressTitle = Resources.Progressor_DeleteDiagrams;
            progressCancel = Resources.Cancel_DeleteDiagrams;
            gpToolName = string.Concat("DeleteDiagram", "_nd");
            break;
          }
      }
      // The checks on the diagram list and the context come after the switch because the error
      // title they display depends on the process type.
      if (NetworkDiagramsUtil.IsEmpty(diagrams))
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoDiagramToProcess, errorTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return false;
      }
      if (null == NetworkDiagramContext)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, errorTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
        return false;
      }
      bool succeeded = false;
      // layer is dereferenced here without a null check, so a null layer reaches the catch below
      // and is reported as a warning.
      var layerPath = layer.URI;
      try
      {
        var naToolParams = new List<string>();
        // <Param name="Input_Diagram_Layer" required="true">Layer</Param>
        naToolParams.Add(layerPath);
        // <Param name="Sublayer" required="false">String</Param>
        naToolParams.Add(string.Empty);
        var sbDiagrams = new StringBuilder();
        foreach (var diagram in diagrams)
        {
          // The separator is decided from the text built so far, so a whitespace-only first entry
          // is appended without a separator and the next entry then joins it with no ";" either.
          // For example, ["A","B"] gives "A;B", and ["", "B"] gives "B".
          if (string.IsNullOrWhiteSpace(sbDiagrams.ToString()))
            sbDiagrams.Append(diagram);
          else
            sbDiagrams.Append(@";" + diagram);
        }
        // The third tool parameter is the semicolon-separated list of diagram names; the empty
        // sublayer parameter before it keeps the positions the tool expects.
        naToolParams.Add(sbDiagrams.ToString());
        // INPUT ENVIRONMENTS
        // CONNECT PROGRESSOR ...
        // The Progress dialog that will display the progressor, cancel button, and will block the UI while the tool is running.
        // Create the message dialog and cancelable progressor source
        using (var progressDlg = new ProgressDialog(progressTitle, progressCancel, true))
        using (var cps = new CancelableProgressorSource(progressDlg))
        {
          // Run the tool
          var overwriteEnv = NetworkDiagramsUtil.OverwriteOutput();
          var result = await Geoprocessing.ExecuteToolAsync(gpToolName, naToolParams.ToArray(), overwriteEnv, cps.Progressor, GPExecuteToolFlags.AddToHistory);
          if (null == result || result.IsCanceled)
          {
            return false;
          }
          // Errors and warnings are both passed to the message box so that the full tool output
          // appears when the run fails.
          if (result.IsFailed || result.ErrorCode > 1)
          {
            Geoprocessing.ShowMessageBox(result.Messages.Where(msg => msg.Type is GPMessageType.Error or GPMessageType.Warning), errorHeader, GPMessageBoxStyle.Error, errorTitle);
            return false;
          }
          if (result.HasWarnings)
          {
            //show toast notific with these results
            string messageResults = "";
            foreach (IGPMessage igpMessage in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
            {
              messageResults += igpMessage.Text + "\n";
            }
            Notification notification = new Notification();
            notification.ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource;
            notification.Title = errorTitle;
            notification.Message = messageResults;
            FrameworkApplication.AddNotification(notification);
            // Unlike OverwriteDynamic, any warning makes this method report failure even though
            // the tool completed, so callers see false after a run that carries warnings.
            return false;
          }
          succeeded = true;
        }
      }
      catch (Exception exc)
      {
        // gpToolName is always assigned by the switch before the try, so it can be used in the
        // trace message.
        string eMsg = string.Format("--- Apply {0} on diagrams failed ---", gpToolName);
        Trace.WriteLine(eMsg);
        Trace.WriteLine(exc.Message);
        Trace.WriteLine(eMsg);
        NetworkDiagramsUtil.DisplayError(exc.Message, errorTitle, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
      }
      // This is true only when the tool ran with no failure, no cancel and no warnings.
      return succeeded;
    }
  }
}
