using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="TaskTabControl"/> control for UI Automation.
	/// </summary>
	public class TaskTabControlAutomationPeer : TabControlAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskTabControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public TaskTabControlAutomationPeer(TaskTabControl owner) : base(owner) { }

		/// <summary>
		/// Creates the child override for a single data item for the control.
		/// </summary>
		/// <param name="item">The associated data item.</param>
		protected override ItemAutomationPeer CreateItemAutomationPeer(object item) => new TaskTabControlItemAutomationPeer(item, this);

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "task tabs";
	}
}
