/*
 * Code-behind for the unnecessary polygon boundaries check view; it only loads the XAML.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for UnnecessaryPolygonBoundariesCheckView.xaml
	/// </summary>
	internal partial class UnnecessaryPolygonBoundariesCheckView
	{
		public UnnecessaryPolygonBoundariesCheckView()
		{
			InitializeComponent();
		}
	}
}
