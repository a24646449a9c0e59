namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The result of <see cref="AttributeRuleManager.Evaluate(AttributeRuleEvaluationDescription)"/>.
  /// </summary>
  public sealed class AttributeRuleEvaluationResult
  {
    internal AttributeRuleEvaluationResult(int numberOfErrors)
    {
      NumberOfErrors = numberOfErrors;
    }

    /// <summary>Gets how many errors the evaluation found.</summary>
    public int NumberOfErrors { get; }
  }
}
