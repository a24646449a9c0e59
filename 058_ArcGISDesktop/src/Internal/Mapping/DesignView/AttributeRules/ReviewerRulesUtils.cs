/*
 * Checks the clauses of a query-builder filter expression for big integer, date-only, time-only or
 * timestamp-offset fields, and resets an expression's error state. One overload passes the clauses
 * to RevUtils unless the caller says such field types are supported. The other scans the clauses
 * itself and reports the offending field's display name. ReviewerCompareOperation groups a
 * comparison operator with its display text, key and non-localized value.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal class ReviewerCompareOperation
  {
    public ReviewerOperator CompareOperator { get; set; }
    public string CompareOperatorText { get; set; }
    public int CompareOperatorKey { get; set; }
    public string CompareOperatorNonLocalizedValue { get; set; }

    public ReviewerCompareOperation(ReviewerOperator compareOperator, string compareOperatorText, int compareOperatorKey, string compareOperatorNonLocalizedValue)
    {
      CompareOperator = compareOperator;
      CompareOperatorText = compareOperatorText;
      CompareOperatorKey = compareOperatorKey;
      CompareOperatorNonLocalizedValue = compareOperatorNonLocalizedValue;
    }
  }

  public class ReviewerUtils
  {
    public static bool InputFilterHasInvalidFieldType(QueryBuilderExpression expression, bool supportsFieldTypes32 = false)
    {
      // A null expression, or a caller that supports these field types, returns false without
      // consulting RevUtils.
      if (expression == null || supportsFieldTypes32)
        return false;

      return RevUtils.InputFilterHasInvalidFieldType(expression.Clauses);
    }

    public static bool InputFilterHasInvalidFieldType(QueryBuilderExpression expression, out string fieldName)
    {
      fieldName = null;
      if (expression == null)
        return false;

      foreach (QueryBuilderExpressionClause clause in expression.Clauses)
      {
        // Clauses without a field are skipped instead of failing.
        if (clause == null || clause.Field == null)
          continue;

        switch (clause.Field.TypeInfo.Type)
        {
          case esriFieldType.esriFieldTypeBigInteger:
          case esriFieldType.esriFieldTypeDateOnly:
          case esriFieldType.esriFieldTypeTimeOnly:
          case esriFieldType.esriFieldTypeTimestampOffset:
            // Returns at the first match, so only one field name is reported even when several
            // clauses qualify.
            fieldName = clause.Field.DisplayName;
            return true;
          default:
            break;
        }
      }
      return false;
    }

    public static void ClearQueryBuilderExpressionErrors(QueryBuilderExpression expression)
    {
      // The expression must be non-null; it is set back to Ready and its error list is emptied.
      expression.State = QueryBuilderState.Ready;
      expression.Errors.Clear();
    }
  }
}
