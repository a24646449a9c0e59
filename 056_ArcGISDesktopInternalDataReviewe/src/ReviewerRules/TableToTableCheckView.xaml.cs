using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules {
	/// <summary>
	/// Interaction logic for TableToTableCheckView.xaml
	/// </summary>
	internal partial class TableToTableCheckView : UserControl {
		/// <summary>
		/// Code-behind only; the check's behaviour lives in its view model.
		/// </summary>
		public TableToTableCheckView() {
			InitializeComponent();
		}
	}
}
