/*
 * Code-behind for a WPF user control that adjusts combo-box and click behaviour and asks its view
 * model to reload databases whenever that list opens.
 */
using ArcGIS.Desktop.Mapping.Assistant.QueryLayer;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Interaction logic for QueryLayerContextControl.xaml
	/// </summary>
	internal partial class QueryLayerContextControl : System.Windows.Controls.UserControl
	{
		public QueryLayerContextControl()
		{
			InitializeComponent();
		}
		private void AvailableTablesCombo_DropDownClosed(object sender, EventArgs e)
		{
			// Clearing the selection after each close means picking the same table again still
			// counts as a selection change.
			AvailableTablesCombo.SelectedIndex = -1;
		}

		private void tagText_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as UIElement).Focus();
			e.Handled = true;
		}

		private void AvailableDatabasesCombo_DropDownOpened(object sender, EventArgs e)
		{
			if (this.DataContext is QueryLayerContextControlViewModel vm)
				vm.RefreshAvailableDatabases();
		}
	}
}
