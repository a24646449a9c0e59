/*
 * Holds one flattened condition entry, filled through ConditionalExpression.Configure and then
 * split into parallel arrays for the native trace calls.
 */
namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Express a conditional expression in a disjunctive normal form.
  /// </summary>
  internal sealed class InternalConditionalExpression
  {
    internal InternalConditionalExpression(string name, ConditionType conditionType, Operator op, bool isSpecificValue,
                                           object value)
    {
      this.Name = name;
        this.ConditionType = conditionType;
        this.Operator = op;
        this.IsSpecificValue = isSpecificValue;
        this.Value = value;
    }

    internal string Name { get; set; }
    internal ConditionType ConditionType { get; set; }
    internal Operator Operator { get; set; }
    internal bool IsSpecificValue { get; set; }
    internal object Value { get; set; }
    /// <summary>
    /// Not set by the constructor, so it stays false unless assigned afterward.
    /// </summary>
    internal bool IsCombineUsingOr { get; set; }
  }
}
