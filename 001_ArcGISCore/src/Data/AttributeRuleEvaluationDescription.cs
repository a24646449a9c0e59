using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// What <see cref="AttributeRuleManager.Evaluate(AttributeRuleEvaluationDescription)"/> evaluates:
  /// the kinds of rules, the area or the selected rows, and whether only the version's changes count.
  /// </summary>
  public sealed class AttributeRuleEvaluationDescription
  {
    /// <summary>Gets or sets the kinds of rules to evaluate; all kinds by default.</summary>
    public IEnumerable<AttributeRuleType> AttributeRuleTypes { get; set; } = new[] { AttributeRuleType.All };

    /// <summary>Gets or sets the area to evaluate; null evaluates the full extent.</summary>
    public Geometry.Geometry Extent { get; set; }

    /// <summary>Gets or sets the selected rows to evaluate; null evaluates by extent alone.</summary>
    public IEnumerable<Selection> Selections { get; set; }

    /// <summary>Gets or sets whether only the changes made in the current version are evaluated.</summary>
    public bool EvaluateChangesInVersion { get; set; }

    /// <summary>Gets or sets whether a service evaluates synchronously or asynchronously.</summary>
    public ServiceSynchronizationType ServiceSynchronizationType { get; set; } = ServiceSynchronizationType.Synchronous;
  }
}
