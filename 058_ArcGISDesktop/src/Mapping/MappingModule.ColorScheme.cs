using System.Collections.Generic;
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
    /// <summary>
    /// Colors the symbols of a layer's renderer from the color ramp (the polygon symbols' part given by
    /// the color target); with selected items only theirs, otherwise all.
    /// </summary>
    internal static Task UpdateRendererColorSchemeAsync(int projectID, string mapURI, string layerURI, CIMColorRamp colorRamp,
      PolygonSymbolColorTarget colorTarget, string identifier, RendererTarget rendererTarget, Progressor progressor,
      List<FeatureRendererSelectedItem> selectedItems = null)
    {
      var items = selectedItems?.ToArray() ?? new FeatureRendererSelectedItem[0];
      return QueuedTask.Run(() => Current.RendererService.UpdateLayerRendererColorScheme(projectID, mapURI, layerURI, XmlUtil.ToXml(colorRamp),
        colorTarget, identifier, rendererTarget, items, items.Length), progressor);
    }
  }
}
