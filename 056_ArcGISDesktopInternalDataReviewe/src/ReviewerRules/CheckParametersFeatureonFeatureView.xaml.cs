/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined content and the
 * class adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for CheckParametersFeatureonFeatureView.xaml
	/// </summary>
	internal partial class CheckParametersFeatureonFeatureView : UserControl
	{
		public CheckParametersFeatureonFeatureView()
		{
			InitializeComponent();
		}
	}
}
