/*
 * WPF UserControl code-behind that adds no logic; the constructor just loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Interaction logic for TopologyFeatureLayersView.xaml
	/// </summary>
	internal partial class TopologyFeatureLayersView : UserControl
	{
		public TopologyFeatureLayersView()
		{
			// Creates the markup-declared elements, so it must run before any of them are used.
			InitializeComponent();
		}
	}
}
