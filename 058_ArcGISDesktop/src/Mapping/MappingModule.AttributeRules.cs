using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The attribute rules view of a catalog item's table.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Opens the attribute rules view on the item's table; null when the item has no data connection.</summary>
    private async Task<Pane> OpenAttributeRulesViewAsync(object sourceItem)
    {
      var dataConnection = await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(ToItemInfoValue(sourceItem));
      if (dataConnection == null)
        return null;
      var pane = FrameworkApplication.Panes.Create(AttributeRulesPaneViewModel.PaneID) as AttributeRulesPaneViewModel;
      if (pane != null)
        await pane.LoadAsync(dataConnection);
      return pane;
    }
  }
}
