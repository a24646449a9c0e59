/*
 * Exposes an assistant function that connects related instances in the active link chart through
 * KnowledgeGraphModule.ConnectLinkChartMapAsync, returning localized success or error results.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [Description("Use to perform actions in the link chart of a knowledge graph service.")]
  internal class LinkChartAssistantExtension : AIAssistantExtension
  {
    [AIAssistantFunction]
    [Description("Connect the related instances in the link chart.")]
    public static async Task<AIFunctionResult> ConnectLinkChart()
    {
      try
      {
        var currentActivePane = FrameworkApplication.Panes.ActivePane as MapPaneViewModel;
        // Fails early with a specific error unless the active pane is a map pane showing a link
        // chart.
        if (currentActivePane == null || currentActivePane.MapView.Map.MapType != ArcGIS.Core.CIM.MapType.LinkChart)
        {
          return new AIFunctionError(Properties.Resources.AI_ErrorMessage_ActiveViewNotLinkChart, Properties.Resources.LinkChart);
        }

        await KnowledgeGraphModule.ConnectLinkChartMapAsync();
        return new AIFunctionResult(Properties.Resources.AI_ErrorMessage_ConnectSuccess);
      }
      catch (System.Exception)
      {
      }

      // Reached only when the connect call throws; the exception is swallowed and a generic
      // failure is returned.
      return new AIFunctionError(Properties.Resources.AI_ErrorMessage_ConnectFail, "");
    }
  }
}
