using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Editing.AttributeRules
{
  /// <summary>
  /// The attribute rules pane as the rule views of the design view ask for it (RevUtils.GetRulesPaneViewModel): the data
  /// connection of the table whose rules it shows. The pane that shows a table's attribute rules implements it.
  /// </summary>
  public interface IAttributeRulesPane
  {
    /// <summary>The connection to the table whose rules the pane shows.</summary>
    CIMDataConnection DataConnection { get; }
  }
}
