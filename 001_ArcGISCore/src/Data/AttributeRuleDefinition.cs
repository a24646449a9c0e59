using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The definition of an attribute rule of a table: a calculation, constraint or validation rule,
  /// as <see cref="TableDefinition.GetAttributeRules"/> returns them.
  /// </summary>
  public sealed class AttributeRuleDefinition : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AttributeRuleDefinition(IntPtr attributeRuleHandle, TableDefinition tableDefinition)
    {
      if (attributeRuleHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(attributeRuleHandle));
      TableDefinition = tableDefinition;
      Attach(attributeRuleHandle);
    }

    /// <summary>Placeholder class id: it stands for the absent engine's id of an attribute rule.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => PlaceholderGuid.For("ArcGIS.Core.Data.AttributeRuleDefinition");

    /// <summary>Gets the definition of the table the rule belongs to.</summary>
    public TableDefinition TableDefinition { get; }

    /// <summary>The name of the rule.</summary>
    public string GetName() => Interop.AttributeRule.AttributeRule_GetName(Handle);

    /// <summary>Whether the rule calculates, constrains or validates.</summary>
    public AttributeRuleType GetAttributeRuleType() => Interop.AttributeRule.AttributeRule_GetAttributeRuleType(Handle);

    /// <summary>The Arcade expression of the rule.</summary>
    public string GetScriptExpression() => Interop.AttributeRule.AttributeRule_GetScriptExpression(Handle);
  }
}
