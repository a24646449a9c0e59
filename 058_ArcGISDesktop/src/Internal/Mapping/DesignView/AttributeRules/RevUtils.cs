using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog;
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

    /// <summary>True for the geodatabase's validation error tables (the name after the last dot, any case), which the rules don't list.</summary>
    internal static bool IsValidationErrorTable(DatasetProperties dataset)
    {
      string datasetName = dataset.Name.Split('.').Last();
      return string.Compare(datasetName, "GDB_ValidationPointErrors", true) == 0 ||
             string.Compare(datasetName, "GDB_ValidationLineErrors", true) == 0 ||
             string.Compare(datasetName, "GDB_ValidationPolygonErrors", true) == 0 ||
             string.Compare(datasetName, "GDB_ValidationObjectErrors", true) == 0;
    }
  }
}
