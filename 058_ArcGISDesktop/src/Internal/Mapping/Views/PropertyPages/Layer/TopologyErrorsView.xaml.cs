/*
 * WPF UserControl code-behind whose only work is loading the control's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Interaction logic for TopologyErrorsView.xaml
	/// </summary>
	internal partial class TopologyErrorsView : UserControl
	{
		public TopologyErrorsView()
		{
			// Builds the XAML-declared element tree; without this call the control stays empty.
			InitializeComponent();
		}
	}
}
