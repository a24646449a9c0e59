/*
 * Code-behind for a WPF user control whose content and bindings are all defined in its XAML. Its
 * constructor only loads that markup.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

	/// <summary>
	/// Interaction logic for SolveDateControl.xaml
	/// </summary>
	public sealed partial class SolveDateControl : UserControl
	{
		public SolveDateControl()
		{
			InitializeComponent();
		}
	}
}
