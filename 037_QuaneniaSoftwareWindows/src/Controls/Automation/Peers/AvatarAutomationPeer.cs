using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Exposes an <see cref="Avatar"/> to UI automation.
/// </summary>
public class AvatarAutomationPeer : ButtonAutomationPeer {

	/// <summary>
	/// Initializes a new instance of the <see cref="AvatarAutomationPeer"/> class.
	/// </summary>
	public AvatarAutomationPeer(Avatar owner)
		: base(owner) {
	}

	/// <summary>
	/// Gets the control type, as a localized string.
	/// </summary>
	protected override string GetLocalizedControlTypeCore() {
		// Avatars keep button behaviour from ButtonAutomationPeer. Only this fixed English type
		// string differs.
		return "avatar";
	}

}
