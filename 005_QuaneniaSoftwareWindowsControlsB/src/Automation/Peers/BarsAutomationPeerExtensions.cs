using System;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {

	/// <summary>Name and automation id rules the peers of bar controls share.</summary>
	internal static class BarsAutomationPeerExtensions {

		/// <summary>Returns the automation id from the base rule, else the key of the bar control.</summary>
		public static string ResolveAutomationId(this UIElementAutomationPeer peer, Func<string> baseFunc) {
			var result = baseFunc?.Invoke();
			return string.IsNullOrEmpty(result) ? BarControlService.GetKey(peer.Owner) ?? string.Empty : result;
		}

		/// <summary>Returns the name from the base rule, else the title or label of the bar control.</summary>
		public static string ResolveName(this UIElementAutomationPeer peer, Func<string> baseFunc) {
			var result = baseFunc?.Invoke();
			return string.IsNullOrEmpty(result) ? BarControlService.CoerceTitleFromLabel(peer.Owner) ?? string.Empty : result;
		}
	}
}
