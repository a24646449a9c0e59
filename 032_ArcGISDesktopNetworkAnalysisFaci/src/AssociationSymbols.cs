using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The symbols that the associations view draws with, one a kind of association; null where the
  /// utility network keeps its default symbol.
  /// </summary>
  internal class AssociationSymbols
  {
    public CIMSymbolReference ConnectivitySymbol { get; set; }
    public CIMSymbolReference ContainmentSymbol { get; set; }
    public CIMSymbolReference StructuralAttachmentSymbol { get; set; }
  }
}
