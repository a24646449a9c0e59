using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Dynamic diagrams: made by the create diagram tool on a network, opened in a diagram map of their
  /// own, not stored until the user stores them.
  /// </summary>
  internal static class DynamicDiagramsUtil
  {
    /// <summary>The tool that places a new diagram by a polygon drawn on the network map (LocationPicker).</summary>
    internal const string DiagramLocationToolName = "SetDiagramLocation" + "_nd";

    /// <summary>
    /// Creates a diagram of the template (the active one when none is given) on the network layer
    /// (the active one when the path is empty), named diagramName (the tool names it when empty),
    /// opens it in a new diagram map and returns its diagram layer. Each failure is shown and gives null.
    /// </summary>
    internal static async Task<DiagramLayer> NewDynamicDiagram(string diagramTemplateName, string networkLayerPath, string diagramName)
    {
      var context = NetworkDiagramsModule.NetworkDiagramContext;
      if (context == null)
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.NewDiagramTitle);
        return null;
      }
      if (string.IsNullOrEmpty(networkLayerPath))
        networkLayerPath = context.ActiveNetworkLayer?.URI;
      if (string.IsNullOrEmpty(networkLayerPath))
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.NewDiagramTitle);
        return null;
      }

      try
      {
        if (string.IsNullOrEmpty(diagramTemplateName))
        {
          if (string.IsNullOrEmpty(context.ActiveDiagramTemplate))
            await context.RefreshDiagramTemplates();
          diagramTemplateName = context.ActiveDiagramTemplate;
        }
      }
      catch (Exception e)
      {
        NetworkDiagramsUtil.DisplayError(e.Message, Resources.RetrieveDiagramTemplates);
        return null;
      }
      if (string.IsNullOrEmpty(diagramTemplateName))
      {
        NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveDiagramTemplate, Resources.NewDiagramTitle);
        return null;
      }

      try
      {
        // The third place, left empty by the other create diagram calls, takes the diagram's name.
        var result = await NetworkDiagramsModule.ExecuteWithProgressSourceAsync("CreateDiagram" + "_nd",
          new[] { networkLayerPath, diagramTemplateName, diagramName ?? string.Empty });
        // The tool returns the created diagram's name second.
        var createdName = result?.Values.ElementAtOrDefault(1);
        if (string.IsNullOrWhiteSpace(createdName))
          return null;

        Map newMap = null;
        await QueuedTask.Run(() =>
        {
          newMap = NetworkDiagramsModule.MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.NetworkDiagram, false, NetworkDiagramsModule.Current.CreateUniqueDiagramMapName(createdName));
          if (newMap != null)
            NetworkDiagramsModule.Current.AddDiagramToMap(newMap, networkLayerPath, createdName);
        });
        if (newMap == null)
          return null;

        NetworkDiagramsModule.MappingInternal.OpenMapView(newMap.URI, MapViewingMode.Map);
        return newMap.Layers?.OfType<DiagramLayer>().FirstOrDefault();
      }
      catch (Exception e)
      {
        NetworkDiagramsUtil.DisplayError(e.Message, Resources.NewDiagramTitle);
        return null;
      }
    }
  }
}
