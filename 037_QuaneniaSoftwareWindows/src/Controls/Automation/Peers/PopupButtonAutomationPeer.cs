using System.Diagnostics.CodeAnalysis;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Runtime.CompilerServices;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="PopupButton"/> class.
	/// </summary>
	public class PopupButtonAutomationPeer : ButtonAutomationPeer, IExpandCollapseProvider {

		/// <summary>
		/// Creates a new instance of the <see cref="PopupButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="PopupButton"/> that is associated with this peer.</param>
		public PopupButtonAutomationPeer(PopupButton owner) : base(owner) { }

		/// <summary>
		/// Raises an automation event to notify subscribers that the expanded/collapsed state of the owner has been updated.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void RaiseExpandCollapseAutomationEvent(bool oldValue, bool newValue) {
			// The event is skipped when nothing changed, so listeners only hear real transitions.
			if (oldValue != newValue) {
				// Both bools map the same way: true is Expanded, false is Collapsed.
				RaisePropertyChangedEvent(
					ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, 
					oldValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed, 
					newValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
			}
		}

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="PopupButton"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			PopupButton owner = (PopupButton)Owner;
			// Only Split mode reports SplitButton. Every other mode keeps the Button type from
			// ButtonAutomationPeer.
			switch (owner.DisplayMode) {
				case PopupButtonDisplayMode.Split:
					return AutomationControlType.SplitButton;
				default:
					return base.GetAutomationControlTypeCore();
			}
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>
		/// The current pattern for this <see cref="T:System.Windows.UIElement" />.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface) {
			// Patterns follow DisplayMode. ButtonOnly offers Invoke only, PopupOnly offers
			// ExpandCollapse only, and other modes offer both.
			switch (patternInterface) {
				case PatternInterface.ExpandCollapse: {
					PopupButton owner = (PopupButton)Owner;
					switch (owner.DisplayMode) {
						case PopupButtonDisplayMode.ButtonOnly:
							break;
						default:
							return this;
					}
					break;
				}
				case PatternInterface.Invoke: {
					PopupButton owner = (PopupButton)Owner;
					switch (owner.DisplayMode) {
						case PopupButtonDisplayMode.PopupOnly:
							break;
						default:
							return this;
					}
					break;
				}
			}
			// base.GetPattern is never called, so every other pattern, including any the base peer
			// would give, is null here.
			return null;
		}

		#region IExpandCollapseProvider Interface Members

		/// <summary>
		/// Hides all nodes, controls, or content that are descendants of the control.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		void IExpandCollapseProvider.Collapse() {
			((PopupButton)Owner).IsPopupOpen = false;
		}

		/// <summary>
		/// Displays all child nodes, controls, or content of the control.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		void IExpandCollapseProvider.Expand() {
			((PopupButton)Owner).IsPopupOpen = true;
		}

		/// <summary>
		/// Gets a value that indicates the state, expanded or collapsed, of the control.
		/// </summary>
		/// <returns>
		/// An enumeration indicating the expanded or collapsed state of the control.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState {
			get {
				PopupButton owner = (PopupButton)Owner;
				switch (owner.DisplayMode) {
					case PopupButtonDisplayMode.ButtonOnly:
						// LeafNode in ButtonOnly mode, consistent with GetPattern withholding
						// ExpandCollapse in that mode.
						return ExpandCollapseState.LeafNode;
					default:
						return owner.IsPopupOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
				}
			}
		}
		#endregion
	}
}
