using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="BarComboBoxEmbeddedTextBox"/> control for UI Automation.
	/// </summary>
	public class BarComboBoxEmbeddedTextBoxAutomationPeer : TextBoxAutomationPeer, IExpandCollapseProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BarComboBoxEmbeddedTextBoxAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public BarComboBoxEmbeddedTextBoxAutomationPeer(BarComboBoxEmbeddedTextBox owner) : base(owner) { }

		/// <summary>
		/// Hides all nodes, controls, or content that are descendants of the UI automation element.
		/// </summary>
		void IExpandCollapseProvider.Collapse()
		{
			// A disabled text box rejects collapse with the standard UI Automation exception
			// before the popup is touched.
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// Outside a BarComboBox template, Collapse does nothing once the enablement check
			// passes.
			if (this.OwnerComboBox is { } owner)
				owner.IsPopupOpen = false;
		}

		/// <summary>
		/// Displays all child nodes, controls, or content of the UI automation element.
		/// </summary>
		void IExpandCollapseProvider.Expand()
		{
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// Expand only opens the owning combobox's popup. Outside a BarComboBox template it
			// does nothing.
			if (this.OwnerComboBox is { } owner)
				owner.IsPopupOpen = true;
		}

		/// <summary>
		/// Gets a value that indicates the state, expanded or collapsed, of the UI automation element.
		/// </summary>
		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
		{
			// Without an owning combobox the state reads Collapsed, and it is never reported as a
			// leaf node.
			get => this.OwnerComboBox is { } owner ? (owner.IsPopupOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed) : ExpandCollapseState.Collapsed;
		}

		/// <summary>
		/// Gets the owning <see cref="BarComboBox"/>.
		/// </summary>
		private BarComboBox OwnerComboBox
		{
			// The combobox is found through the templated parent, so this is null unless the text
			// box sits directly in a BarComboBox template.
			get => ((FrameworkElement)this.Owner).TemplatedParent as BarComboBox;
		}

		/// <summary>
		/// Gets the owner's ownin combobox's automation peer.
		/// </summary>
		private AutomationPeer OwnerComboBoxAutomationPeer
		{
			// FromElement returns only an existing peer. If the combobox has none yet, the name
			// and help text fall back to the text box's own.
			get => this.OwnerComboBox != null ? FromElement(this.OwnerComboBox) : null;
		}

		/// <summary>
		/// Gets the control type for the element that is associated with the automation peer.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ComboBox;

		/// <summary>
		/// Gets the string that describes the functionality of the control that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The help text.</returns>
		protected override string GetHelpTextCore() => this.OwnerComboBoxAutomationPeer?.GetHelpText() ?? base.GetHelpTextCore();

		/// <summary>
		/// Gets the string that describes the functionality of the control that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name.</returns>
		protected override string GetNameCore() => this.OwnerComboBoxAutomationPeer?.GetName() ?? base.GetNameCore();

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "bar combobox";

		/// <summary>
		/// Returns the object that supports the specified control pattern of the control that is associated with the automation peer.
		/// </summary>
		/// <param name="patternInterface">A value of the enumeration.</param>
		/// <returns>If patternInterface is PatternInterface.ExpandCollapse, the return value is <see langword="this"/> (which implements IExpandCollapseProvider).
		/// If patternInterface is not a supported value, the return value is <see langword="null"/>.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// ExpandCollapse is always offered, even outside a combobox, where it reports
			// Collapsed and changes nothing.
			if (patternInterface == PatternInterface.ExpandCollapse)
				return this;

			return base.GetPattern(patternInterface);
		}
	}
}
