using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public partial class TOCMapViewModel
  {
    private TOCMapDropHandler _dropHandler;

    /// <summary>What the map's contents do with the layers dragged in them, made once; a layout's contents hand the map's items to it.</summary>
    public IDropTarget TOCDropHandler => _dropHandler ??= new TOCMapDropHandler(this);
  }
}
