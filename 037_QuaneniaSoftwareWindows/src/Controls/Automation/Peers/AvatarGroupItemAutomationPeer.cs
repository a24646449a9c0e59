using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Provides the UI Automation peer for a <see cref="AvatarGroup"/> item.
/// </summary>
public class AvatarGroupItemAutomationPeer : ItemAutomationPeer {

	/// <summary>
	/// Initializes a new instance of the <see cref="AvatarGroupItemAutomationPeer"/> class.
	/// </summary>
	public AvatarGroupItemAutomationPeer(object item, AvatarGroupAutomationPeer itemsControlAutomationPeer)
		: base(item, itemsControlAutomationPeer) {
	}

	/// <summary>
	/// Gets the item container for this peer.
	/// </summary>
	private UIElement? GetWrapper() {
		// This returns null when the owner is not an ItemsControl or the container for the item
		// has not been generated.
		return (ItemsControlAutomationPeer?.Owner as ItemsControl)?.ItemContainerGenerator?.ContainerFromItem(base.Item) as UIElement;
	}
	
	/// <summary>
	/// Gets the UI Automation peer for the item container for this peer.
	/// </summary>
	private AutomationPeer? GetWrapperPeer() {
		var wrapper = GetWrapper();
		if (wrapper == null)
			return null;
		// When the container supplies no peer, a plain framework or element peer is built instead.
		// A new one is built on every call.
		var result = UIElementAutomationPeer.CreatePeerForElement(wrapper);
		if (result != null)
			return result;
		if (wrapper is FrameworkElement frameworkElement)
			return new FrameworkElementAutomationPeer(frameworkElement);
		return new UIElementAutomationPeer(wrapper);
	}
		
	/// <summary>
	/// Returns the control type for the <see cref="AvatarGroup"/> item that is associated with this peer.
	/// </summary>
	protected override AutomationControlType GetAutomationControlTypeCore() {
		// Without a container, the item falls back to ListItem.
		return GetWrapperPeer()?.GetAutomationControlType() ?? AutomationControlType.ListItem;
	}

	/// <summary>
	/// Gets the name of the class for the <see cref="AvatarGroup"/> item that is associated with this <see cref="AvatarGroupItemAutomationPeer"/>.
	/// </summary>
	protected override string GetClassNameCore() {
		// Without a container, this fixed class name is reported.
		return GetWrapperPeer()?.GetClassName() ?? "AvatarGroupItem";
	}
	
	/// <summary>
	/// Gets the control type for the <see cref="AvatarGroup"/> item that is associated with this peer, as a localized string.
	/// </summary>
	protected override string GetLocalizedControlTypeCore() {
		// Without a container, this fixed English string is reported.
		return GetWrapperPeer()?.GetLocalizedControlType() ?? "avatar group item";
	}

}
