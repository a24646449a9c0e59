using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>The rules the attribute rules view shows, with the one selected.</summary>
  internal class AttributeRulesCollection : ObservableCollection<AttributeRuleViewModel>
  {
    public AttributeRuleViewModel SelectedRule { get; set; }
  }
}
