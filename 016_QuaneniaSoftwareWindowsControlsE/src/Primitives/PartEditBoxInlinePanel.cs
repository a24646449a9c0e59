using System.ComponentModel;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// Represents a panel that defines an area in which its children are arranged horizontally in a single line, similarly to a <c>WPF</c> <see cref="StackPanel"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class PartEditBoxInlinePanel : System.Windows.Controls.StackPanel {

		/// <summary>
		/// Initializes a new instance of the <see cref="PartEditBoxInlinePanel"/> class.
		/// </summary>
		public PartEditBoxInlinePanel() {
			// Children are laid out left to right in one row; the panel never switches to vertical
			// unless a caller changes Orientation after construction.
			this.Orientation = System.Windows.Controls.Orientation.Horizontal;
		}
		
	}
}
