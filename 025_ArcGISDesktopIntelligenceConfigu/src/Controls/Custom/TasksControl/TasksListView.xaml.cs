/*
 * Code-behind that waits half a second after the control loads, then moves keyboard focus to the
 * first list box item.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls.Custom.TasksControl
{
	/// <summary>
	/// Interaction logic for TasksListView.xaml
	/// </summary>
	internal partial class TasksListView : UserControl
	{
		public TasksListView()
		{
			InitializeComponent();
		}
		private async void TasksListView_OnLoaded(object sender, RoutedEventArgs e)
		{
			//added delay seems to fix focus issue
			await Task.Delay(500);
			// Stops if the list box is absent or its first item container is not generated, for
			// example when the list is empty.
			if (!(listBox?.ItemContainerGenerator.ContainerFromIndex(0) is ListBoxItem item))
				return;

			item.Focus();
		}
	}
}
