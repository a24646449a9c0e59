using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>An element of the exported layout in the PDF's accessibility reading order (by its name).</summary>
  internal class ReadingOrderItem
  {
    public ReadingOrderItem(IElement element)
    {
      Element = element;
      Name = element?.Name;
    }

    public string Name { get; }

    public IElement Element { get; private set; }

    /// <summary>Lets the element go when the list is cleared.</summary>
    public void Disconnect() => Element = null;
  }
}
