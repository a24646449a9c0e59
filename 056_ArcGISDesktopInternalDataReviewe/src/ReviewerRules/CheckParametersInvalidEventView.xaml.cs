/*
 * Code-behind for a WPF user control that does nothing beyond loading its XAML-defined content in
 * the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for CheckParametersInvalidEventView.xaml
	/// </summary>
	internal partial class CheckParametersInvalidEventView : UserControl
	{
		public CheckParametersInvalidEventView()
		{
			InitializeComponent();
		}
	}
}
