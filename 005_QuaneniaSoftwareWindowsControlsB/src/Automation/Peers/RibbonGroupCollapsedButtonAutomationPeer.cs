using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {

	/// <summary>
	/// Exposes <see cref="QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGroupCollapsedButton"/> types to UI automation.
	/// </summary>
	public class RibbonGroupCollapsedButtonAutomationPeer : PopupButtonAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonGroupCollapsedButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The owner element associated with this automation peer.</param>
		public RibbonGroupCollapsedButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGroupCollapsedButton owner) : base (owner) {}
		
		/// <summary>
		/// Finds all peers.
		/// </summary>
		/// <param name="visual">The visual.</param>
		private static IEnumerable<AutomationPeer> FindAllPeers(DependencyObject visual) {
			// The popup content is walked depth-first with an explicit stack. Children are pushed
			// in reverse index order, so the first child is popped and visited first.
			if (visual.IsVisual()) {
				var stack = new Stack<DependencyObject>();
				stack.Push(visual);
				while (stack.Any()) {
					var currentVisual = stack.Pop();
					
					// Try getting the peer
					if (currentVisual is UIElement element and not RibbonControlGroup and not RibbonMultiRowControlGroup) {
						// Control groups are skipped so that their contents appear directly, in
						// the same way RibbonGroupAutomationPeer flattens them.
						var peer = UIElementAutomationPeer.CreatePeerForElement(element);
						if (peer != null) {
							yield return peer;
							// Once an element yields a peer, its subtree is left to that peer and
							// is not walked further.
							continue;
						}
					}
					
					// Iterate children
					if (currentVisual.IsVisual()) {
						var childCount = VisualTreeHelper.GetChildrenCount(currentVisual);
						for (var index = childCount - 1; index >= 0; index--) {
							var child = VisualTreeHelper.GetChild(currentVisual, index);
							if (child.IsVisual())
								stack.Push(child);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the collection of child elements of the <see cref="AutomationPeer"/> that is associated with this <see cref="PopupButtonAutomationPeer"/>.
		/// </summary>
		/// <returns>A list of child elements.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override List<AutomationPeer> GetChildrenCore() {
			// Children exist only while the popup is open; otherwise null reports none. ToList
			// runs the lazy walk once per call.
			if (this.Owner is QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGroupCollapsedButton owner && owner.IsPopupOpen) {
				if (owner.PopupContent is UIElement element)
					return FindAllPeers(element).ToList();
			}
			
			return null;
		}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "ribbon group collapsed button";
		}
	}
}
