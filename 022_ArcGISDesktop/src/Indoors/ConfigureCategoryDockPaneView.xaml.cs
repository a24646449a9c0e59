/*
 * Code-behind for the category configuration dock pane. It restores the saved map extent when the
 * second tab is chosen while navigation is shown. It forwards the properties panel's back and
 * apply buttons to the view model's async handlers, and it tags the panel selector's items with
 * automation ids once loaded.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Interaction logic for ConfigureCategoryDockPaneView.xaml
	/// </summary>
	public partial class ConfigureCategoryDockPaneView : UserControl
	{
		public ConfigureCategoryDockPaneView()
		{
			InitializeComponent();

		}

		private ConfigureCategoryDockPaneViewModel ViewModel => DataContext as ConfigureCategoryDockPaneViewModel;

		private void ConfigureCategoriesTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged bubbles up from nested selectors such as list boxes, so only
			// changes raised by the TabControl itself are handled.
			if (e.Source is TabControl)
			{
				TabControl tabControl = sender as TabControl;
				ConfigureCategoryDockPaneViewModel viewModel = tabControl.DataContext as ConfigureCategoryDockPaneViewModel;
				if (viewModel != null)
				{
					if ((tabControl.SelectedIndex == 1) && (viewModel.ExploreCategoriesVM.ShowNavigation))
					{
						if (viewModel.ExploreCategoriesVM.OriginalMapEnvelope != null)
							MapUtilities.ActiveMapViewInternal.Extent = viewModel.ExploreCategoriesVM.OriginalMapEnvelope;
					}
				}
			}
		}

		/// <summary>
		/// ViewModel is null when DataContext is not the expected type; these async void handlers
		/// assume it is set.
		/// </summary>
		private async void IndoorsCategoryProperties_BackButton_Click(object sender, RoutedEventArgs e)
		{
			await ViewModel.OnNavigateBack();
		}

		private async void IndoorsCategoryProperties_ApplyButton_Click(object sender, RoutedEventArgs e)
		{
			await ViewModel.OnApplyCategoryPropertyChanges();
		}
		/// <summary>
		/// Containers not yet generated come back null and are skipped. A header whose Text is
		/// "Groups" gets the id "_configureCategories_panelSelector_Groups_".
		/// </summary>
		private void ConfigureCategoryDockPane_Loaded(object sender, RoutedEventArgs e)
		{
			var listbox = listboxPanelSelector;
			if (listbox != null && listbox.Items.Count > 0)
			{
				for (int i = 0; i < listbox.Items.Count; i++)
				{
					var listitem = (ListBoxItem)listbox.ItemContainerGenerator.ContainerFromIndex(i);
					if (listitem != null)
					{
						var panelHeader = listitem.DataContext as PanelHeader;
						if (panelHeader != null)
						{
							AutomationProperties.SetAutomationId(listitem, $"_configureCategories_panelSelector_{panelHeader.Text}_");
						}
					}

				}
			}
		}
	}
}
