using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="TaskTabItem"/> control for UI Automation.
	/// </summary>
	public class TaskTabItemAutomationPeer : TabItemWrapperAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskTabItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public TaskTabItemAutomationPeer(TaskTabItem owner) : base(owner) { }

		/// <summary>
		/// Gets the children elements that are associated with the automation peer.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that correspond to the child elements returned by the peer's GetChildren method.</returns>
		protected override List<AutomationPeer> GetChildrenCore() => null;

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "task tab";
	}
}
