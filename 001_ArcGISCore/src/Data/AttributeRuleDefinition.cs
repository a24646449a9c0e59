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

    /// <summary>Whether the rule is enabled.</summary>
    public bool GetIsEnabled() => Interop.AttributeRule.AttributeRule_GetIsEnabled(Handle);

    /// <summary>The field the rule calculates.</summary>
    public string GetFieldName() => Interop.AttributeRule.AttributeRule_GetFieldName(Handle);

    /// <summary>The edit events that fire the rule.</summary>
    public AttributeRuleTriggeringEvents GetTriggeringEvents()
    {
      Interop.AttributeRule.AttributeRule_GetTriggeringEvents(Handle, out bool insert, out bool update, out bool delete);
      return new AttributeRuleTriggeringEvents(insert, update, delete);
    }
  }

  /// <summary>The edit events that fire an attribute rule.</summary>
  public readonly record struct AttributeRuleTriggeringEvents(bool Insert, bool Update, bool Delete);
}
