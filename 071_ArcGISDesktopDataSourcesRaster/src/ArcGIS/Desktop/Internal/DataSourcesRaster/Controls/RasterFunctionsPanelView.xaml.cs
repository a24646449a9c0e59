/*
 * Code-behind for a panel whose side button flips the Expanded flag on the view model it finds
 * through its DataContext.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
	/// <summary>
	/// Interaction logic for RasterFunctionsPanelView.xaml
	/// </summary>
	internal partial class RasterFunctionsPanelView : UserControl
	{
		public RasterFunctionsPanelView()
		{
			InitializeComponent();
		}

		#region mouse handlers
		private void SidePanelButton_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only a single left-button press toggles: the second MouseDown of a double-click has
			// ClickCount 2 and returns, so one double-click flips the state once, not twice.
			if (e.ClickCount > 1 || e.LeftButton != MouseButtonState.Pressed)
				return;

			// toggle the expand panel state
			RasterFunctionsPanelViewModel vm = this.DataContext as RasterFunctionsPanelViewModel;
			// A missing DataContext, or one of another type, makes the click do nothing.
			if (vm != null)
				vm.Expanded = !vm.Expanded;
		}
		#endregion
	}
}
