/*
 * Code-behind for a MetroWindow dialog whose construction only loads the window's XAML-defined
 * layout.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs {
	internal partial class ReportUpdateRelateDialogView : MetroWindow {
		public ReportUpdateRelateDialogView() {
			// Must run first so that elements named in the XAML exist before use.
			InitializeComponent();
		}
	}
}
