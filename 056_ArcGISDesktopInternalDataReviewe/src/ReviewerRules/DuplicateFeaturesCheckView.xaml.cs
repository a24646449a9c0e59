/*
 * Code-behind whose constructor loads the duplicate features check view's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal partial class DuplicateFeaturesCheckView
	{
		public DuplicateFeaturesCheckView()
		{
			this.InitializeComponent();
		}
	}
}
