/*
 * Code-behind for the holds grid. Expanding or collapsing an expander walks up the visual tree to
 * its DataGridRow and shows or hides that row's details, and the delete and release buttons run
 * their bound command on mouse press.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Interaction logic for Holds.xaml
	/// </summary>
	internal partial class Holds : UserControl
	{
		public Holds()
		{
			this.InitializeComponent();
		}

		private void Expander_Expanded(object sender, RoutedEventArgs e)
		{

			Visual vsender = sender as Visual;
			// Walks up through parents until a DataGridRow is found; if there is none, the loop
			// ends at the root and nothing changes.
			while (vsender != null)
			{
				if (vsender is DataGridRow)
				{
					(vsender as DataGridRow).DetailsVisibility = Visibility.Visible;
					break;
				}
				vsender = VisualTreeHelper.GetParent(vsender) as Visual;
			}
		}

		private void Expander_Collapsed(object sender, RoutedEventArgs e)
		{
			Visual vsender = sender as Visual;
			while (vsender != null)
			{
				if (vsender is DataGridRow)
				{
					(vsender as DataGridRow).DetailsVisibility = Visibility.Collapsed;
					break;
				}
				vsender = VisualTreeHelper.GetParent(vsender) as Visual;
			}
		}

		private void DeleteButton_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Marking the preview event handled stops it routing further, so the command is run
			// here directly with the button's parameter; a press whose source is not a Button does
			// nothing.
			e.Handled = true;
			Button button = e.Source as Button;
			if (button == null)
				return;
			button.Command.Execute(button.CommandParameter);
		}

		private void ReleaseButton_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			e.Handled = true;
			Button button = e.Source as Button;
			if (button == null)
				return;
			button.Command.Execute(button.CommandParameter);
		}
	}
}
