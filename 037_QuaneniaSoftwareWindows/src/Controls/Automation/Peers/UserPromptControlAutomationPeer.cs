using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="UserPromptControl"/> class.
	/// </summary>
	public class UserPromptControlAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider, IToggleProvider {

		/// <summary>
		/// Creates a new instance of the <see cref="UserPromptControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="UserPromptControl"/> that is associated with this peer.</param>
		public UserPromptControlAutomationPeer(UserPromptControl owner) : base(owner) { }

		#region	IExpandCollapseProvider Interface Members

		/// <summary>
		/// Hides all nodes, controls, or content that are descendants of the control.
		/// </summary>
		public void Collapse() {
			// A disabled control rejects automation actions with ElementNotEnabledException, as UI
			// Automation clients expect. Expand and Toggle below do the same.
			if (IsEnabled() == false)
				throw new ElementNotEnabledException();

			// If the owner is not a UserPromptControl, the call does nothing.
			if (Owner is UserPromptControl userPromptControl) {
				userPromptControl.IsExpanded = false;
				return;
			}
		}

		/// <summary>
		/// Displays all child nodes, controls, or content of the control.
		/// </summary>
		public void Expand() {
			if (IsEnabled() == false)
				throw new ElementNotEnabledException();

			if (Owner is UserPromptControl userPromptControl) {
				userPromptControl.IsExpanded = true;
				return;
			}
		}

		/// <summary>
		/// Gets a value that indicates the state, expanded or collapsed, of the control.
		/// </summary>
		/// <returns>An enumeration indicating the expanded or collapsed state of the control.</returns>
		public ExpandCollapseState ExpandCollapseState {
			get {
				// Owners that are not a UserPromptControl read as Collapsed.
				if (Owner is UserPromptControl userPromptControl)
					return userPromptControl.IsExpanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
				return ExpandCollapseState.Collapsed;
			}
		}

		#endregion

		#region	IToggleProvider Interface Members

		/// <summary>
		/// Cycles through the toggle states of the control.
		/// </summary>
		public void Toggle() {
			if (IsEnabled() == false)
				throw new ElementNotEnabledException();

			if (Owner is UserPromptControl userPromptControl) {
				// Flips between On and Off only; Indeterminate is never produced for a
				// UserPromptControl owner.
				userPromptControl.IsChecked = !userPromptControl.IsChecked;
				return;
			}
		}

		/// <summary>
		/// Gets the state of the control.
		/// </summary>
		/// <returns>The state of the control.</returns>
		public ToggleState ToggleState {
			get {
				if (Owner is UserPromptControl userPromptControl)
					return userPromptControl.IsChecked ? ToggleState.On : ToggleState.Off;
				// Indeterminate only when the owner is not a UserPromptControl.
				return ToggleState.Indeterminate;
			}
		}

		#endregion

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="UserPromptControl"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Reported as Pane. The spoken type comes from the string below.
			return AutomationControlType.Pane;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		protected override string GetLocalizedControlTypeCore() {
			return "user prompt control";
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>
		/// The current pattern for this <see cref="T:System.Windows.UIElement" />.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface) {
			// ExpandCollapse is offered only when CanExpand is true, and Toggle only when
			// HasCheckBoxContent is true. Otherwise the request falls through to the base peer, so
			// clients reach the members above only in those states.
			if (Owner is UserPromptControl userPromptControl) {
				if (patternInterface == PatternInterface.ExpandCollapse)
					if (userPromptControl.CanExpand)
						return this;
				if (patternInterface == PatternInterface.Toggle)
					if (userPromptControl.HasCheckBoxContent)
						return this;
			}

			return base.GetPattern(patternInterface);
		}
	}
}
