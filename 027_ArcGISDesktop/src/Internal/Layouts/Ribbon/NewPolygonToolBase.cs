/*
 * Polygon counterpart of the line tool: activation stores its ID in LastPolygonTool, and the
 * sketch symbol comes from the module's default polygon symbol XML.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class NewPolygonToolBase : NewGraphicTool
  {
    public NewPolygonToolBase(SketchGeometryType sketchType, ServiceContracts.LayoutElementType layoutElementType)
      : base(sketchType, layoutElementType)
    { }

    protected override Task OnActivateAsync(bool active)
    {
      if (active)
      {
        // Set only on activation, so deactivating keeps the previously stored ID.
        LastPolygonTool = this.ID;
      }
      return base.OnActivateAsync(active);
    }

    protected override string GetSketchSymXML()
    {
      // Null when InsertDefaults is unset.
      return LayoutsModule.InsertDefaults?.DefaultPolygonSymbolXml;
    }
  }
}
