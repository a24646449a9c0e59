using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>The envelope of a point symbol in points about its anchor, from the style service on the queued thread.</summary>
    public static Task<EnvelopeN> QueryPointSymbolEnvelope(CIMPointSymbol symbol) => QueuedTask.Run(() =>
      XmlUtil.DeserializeXMLEx<EnvelopeN>(MappingModule.Current.StyleService.QueryPointSymbolEnvelope(
        MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(symbol.MakeSymbolReference(), CIMPayloadFormat.Binary)), false));
  }
}
