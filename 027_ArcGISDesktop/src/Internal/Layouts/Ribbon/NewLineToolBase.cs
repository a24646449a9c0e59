/*
 * Layout graphic tool for line sketches: when activated it records its ID as LastLineTool before
 * the base activation runs, and it takes its sketch symbol from the module's default line symbol.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class NewLineToolBase : NewGraphicTool
  {
    public NewLineToolBase(SketchGeometryType sketchType, ServiceContracts.LayoutElementType layoutElementType)
      : base(sketchType, layoutElementType)
    { }

    protected override Task OnActivateAsync(bool active)
    {
      if (active)
      {
        LastLineTool = this.ID;
      }
      return base.OnActivateAsync(active);
    }

    protected override string GetSketchSymXML()
    {
      // Yields null when InsertDefaults is not set.
      return LayoutsModule.InsertDefaults?.DefaultLineSymbolXml;
    }
  }
}
