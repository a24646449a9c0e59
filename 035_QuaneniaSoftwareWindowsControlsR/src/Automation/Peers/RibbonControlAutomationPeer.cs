/*
 * Maps a ribbon control to UI automation. The control type is fixed when the peer is built, and
 * the name falls back from the automation name to the ribbon label and then to the screen-tip
 * header. GetPattern offers invoke, toggle or expand-collapse by the owner's type and state, and
 * the pattern members cast the owner to the same types those checks test. Every action checks
 * IsEnabled first and throws ElementNotEnabledException when the owner is disabled. Owners call
 * the two Raise methods when their popup or checked state changes, as PopupButton does for
 * IsPopupOpen.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a ribbon control to UI automation: its label is its name, buttons can be invoked, checkable buttons
	/// toggled and popup anchors expanded.
	/// </summary>
	public class RibbonControlAutomationPeer : FrameworkElementAutomationPeer, IInvokeProvider, IToggleProvider, IExpandCollapseProvider {

		/// <summary>
		/// Reported for the owner whatever it is; the one-argument constructor makes it Custom, and
		/// CheckBox also turns on the Toggle pattern.
		/// </summary>
		private readonly AutomationControlType controlType;

		/// <summary>Initializes a peer of a custom control type.</summary>
		public RibbonControlAutomationPeer(FrameworkElement owner) : this(owner, AutomationControlType.Custom) { }

		/// <summary>Initializes a peer of the given control type.</summary>
		public RibbonControlAutomationPeer(FrameworkElement owner, AutomationControlType controlType) : base(owner) {
			this.controlType = controlType;
		}

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => this.controlType;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			// An automation name set on the owner takes precedence over the ribbon fallbacks
			// below.
			string name = base.GetNameCore();
			// Example: with no label and a screen-tip header of "Paste" the name is "Paste"; a
			// header that is not a string gives an empty name.
			if (string.IsNullOrEmpty(name))
				name = RibbonControlService.GetLabel(this.Owner) ?? ScreenTipService.GetScreenTipHeader(this.Owner) as string ?? string.Empty;
			return name;
		}

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) {
			switch (patternInterface) {
				case PatternInterface.Invoke:
					// Popup buttons get no Invoke; since PopupButtonBase is an IPopupAnchor, they
					// are offered ExpandCollapse instead.
					if ((this.Owner is ControlBase) && !(this.Owner is PopupButton))
						return this;
					break;
				case PatternInterface.Toggle:
					// A CheckBox-typed peer gets Toggle even when IsChecked is null, and then
					// reports Indeterminate.
					if ((this.Owner is ButtonBase button) && (button.IsChecked != null || this.controlType == AutomationControlType.CheckBox))
						return this;
					break;
				case PatternInterface.ExpandCollapse:
					if (this.Owner is IPopupAnchor)
						return this;
					break;
			}
			return base.GetPattern(patternInterface);
		}

		/// <summary>Tells automation clients that the popup of the owner opened or closed.</summary>
		public void RaiseExpandCollapseAutomationEvent(bool oldValue, bool newValue) {
			// Both values map the same way: true to Expanded and false to Collapsed.
			this.RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, ToState(oldValue), ToState(newValue));
		}

		/// <summary>Tells automation clients that the owner's checked state changed.</summary>
		public void RaiseToggleAutomationEvent(bool? oldValue, bool? newValue) {
			this.RaisePropertyChangedEvent(TogglePatternIdentifiers.ToggleStateProperty, ToState(oldValue), ToState(newValue));
		}

		private static ExpandCollapseState ToState(bool value) => value ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;

		/// <summary>
		/// Three-way mapping: true gives On, false gives Off and null gives Indeterminate.
		/// </summary>
		private static ToggleState ToState(bool? value) => value == true ? ToggleState.On : (value == false ? ToggleState.Off : ToggleState.Indeterminate);

		#region IInvokeProvider
		/// <summary>
		/// Goes through the owner's click event with ExecuteReason.Unknown rather than setting any
		/// state directly.
		/// </summary>
		void IInvokeProvider.Invoke() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((ControlBase)this.Owner).RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Unknown));
		}
		#endregion

		#region IToggleProvider
		ToggleState IToggleProvider.ToggleState => ToState(((ButtonBase)this.Owner).IsChecked);

		/// <summary>
		/// Raises a click instead of flipping IsChecked, so the button's own click handling decides
		/// the new state.
		/// </summary>
		void IToggleProvider.Toggle() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((ControlBase)this.Owner).RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Unknown));
		}
		#endregion

		#region IExpandCollapseProvider
		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState => ToState(((IPopupAnchor)this.Owner).IsPopupOpen);

		/// <summary>
		/// Setting IsPopupOpen on a PopupButton makes its OnPropertyChanged raise the
		/// expand-collapse event through this peer.
		/// </summary>
		void IExpandCollapseProvider.Expand() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((IPopupAnchor)this.Owner).IsPopupOpen = true;
		}

		void IExpandCollapseProvider.Collapse() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((IPopupAnchor)this.Owner).IsPopupOpen = false;
		}
		#endregion
	}
}
