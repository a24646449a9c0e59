using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Draws the graphic (point, line, text...) over the view; disposing the result removes it.</summary>
    public IDisposable AddOverlay(CIMGraphic graphic)
    {
      int id = MapViewInternal?.AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic)) ?? -1;
      return new DisposeRemoveGraphicOverlay(MapViewInternal, id);
    }
  }
}
