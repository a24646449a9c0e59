using QuaneniaSoftware.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Exposes a <see cref="AutomationContentControl"/> to UI automation.
/// </summary>
public class AutomationContentControlAutomationPeer : FrameworkElementAutomationPeer {

	/// <summary>
	/// Initializes a new instance of the <see cref="AutomationContentControlAutomationPeer"/> class.
	/// </summary>
	public AutomationContentControlAutomationPeer(AutomationContentControl owner)
		: base(owner) {
	}

	/// <summary>
	/// When overridden in a derived class, gets the control type for the element that is associated with the UI Automation peer.
	/// </summary>
	protected override AutomationControlType GetAutomationControlTypeCore() {
		// The role comes from the owner's ControlType, so one peer class serves any role. The
		// constructor only accepts an AutomationContentControl, so the cast does not yield null.
		return (Owner as AutomationContentControl)!.ControlType;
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
