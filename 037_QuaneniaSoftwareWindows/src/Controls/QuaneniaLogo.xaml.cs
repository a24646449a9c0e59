using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows.Controls {
	/// <summary>
	/// Displays the logo.
	/// </summary>
	[ToolboxItem(false)]
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Quanenia")]
	public partial class QuaneniaLogo: UserControl {

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneniaLogo"/> class.
		/// </summary>
		public QuaneniaLogo() {
			// Loads the control's XAML markup, which supplies the logo content; nothing is shown
			// without it.
			this.InitializeComponent();
		}

	}

}
