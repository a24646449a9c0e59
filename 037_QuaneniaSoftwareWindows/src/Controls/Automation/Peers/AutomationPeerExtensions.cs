using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Interop;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Automation;
using QuaneniaSoftware.Windows.Interop;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Provides extension methods for <see cref="UIElementAutomationPeer"/> instances.
/// </summary>
public static class AutomationPeerExtensions {

	/// <summary>
	/// Returns the result of calling a get method for the provided <see cref="ItemAutomationPeer"/>.
	/// </summary>
	public static T? GetItemContainerPeerMethodResult<T>(this ItemAutomationPeer itemPeer, Func<AutomationPeer, T> getResultFunc) {
		// A null delegate or null item peer yields default(T).
		if (getResultFunc != null) {
			var container = itemPeer?.ItemsControlAutomationPeer.Owner as System.Windows.Controls.ItemsControl;
			if (container != null) {
				// The container may not be generated yet, for example when virtualized. In that
				// case the result is default(T).
				var containerForItem = container.ItemContainerGenerator.ContainerFromItem(itemPeer!.Item) as UIElement;
				if (containerForItem != null) {
					// This reuses the element's existing peer or creates one. It is null if the
					// element supplies no peer.
					var containerPeer = UIElementAutomationPeer.CreatePeerForElement(containerForItem);
					if (containerPeer != null)
						return getResultFunc(containerPeer);
				}
			}
		}
		return default;
	}

	/// <summary>
	/// Returns the result of calling a get method for the provided <see cref="ItemAutomationPeer"/>.
	/// </summary>
	public static string? GetItemContainerPeerMethodStringResult(this ItemAutomationPeer itemPeer, Func<AutomationPeer, string> getResultFunc) {
		var result = itemPeer.GetItemContainerPeerMethodResult(getResultFunc);
		// An empty result is turned into null, so callers can chain a fallback with ??.
		if (!String.IsNullOrEmpty(result))
			return result;
		return null;
	}

	/// <summary>
	/// Returns the specified string property.
	/// </summary>
	public static string? GetStringPropertyValue(this UIElementAutomationPeer elementPeer, DependencyProperty property) {
		// A null peer, a null owner or a value that is not a string all yield null, as does an
		// empty string.
		var value = elementPeer?.Owner?.GetValue(property) as string;
		if (!String.IsNullOrEmpty(value))
			return value;
		return null;
	}

}
