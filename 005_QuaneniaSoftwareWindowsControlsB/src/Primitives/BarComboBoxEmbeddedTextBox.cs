using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>The text box of an editable <see cref="BarComboBox"/>.</summary>
	[ToolboxItem(false)]
	public class BarComboBoxEmbeddedTextBox : TextBox {

		/// <summary>Initializes a new instance of the <see cref="BarComboBoxEmbeddedTextBox"/> class.</summary>
		public BarComboBoxEmbeddedTextBox() {
			this.DefaultStyleKey = typeof(BarComboBoxEmbeddedTextBox);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarComboBoxEmbeddedTextBoxAutomationPeer(this);
	}
}
