/*
 * Code-behind for a WPF user control whose event handlers forward UI events to a
 * KnowledgeGraphServiceViewModel taken from the sender's DataContext. Each handler does nothing
 * when the sender is not the expected control type or does not carry that view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class GeneralView : UserControl
	{
		public GeneralView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reloads the portal folder list every time the combo box gains focus, awaiting the view
		/// model's fetch.
		/// </summary>
		private async void portalFolderCombobox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (sender is System.Windows.Controls.ComboBox comboBox &&
				 comboBox.DataContext is KnowledgeGraphServiceViewModel viewModel)
			{
				await viewModel.WizardDataModel.GetPortalFolders();
			}
		}

		private void browseFileNameBtn_Click(object sender, RoutedEventArgs e)
		{
			if (sender is System.Windows.Controls.Button button &&
					button.DataContext is KnowledgeGraphServiceViewModel viewModel)
			{
				viewModel.BrowseFileNameCmd.Execute(null);
			}
		}

		private void dataStoreCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (sender is System.Windows.Controls.ComboBox comboBox &&
					comboBox.DataContext is KnowledgeGraphServiceViewModel viewModel)
			{
				// Each data store selection change first recomputes validity, then refreshes the
				// control states.
				viewModel.UpdateIsValid();
				viewModel.UpdateUiControlsStates();
			}
		}

		private void CreateNewFolderButton_Click(object sender, RoutedEventArgs e)
		{
			if (sender is System.Windows.Controls.Button button &&
					button.DataContext is KnowledgeGraphServiceViewModel viewModel)
			{
				viewModel.CreateNewFolderEntry();
			}
		}
	}
}
