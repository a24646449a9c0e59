using System;
using System.Windows;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="PopupButtonContentAreaAutomationDecorator"/> class.
	/// </summary>
	public class PopupButtonContentAreaAutomationPeer : AutomationDecoratorAutomationPeer {

		/// <summary>
		/// Cached after the first successful lookup. While it is null, the ancestor search runs
		/// again on every call.
		/// </summary>
		private PopupButton ownerButton;

		/// <summary>
		/// Creates a new instance of the <see cref="PopupButtonContentAreaAutomationPeer"/> class.
		/// </summary>
		/// <param name="indicatorAreaDecorator">The <see cref="PopupButtonContentAreaAutomationDecorator"/> that is associated with this peer.</param>
		public PopupButtonContentAreaAutomationPeer(PopupButtonContentAreaAutomationDecorator indicatorAreaDecorator) : base(indicatorAreaDecorator) { }

		/// <summary>
		/// Gets the owner button automation peer.
		/// </summary>
		/// <returns>
		/// The <see cref="AutomationPeer"/>.
		/// </returns>
		private AutomationPeer GetOwnerButtonAutomationPeer() {
			if (this.ownerButton == null)
				this.ownerButton = VisualTreeHelperExtended.GetAncestor<PopupButton>(Owner);
			// The button's peer is requested on every call, so its answer reflects the button's
			// current DisplayMode.
			if (this.ownerButton != null)
				return UIElementAutomationPeer.CreatePeerForElement(this.ownerButton);
			return null;
		}

		/// <summary>
		/// Gets the string identifying the <see cref="UIElement"/> that corresponds to the UI Automation peer.
		/// </summary>
		/// <returns>The string that identifies what the UI element is used for.</returns>
		protected override string GetAutomationIdCore() {
			string result = base.GetAutomationIdCore();
			// Falls back to a fixed id when none is set, so UI tests can always locate the content
			// area.
			if (String.IsNullOrEmpty(result))
				result = "ContentArea";
			return result;
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>
		/// The current pattern for this <see cref="T:System.Windows.UIElement" />.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface) {
			switch (patternInterface) {
				// Invoke is delegated to the owner button, so invoking this area triggers the
				// button. The result is null when there is no ancestor button or its mode offers
				// no Invoke.
				case PatternInterface.Invoke:
					// Return the button's pattern
					return GetOwnerButtonAutomationPeer()?.GetPattern(patternInterface);
			}
			return base.GetPattern(patternInterface);
		}
	}
}
