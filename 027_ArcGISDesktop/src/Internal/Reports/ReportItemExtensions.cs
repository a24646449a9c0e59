using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>The reports' reading of a catalog item's data connection and their XML form of a CIM object.</summary>
  internal static class ReportItemExtensions
  {
    /// <summary>The data connection of a catalog item (a table or feature class picked as a report's source); null when it has none.</summary>
    internal static async Task<CIMDataConnection> GetDatConnectionAsync(this Item item)
    {
      string xml = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item?.ItemInfoValue);
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMDataConnection;
    }

    /// <summary>The CIM object's XML.</summary>
    internal static string Serialize(this CIMObject cimObject) => cimObject?.ToXml();
  }
}
