using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal static partial class RevUtils
  {
    /// <summary>True when a clause's field is of a type the reviewer rules can't filter on (big integer, date only, time only, timestamp offset).</summary>
    internal static bool InputFilterHasInvalidFieldType(IEnumerable<QueryBuilderExpressionClause> clauses)
    {
      return clauses != null && clauses.Any(clause => clause?.Field != null && clause.Field.TypeInfo.Type is esriFieldType.esriFieldTypeBigInteger
        or esriFieldType.esriFieldTypeDateOnly or esriFieldType.esriFieldTypeTimeOnly or esriFieldType.esriFieldTypeTimestampOffset);
    }
  }
}
