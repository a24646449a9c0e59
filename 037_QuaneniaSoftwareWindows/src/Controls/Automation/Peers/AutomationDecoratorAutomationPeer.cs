using QuaneniaSoftware.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Exposes a <see cref="AutomationDecorator"/> to UI automation.
/// </summary>
public class AutomationDecoratorAutomationPeer : FrameworkElementAutomationPeer {

	/// <summary>
	/// Initializes a new instance of the <see cref="AutomationDecoratorAutomationPeer"/> class.
	/// </summary>
	public AutomationDecoratorAutomationPeer(AutomationDecorator owner)
		: base(owner) {
	}

	/// <summary>
	/// When overridden in a derived class, gets the control type for the element that is associated with the UI Automation peer.
	/// </summary>
	protected override AutomationControlType GetAutomationControlTypeCore() {
		// The role is taken from the owner's ControlType property.
		return ((AutomationDecorator)this.Owner).ControlType;
	}

	/// <summary>
	/// When overridden in a derived class, is called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetChildren"/>.
	/// </summary>
	protected override List<AutomationPeer> GetChildrenCore() {
		// When AreChildrenIncluded is false, this returns null. The decorator then appears as a
		// leaf and its content is hidden from the automation tree.
		if (((AutomationDecorator)this.Owner).AreChildrenIncluded)
			return base.GetChildrenCore();
		else
			return null;
	}

	/// <summary>
	/// When overridden in a derived class, gets the name of the class for the
	/// element that is associated with this type of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/>.
	/// </summary>
	protected override string GetClassNameCore() {
		// The runtime type name is used, so derived classes report their own class name.
		return this.Owner.GetType().Name;
	}

}
