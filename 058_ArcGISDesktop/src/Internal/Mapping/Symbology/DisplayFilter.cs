using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>A row of the display filters page: a display filter with the scale ranges of its symbol.</summary>
  internal class DisplayFilter : UVCBContainerBase
  {
    public DisplayFilter(string label, SymbolizerDisplayFilterViewModel parent, CIMDisplayFilter filter)
      : base(label, null, null, null, parent)
    {
      Filter = filter;
    }

    public CIMDisplayFilter Filter { get; }
  }
}
