using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>What the design views (fields, domains, subtypes) may change of a map member's data source.</summary>
  internal static partial class WorkspaceViewManager
  {
    /// <summary>
    /// Whether only the member's own settings of its fields (alias, visibility, format) can be
    /// changed, not the table's schema: so for a member whose rows come through a query (a
    /// database table not registered with a geodatabase, or a query layer).
    /// </summary>
    internal static bool CanOnlyEditViewFields(MapMember mapMember)
    {
      return (mapMember as IInternalMapMember)?.DataConnection is CIMSqlQueryDataConnection;
    }
  }
}
