/*
 * Code-behind for a Metro-styled window whose constructor only loads its XAML-defined content
 * through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Interaction logic for FloodSimulationSettingsView.xaml
	/// </summary>
	internal partial class FloodSimulationSettingsView : MetroWindow
	{
		public FloodSimulationSettingsView()
		{
			InitializeComponent();
		}
	}
}
