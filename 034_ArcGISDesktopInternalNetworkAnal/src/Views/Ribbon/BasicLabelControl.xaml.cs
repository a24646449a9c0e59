/*
 * Code-behind for a WPF label user control. Its content and styling come entirely from its XAML,
 * which the constructor loads.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;

	/// <summary>
	/// Interaction logic for BasicLabelControl.xaml
	/// </summary>
	internal sealed partial class BasicLabelControl : UserControl
	{
		public BasicLabelControl()
		{
			InitializeComponent();
		}
	}
}
