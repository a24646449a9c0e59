/*
 * Code-behind for a WPF user control whose content is declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;
using MindFusion.Diagramming;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
	/// <summary>
	/// Interaction logic for GridRouterSettingsControl.xaml
	/// </summary>
	public partial class GridRouterSettingsControl : UserControl
	{
		public GridRouterSettingsControl()
		{
			// Loads the markup and creates its named child elements; they do not exist before this
			// call.
			InitializeComponent();
		}
	}
}
