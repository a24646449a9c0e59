using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>Labels the breaks of a layer's class breaks renderer anew with the number format.</summary>
    internal static Task UpdateRendererClassBreakLabels(int projectID, string mapURI, string layerURI, CIMNumberFormat numberFormat,
      UseClassBreaksPropertiesFrom propertiesFrom, string identifier, RendererTarget rendererTarget, Progressor progressor)
    {
      return QueuedTask.Run(() => Current.RendererService.UpdateLayerClassBreakLabels(projectID, mapURI, layerURI, XmlUtil.ToXml(numberFormat),
        propertiesFrom, identifier, rendererTarget), progressor);
    }

    /// <summary>Sets the lowest break of a layer's class breaks renderer.</summary>
    internal static Task UpdateMinimumClassBreak(int projectID, string mapURI, string layerURI, double minimumBreak, string identifier, RendererTarget rendererTarget)
    {
      return QueuedTask.Run(() => Current.RendererService.UpdateClassBreaksRendererMinimumBreak(projectID, mapURI, layerURI, minimumBreak, identifier, rendererTarget));
    }
  }
}
