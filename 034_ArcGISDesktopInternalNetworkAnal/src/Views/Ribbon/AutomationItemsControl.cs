using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
  /// <summary>
  /// The items control of the ribbon drop-downs: screen readers see it as a list whose entries are
  /// its items (a plain items control shows them no item peers).
  /// </summary>
  internal class AutomationItemsControl : ItemsControl
  {
    protected override AutomationPeer OnCreateAutomationPeer() => new AutomationItemsControlAutomationPeer(this);

    private sealed class AutomationItemsControlAutomationPeer : ItemsControlAutomationPeer
    {
      public AutomationItemsControlAutomationPeer(AutomationItemsControl owner) : base(owner) { }

      protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.List;

      protected override string GetClassNameCore() => nameof(AutomationItemsControl);

      protected override ItemAutomationPeer CreateItemAutomationPeer(object item) => new ItemPeer(item, this);
    }

    private sealed class ItemPeer : ItemAutomationPeer
    {
      public ItemPeer(object item, ItemsControlAutomationPeer itemsControlAutomationPeer) : base(item, itemsControlAutomationPeer) { }

      protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ListItem;

      protected override string GetClassNameCore() => "ListItem";
    }
  }
}
