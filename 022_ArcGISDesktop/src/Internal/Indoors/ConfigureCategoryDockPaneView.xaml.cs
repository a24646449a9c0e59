/*
 * Connects the category-configuration dock pane's UI events to the view model held in its
 * DataContext. Switching to the second tab resets the active map view's extent to a saved envelope
 * when navigation is shown. The back and apply buttons await view model operations. On load, each
 * generated panel-selector item gets an automation ID built from its header text.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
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

        /// <summary>
        /// Null whenever DataContext is unset or holds another type.
        /// </summary>
        private ConfigureCategoryDockPaneViewModel ViewModel => DataContext as ConfigureCategoryDockPaneViewModel;  

        /// <summary>
        /// On tab selection, restore the original map extent when the explore options are shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigureCategoriesTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as list boxes inside a tab,
            // so events not raised by a TabControl are ignored.
            if (e.Source is not TabControl)
                return;

            var tab = sender as TabControl;
            var vm = tab.DataContext as ConfigureCategoryDockPaneViewModel;
            if (vm == null)
                return;

            // reset map extent when showing explore options
            if (tab.SelectedIndex == 1 && vm.ExploreCategoriesVM.ShowNavigation 
                && vm.ExploreCategoriesVM.OriginalMapEnvelope != null)
            MapUtilities.ActiveMapViewInternal.Extent = vm.ExploreCategoriesVM.OriginalMapEnvelope;
        }

        private async void IndoorsCategoryProperties_BackButton_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.OnNavigateBack();
        }

        private async void IndoorsCategoryProperties_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.OnApplyCategoryPropertyChanges();
        }

        private void ConfigureCategoryDockPane_Loaded(object sender, RoutedEventArgs e)
        {
            // The pattern match also binds itemsControl, and the handler exits early when there
            // are no items.
            if (listboxPanelSelector is not ItemsControl itemsControl || itemsControl.Items.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                // ContainerFromIndex returns null for items whose containers have not been
                // generated yet, and those items are skipped.
                ListBoxItem toolControl = (ListBoxItem)itemsControl.ItemContainerGenerator.ContainerFromIndex(i);
                if (toolControl != null)
                {
                    PanelHeader header = toolControl.DataContext as PanelHeader;
                    if (header is not null)
                    {
                        // For example, header text "Sites" gives the ID
                        // "_configureCategories_panelSelector_Sites_".
                        AutomationProperties.SetAutomationId(toolControl,
                            "_configureCategories_panelSelector_" + header.Text + "_");
                    }
                }
            }
        }
    }
}
