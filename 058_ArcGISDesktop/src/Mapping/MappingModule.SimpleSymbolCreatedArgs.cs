using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// What the engine made for a new simple symbol: the symbol (as XML and as CIM), its preview
    /// image, and the layer's symbol layer drawing and group layer definitions before and after.
    /// </summary>
    internal class SimpleSymbolCreatedArgs
    {
      public string symbolReferenceXML;
      public IImageBufferInterop ImageBufferInterop;
      public CIMSymbolReference symbolRef;
      public string oldSldXML;
      public string newSldXML;
      public string oldGroupLayerDefXML;
      public string newGroupLayerDefXML;
    }
  }
}
