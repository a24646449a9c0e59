using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="UserPromptWindow"/> class.
	/// </summary>
	public class UserPromptWindowAutomationPeer : WindowAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="UserPromptWindowAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="UserPromptWindow"/> that is associated with this peer.</param>
		public UserPromptWindowAutomationPeer(UserPromptWindow owner) : base(owner) { }

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Reports the runtime type name, so UI tests can tell prompt windows, and any
			// subclass, apart from other windows by class.
			return Owner.GetType().Name;
		}
	}
}
