using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws a point cloud (the mapping module makes it for a CIMPointCloudLayer, by its CIM type without
  /// the CIM prefix).
  /// </summary>
  public class PointCloudLayer : Layer
  {
    internal PointCloudLayer() { }

    /// <summary>The layer's filter on a point field (class code, returns, flags) as its definition holds it; null when it has none.</summary>
    public Task<CIMPointCloudFilter> QueryFilter(string field)
    {
      return QueuedTask.Run(() => (GetDefinition() as CIMPointCloudLayer)?.Filters?.FirstOrDefault(f => f?.Field == field));
    }

    /// <summary>The kind of renderer the layer draws with, as the symbology pages last set it (unknown until they read it).</summary>
    public PointCloudRendererType RendererType { get; set; }

    /// <summary>The layer's renderer as its definition holds it; null when it has none.</summary>
    public Task<ArcGIS.Core.Internal.CIM.CIMPointCloudRenderer> QueryRenderer()
    {
      return QueuedTask.Run(() =>
      {
        var renderer = (GetDefinition() as CIMPointCloudLayer)?.Renderer;
        return renderer == null ? null : ReadRenderer(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(renderer));
      });
    }

    /// <summary>
    /// The renderer the XML holds, as the internal CIM class (a CIM document reads as the public class of its name, so
    /// the internal one is read by its own class); null when its internal class is not built (only the stretch one is).
    /// </summary>
    internal static ArcGIS.Core.Internal.CIM.CIMPointCloudRenderer ReadRenderer(string xml)
    {
      return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMPointCloudRenderer>(xml) is CIMPointCloudStretchRenderer
        ? ArcGIS.Core.Internal.CIM.CIMPointCloudStretchRenderer.FromXml(xml) : null;
    }

    /// <summary>Hands the engine the layer's new renderer, which it redraws with.</summary>
    public Task UpdateRenderer(ArcGIS.Core.Internal.CIM.CIMPointCloudRenderer renderer)
    {
      return QueuedTask.Run(() => MappingModule.Current.PointCloudLayerService.UpdatePointCloudRenderer(ProjectID, Map?.URI, URI,
        MappingModule.MakePayloads(new[] { renderer.ToXml() })[0]));
    }
  }
}
