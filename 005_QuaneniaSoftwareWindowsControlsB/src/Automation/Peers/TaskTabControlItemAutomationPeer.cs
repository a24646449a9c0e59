using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="TaskTabControlItem"/> control for UI Automation.
	/// </summary>
	public class TaskTabControlItemAutomationPeer : TabItemAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskTabControlItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="item">The content that this peer wraps.</param>
		/// <param name="itemsControlAutomationPeer">The peer for the parent items control.</param>
		public TaskTabControlItemAutomationPeer(object item, TaskTabControlAutomationPeer itemsControlAutomationPeer) : base(item, itemsControlAutomationPeer) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the automation peer.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() => this.GetItemContainerPeerMethodResult(p => p.GetAutomationControlType());

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.GetItemContainerPeerMethodStringResult(p => p.GetClassName()) ?? typeof(Control).Name;

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => this.GetItemContainerPeerMethodStringResult(p => p.GetLocalizedControlType()) ?? "task tab";
	}
}
