/*
 * Code-behind for a WPF user control. The constructor loads its XAML. When the burger popup opens,
 * the handler scans the view model's context menu for a container entry that holds an element
 * named esri_dataReviewer_dummyButton, and removes that entire entry.
 */
using System;
using System.Windows.Controls;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    // Interaction logic for ReviewerResultsPane.xaml
    internal partial class ReviewerResultsPane : UserControl
    {
        public ReviewerResultsPane()
        {
            InitializeComponent();
        }

        #region Event Handlers

        // Removes the placeholder button from the context menu when the popup opens
        private void Button_Burger_PopupOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            // If the DataContext is null or of another type, the handler does nothing.
            ReviewerResultsPaneViewModel viewModel = this.DataContext as ReviewerResultsPaneViewModel;
            if (viewModel != null)
            {
                // Any exception from the scan or the removal is swallowed, so opening the popup is
                // not interrupted by this code.
                try
                {
                    foreach (var item in viewModel.ContextMenu.Items)
                    {
                        // Only containers that are not themselves MenuItems are searched.
                        if (!(item is MenuItem) && (item is ItemsControl))
                        {
                            foreach (var childItem in (item as ItemsControl).Items)
                            {
                                var textBox = childItem as System.Windows.FrameworkElement;
                                if (textBox != null && "esri_dataReviewer_dummyButton".Equals(textBox.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The whole container is removed, not just the matching child.
                                    // Returning right after the removal stops the foreach from
                                    // enumerating a collection that has just changed.
                                    var i = viewModel.ContextMenu.Items.IndexOf(item);
                                    if (i != -1)
                                    {
                                        viewModel.ContextMenu.Items.RemoveAt(i);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                }
                catch { }
            }
        }
        #endregion Event Handlers
    }
}
