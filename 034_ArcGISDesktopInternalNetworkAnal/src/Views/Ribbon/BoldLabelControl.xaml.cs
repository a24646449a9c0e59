/*
 * Code-behind for a WPF label user control with no logic of its own. The constructor only builds
 * the markup-defined content.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;

	/// <summary>
	/// Interaction logic for BoldLabelControl.xaml
	/// </summary>
	internal sealed partial class BoldLabelControl : UserControl
	{
		public BoldLabelControl()
		{
			InitializeComponent();
		}
	}
}
