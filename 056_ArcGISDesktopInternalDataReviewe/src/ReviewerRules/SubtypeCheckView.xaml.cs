using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules {
	/// <summary>
	/// Interaction logic for SubtypeCheckView.xaml
	/// </summary>
	internal partial class SubtypeCheckView : UserControl {
		/// <summary>
		/// Code-behind only; the view's behaviour is declared in its markup.
		/// </summary>
		public SubtypeCheckView() {
			InitializeComponent();
		}
	}
}
