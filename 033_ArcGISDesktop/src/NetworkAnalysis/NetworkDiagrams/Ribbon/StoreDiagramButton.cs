/*
 * Opens the StoreDiagram geoprocessing dialog with the active diagram layer's name filled in.
 * After a successful run, the callback locates the resulting diagram layer. It uses the active
 * diagram layer if the names match, or otherwise a layer in the single network diagram map that
 * contains that name. It then replaces that layer's sublayers using the tool's return value. Any
 * exception in that step is traced and shown to the user as an error.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Desktop.Core.Geoprocessing;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
  using LocalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
  using ArcGIS.Desktop.Mapping;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  
  internal class StoreDiagramButton : DiagramButtonBase
  {
    public StoreDiagramButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();
      var networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (networkDiagramContext == null)
        return;
      var tmpDiagramLayer = networkDiagramContext.ActiveDiagramLayer;
      if (tmpDiagramLayer == null)
        return;
      var tmpDiagramLayerName = tmpDiagramLayer.Name;

      var diagramLayerName = tmpDiagramLayerName;
      // The layer name is the only parameter filled in before the dialog opens.
      List<string> parameters = new List<string>() { diagramLayerName };

      // The callback receives the dialog's events but acts only on OnEndExecute; a canceled or
      // failed run changes nothing.
      Geoprocessing.OpenToolDialog("StoreDiagram" + "_nd", parameters.ToArray(), null, false, async (eventName, obj) =>
        {
          if (eventName == "OnEndExecute")
          {
            var gpResult = obj as IGPResult;
            if (gpResult.IsCanceled || gpResult.IsFailed)
              return;

            try
            {
              // Item3 of the first result parameter is read back as the layer name. The layer to
              // update is looked up from the tool's output, not from the name passed in.
              tmpDiagramLayerName = gpResult.Parameters.First().Item3;

              if (tmpDiagramLayerName == networkDiagramContext.ActiveDiagramLayer?.Name)
                tmpDiagramLayer = networkDiagramContext.ActiveDiagramLayer;
              else
              {
                var diagramLayer = NetworkDiagramsModule.MappingInternal.Maps
                  .Where(map => map.MapType == ArcGIS.Core.CIM.MapType.NetworkDiagram &&
                          map.FindLayers(tmpDiagramLayerName, true).Count > 0).Safe();
                // If no diagram map or more than one holds a layer with that name, the target is
                // ambiguous, so nothing is replaced.
                if (diagramLayer.Count() != 1)
                  return;
                var map = diagramLayer.First();
                tmpDiagramLayer = map.FindLayers(tmpDiagramLayerName, true)
                  .FirstOrDefault() as DiagramLayer;
              }
              if (tmpDiagramLayer == null)
                return;

              var diagram = NetworkDiagramsModule.NetworkDiagramContext?.GetDiagramByLayerPath(tmpDiagramLayer.URI);
              if (diagram == null)
                return;

              var resultMessage = gpResult.ReturnValue;
              // The tool's return value drives the rebuild of the layer's sublayers, which keeps
              // the diagram's current AllLayersMode.
              await NetworkDiagramsModule.ReplaceDiagramSubLayersAsync(tmpDiagramLayer, resultMessage, true, diagram.AllLayersMode);
            }
            catch (Exception ex)
            {
              Trace.WriteLine("--- store diagram failed ---");
              Trace.WriteLine(ex.Message);
              Trace.WriteLine("--- store diagram failed ---");

              NetworkDiagramsUtil.DisplayError(LocalResources.ExceptionAndWarningRes.CannotAddDiagramToMap,
                Resources.NetworkDiagrams_Caption);
            }
          }
        });
      return;
    }
  }
}
