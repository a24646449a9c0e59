using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonGallery"/> types to UI automation.
	/// </summary>
	public class RibbonGalleryAutomationPeer : BarGalleryBaseAutomationPeer, IExpandCollapseProvider {
		/// <summary>
		/// Initializes a new instance of the RibbonGalleryAutomationPeer class.
		/// </summary>
		public RibbonGalleryAutomationPeer(RibbonGallery owner) : base (owner) {}

		/// <summary>
		/// Collapse closes the gallery popup through IsPopupOpen, the same property the
		/// ExpandCollapseState getter reads.
		/// </summary>
		void IExpandCollapseProvider.Collapse() {
			// A pattern call on a disabled element fails with ElementNotEnabledException instead
			// of changing state.
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// If the owner is not a RibbonGallery, the call does nothing.
			if (this.Owner is RibbonGallery ribbonGallery)
				ribbonGallery.IsPopupOpen = false;
		}

		void IExpandCollapseProvider.Expand() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			if (this.Owner is RibbonGallery ribbonGallery)
				ribbonGallery.IsPopupOpen = true;
		}

		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState {
			get {
				if (this.Owner is RibbonGallery ribbonGallery)
					return ribbonGallery.IsPopupOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;

				// The fallback is default(ExpandCollapseState), which is Collapsed.
				return default;
			}
		}
		
		/// <summary>
		/// Raises an event if automation event listeners exist.
		/// </summary>
		/// <param name="isPopupOpen">A value indicating whether the popup is open.</param>
		internal void RaiseExpandCollapseStatePropertyChangedAutomationEvent(bool isPopupOpen) {
			// The old value is taken as the opposite of the new one: opening reports Collapsed to
			// Expanded, and closing reports Expanded to Collapsed.
			this.RaisePropertyChangedEvent(
				ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
				isPopupOpen ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded,
				isPopupOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed
			);
		}

		/// <summary>
		/// Gets the collection of child elements of the <see cref="AutomationPeer"/> that is associated with this <see cref="RibbonGalleryAutomationPeer"/>.
		/// </summary>
		/// <returns>A list of child elements.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override List<AutomationPeer> GetChildrenCore() {
			// Base children may be null, so a list is only created once a button peer needs
			// adding.
			var children = base.GetChildrenCore();

			if (this.Owner is RibbonGallery ribbonGallery) {
				// Collapsed button
				var collapsedButton = ribbonGallery.CollapsedButton;
				// Hidden buttons are left out. The collapsed button is appended first, then the
				// more button, both after the base children.
				if (collapsedButton?.IsVisible == true) {
					var peer = UIElementAutomationPeer.CreatePeerForElement(collapsedButton);
					if (peer != null) {
						if (children == null)
							children = new List<AutomationPeer>();
						children.Add(peer);
					}
				}

				// More button
				var moreButton = ribbonGallery.MoreButton;
				if (moreButton?.IsVisible == true) {
					var peer = UIElementAutomationPeer.CreatePeerForElement(moreButton);
					if (peer != null) {
						if (children == null)
							children = new List<AutomationPeer>();
						children.Add(peer);
					}
				}
			}

			return children;
		}

		/// <summary>
		/// When implemented in a derived class, gets the text that describes the functionality of the control that is associated with the automation peer.
		/// </summary>
		/// <returns>The help text.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override string GetHelpTextCore() {
			// The collapsed button tooltip is preferred as help text; the base text is used only
			// when that value is null.
			return this.GetStringPropertyValue(RibbonGallery.CollapsedButtonToolTipProperty) ?? base.GetHelpTextCore();
		}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "ribbon gallery";
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>The object that supports the specified pattern.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		public override object GetPattern(PatternInterface patternInterface) {
			// This peer serves ExpandCollapse itself through the explicit interface members above.
			if (patternInterface == PatternInterface.ExpandCollapse)
				return this;

			return base.GetPattern(patternInterface);
		}
	}
}
