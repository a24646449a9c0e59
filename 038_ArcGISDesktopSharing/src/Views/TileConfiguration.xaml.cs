/*
 * Code-behind for the tiling configuration view of the sharing pane. The constructor finds the
 * sharing dock pane and takes a WebLayerViewModel either directly from its current view model or
 * from a web map's ServiceConfigVM. A class-wide ComboBoxItem click handler, registered once,
 * raises an empty SelectionChanged when the already-selected tiling scheme is clicked again. The
 * combo box's SelectionChanged handler then redraws the tiling options through
 * ChangingTilingScheme, but never on its first firing. The radio button handlers swap a label
 * between the AssociatedFSAdded and AssociatedFSRemoved texts, and the existing-cache option asks
 * the DataContext view model to check for an orphaned cache.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Sharing.Views;


namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for TileConfiguration.xaml
    /// </summary>
    internal partial class TileConfiguration
    {
        /// <summary>
        /// Stays null when the pane is not found or its current view model is neither type, and
        /// then no tiling scheme redraw happens.
        /// </summary>
        private WebLayerViewModel webLayerVM = null;
        /// <summary>
        /// Set by the first SelectionChanged, so the selection made during initial loading never
        /// calls ChangingTilingScheme.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Static because RegisterClassHandler applies to every ComboBoxItem in the application, so
        /// registering per instance would add duplicate handlers.
        /// </summary>
        private static bool _comboBoxItemHandlerRegistered;

        public TileConfiguration()
        {
            InitializeComponent();
            _initialized = false;

            SharingPaneViewModel viewModel = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (viewModel != null)
            {
                if (viewModel.CurrentViewModel is WebLayerViewModel)
                {
                    webLayerVM = viewModel.CurrentViewModel as WebLayerViewModel;
                }
                else if (viewModel.CurrentViewModel is WebMapViewModel)
                {
                    webLayerVM = (viewModel.CurrentViewModel as WebMapViewModel).ServiceConfigVM;
                }
            }

            // register a "physical clicked" for all comboboxitem in pane
            if (!_comboBoxItemHandlerRegistered)
            {
                _comboBoxItemHandlerRegistered = true;
                // The final true makes the handler run even when the click was already marked
                // handled.
                EventManager.RegisterClassHandler(typeof(ComboBoxItem), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(ComboBoxSelfSelection), true);
            }
        }


        private static void ComboBoxSelfSelection(object sender, MouseButtonEventArgs e)
        {

            e.Handled = true;
            var comboBoxItem = sender as ComboBoxItem;
            if (comboBoxItem == null)
                return;

            var comboBox = ItemsControl.ItemsControlFromItemContainer(comboBoxItem) as ComboBox;
            if (comboBox == null)
                return;

            if (!(comboBoxItem.Content is TilingSchemaViewModel))
                return;

            // True only when the clicked item is the current selection, a click that produces no
            // SelectionChanged of its own.
            if (comboBox.SelectedValue == comboBoxItem.Content)
            {
                // Workaround over a flaw in comboboxitem set sealed event to be called everytime the selected item is clicked
                if (comboBox.IsDropDownOpen)
                {
                    // Empty added and removed lists let tilingSchemeComboBox_SelectionChanged run
                    // with the selection unchanged, redrawing the tiling options.
                    comboBox.RaiseEvent(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new List<TilingSchemaViewModel>(), new List<TilingSchemaViewModel>()));
                }
                comboBox.IsDropDownOpen = false;
            }
        }

        private async void tilingSchemeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // A null or hidden combo box only consumes the first-event flag and triggers no
            // redraw.
            if (comboBox == null || !comboBox.IsVisible)
            {
                if (!_initialized)
                {
                    _initialized = true;
                }
                return;
            }

            // re draw the tiling scheme options when the configuration tiling option is selected
            if (webLayerVM != null && _initialized && !webLayerVM.ShowTilingSchemeSameAsService)
            {
                await webLayerVM.ChangingTilingScheme();
            }

            if (!_initialized)
            {
                _initialized = true;
            }
        }

        private void cacheOnServerRB_Clicked(object sender, RoutedEventArgs e)
        {
            // Skips the update when the label already shows this text.
            if (vectorTileBuddyFSInfoLabel.Content.ToString() == SharingPaneViewRes.AssociatedFSAdded)
            {
                return;
            }
            vectorTileBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSAdded;
            vectorTileBuddyFSInfoLabel.Visibility = Visibility.Visible;
        }

        private void cacheOnClientRB_Click(object sender, RoutedEventArgs e)
        {
            if (vectorTileBuddyFSInfoLabel.Content.ToString() == SharingPaneViewRes.AssociatedFSRemoved)
            {
                return;
            }
            vectorTileBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSRemoved;
            vectorTileBuddyFSInfoLabel.Visibility = Visibility.Visible;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so both null and false fall through to the
            // AssociatedFSRemoved text. Visibility is left as it is.
            if (cacheOnServerRB.IsChecked.Equals(true))
            {
                vectorTileBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSAdded;
                return;
            }
            vectorTileBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSRemoved;
        }

        private async void usingExistingcacheImageRD_Click(object sender, RoutedEventArgs e)
        {
            // Reads the view model from DataContext rather than the webLayerVM field found in the
            // constructor.
            var web_layer_vm = this.DataContext as WebLayerViewModel;
            if (null == web_layer_vm)
                return;

            await web_layer_vm.CheckOrphanedCache();
        }
    }

}
