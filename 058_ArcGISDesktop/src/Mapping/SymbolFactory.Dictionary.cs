using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class SymbolFactory
  {
    /// <summary>The symbol that the named dictionary builds for the attribute values (read by key); null when it builds none.</summary>
    public CIMSymbol GetDictionarySymbol(string dictionaryName, Dictionary<string, object> values)
    {
      var payload = MappingModule.Current.StyleService.GetDictionarySymbol(dictionaryName, values?.Keys.ToArray() ?? new string[0], values?.Values.ToArray() ?? new object[0]);
      var xml = payload?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMSymbol;
    }
  }
}
