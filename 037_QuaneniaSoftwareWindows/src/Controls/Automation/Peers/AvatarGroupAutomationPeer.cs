using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Exposes an <see cref="AvatarGroup"/> to UI automation.
/// </summary>
public class AvatarGroupAutomationPeer : ItemsControlAutomationPeer {

	/// <summary>
	/// Initializes a new instance of the <see cref="AvatarGroupAutomationPeer"/> class.
	/// </summary>
	public AvatarGroupAutomationPeer(AvatarGroup owner)
		: base(owner) {
	}

	/// <summary>
	/// Creates a new <see cref="ItemAutomationPeer"/> for the specified item.
	/// </summary>
	protected override ItemAutomationPeer CreateItemAutomationPeer(object item) {
		// Each data item is exposed through a peer that delegates to its generated container.
		return new AvatarGroupItemAutomationPeer(item, this);
	}
	
	/// <summary>
	/// Returns the direct AutomationPeer children of this AutomationPeer.
	/// </summary>
	protected override List<AutomationPeer> GetChildrenCore() {
		// The overflow button is not an item. It is appended after the item peers so screen
		// readers can reach it.
		var result = base.GetChildrenCore();
		var overflowButton = ((AvatarGroup)this.Owner).OverflowButton;
		if (overflowButton != null) {
			var overflowButtonPeer = UIElementAutomationPeer.CreatePeerForElement(overflowButton);
			if (overflowButtonPeer != null) {
				// The base may return null when there are no items, so a list is created for the
				// button alone.
				result ??= new List<AutomationPeer>();
				result.Add(overflowButtonPeer);
			}
		}
		return result;
	}

	/// <summary>
	/// Gets the control type, as a localized string.
	/// </summary>
	protected override string GetLocalizedControlTypeCore() {
		// This is a fixed English string and is not localized.
		return "avatar group";
	}

}
