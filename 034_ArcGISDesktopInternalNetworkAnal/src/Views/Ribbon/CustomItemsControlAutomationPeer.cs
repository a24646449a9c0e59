/*
 * Supplies UI Automation peers for an items control so that each item is reported to accessibility
 * clients as a list item with the class name "namedItem". The control's peer creates a
 * CustomItemAutomationPeer for every item WPF asks it about, and a static helper walks the visual
 * tree to gather peers for child elements, descending into group items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
    public sealed class CustomItemsControlAutomationPeer : ItemsControlAutomationPeer
    {
        public CustomItemsControlAutomationPeer( ItemsControl owner)
          : base(owner) { }

        /// <summary>
        /// WPF calls this for each data item when it builds the control's child peers, so every
        /// item gets the custom peer type.
        /// </summary>
        protected override ItemAutomationPeer CreateItemAutomationPeer(object item) => new CustomItemAutomationPeer(item, this);

        internal void Reset() { }

        private static List<AutomationPeer> GetChildPeers(DependencyObject dependency)
        {
            var childrenPeers = new List<AutomationPeer>();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependency); i++)
            {
                if (!(VisualTreeHelper.GetChild(dependency, i) is FrameworkElement child))
                {
                    continue;
                }

                // An existing peer is reused only if it is a CustomItemsControlAutomationPeer; any
                // other peer type casts to null, and a new peer is created below.
                AutomationPeer peer = UIElementAutomationPeer.FromElement(child) as CustomItemsControlAutomationPeer;

                if (peer == null)
                {
                    peer = child is GroupItem gi ? new GroupItemAutomationPeer(gi) : 
                                                   UIElementAutomationPeer.CreatePeerForElement(child);
                }

                if (peer != null) { childrenPeers.Add(peer); }

                // Group items are flattened: the peers found under a group are appended after the
                // group's own peer, at the same level of the returned list.
                if (peer is GroupItemAutomationPeer) { childrenPeers.AddRange(GetChildPeers(child)); }
            }

            return childrenPeers;
        }
    }

    public sealed class CustomItemAutomationPeer : ItemAutomationPeer
    {
        public CustomItemAutomationPeer( object item,  ItemsControlAutomationPeer itemsControlAutomationPeer)
          : base(item, itemsControlAutomationPeer) { }

        protected override string GetClassNameCore()
        {
            return "namedItem";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ListItem;
        }
    }
}
