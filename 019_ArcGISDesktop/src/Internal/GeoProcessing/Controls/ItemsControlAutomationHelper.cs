using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  /// <summary>
  /// Generic base class where we can override the GetAutomationControlType to specify a ItemsControl type
  /// </summary>
  public class ItemsControlAutomationHelper : ItemsControl
  {
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      return new GenericAutomationPeer(this);
    }
  }

  /// <summary>
  /// This generic AutomationPeer wrapper enables the use of different control types natively supported.
  /// The control type is defined by a concrete implementation of the Automation Peer base class e.g. a ButtonAutomationPeer wrapper will verbalize as a button but will not have support for button-specific actions.
  /// In addition this automation peer bubbles up children automation peer if there are controls that do not have available peers (i.e. Underline TextDecoration generates a Run element)
  /// </summary>
  public class GenericAutomationPeer : UIElementAutomationPeer
  {
    public GenericAutomationPeer(UIElement owner)
        : base(owner)
    {
    }

    /// <summary>
    /// Peers found by walking the visual tree are appended after the base children, so children
    /// with peers may be listed twice.
    /// </summary>
    protected override List<AutomationPeer> GetChildrenCore()
    {
      var children = base.GetChildrenCore();

      children?.AddRange(GetChildPeers(Owner));

      return children;
    }

    /// <summary>
    /// Returns the automation peers of the element's children. If a child doesn't have a peer,
    /// keep walking down the tree until we find valid peers
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>automation peers for the element's children</returns>
    private List<AutomationPeer> GetChildPeers(UIElement element)
    {
      List<AutomationPeer> subPeers = new List<AutomationPeer>();
      // Walks visual children in order, so peers keep the on-screen child order.
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        // Get the child
        if (VisualTreeHelper.GetChild(element, i) is UIElement child)
        {
          // Get the peer
          AutomationPeer peer;
          // GroupItem children get this same peer type so their own descendants without peers are
          // also walked.
          if (child is GroupItem)
          {
            peer = new GenericAutomationPeer(child);
          }
          else
          {
            peer = UIElementAutomationPeer.FromElement(child);
          }
          if (peer != null)
          {
            // Add the child peer list.
            subPeers.Add(peer);
          }
          else
          {
            // No peer found, so try the children of the child.
            subPeers.AddRange(GetChildPeers(child));
          }
        }
      }
      return subPeers;
    }
  }
}
