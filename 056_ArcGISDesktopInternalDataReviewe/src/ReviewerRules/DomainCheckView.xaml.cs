/*
 * Code-behind whose constructor loads the domain check view's XAML layout.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal partial class DomainCheckView
	{
		public DomainCheckView()
		{
			this.InitializeComponent();
		}
	}
}
