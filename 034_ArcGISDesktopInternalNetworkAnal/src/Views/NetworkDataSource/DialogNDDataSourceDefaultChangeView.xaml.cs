/*
 * Connects a data-source selection dialog to its DialogNDDataSourceDefaultChangeViewModel, which
 * is taken from DataContext. Loading the dialog starts the view model's AddProjectItemsAsync, and
 * closing it calls CancelBackgroundSearch and then brings the owner window forward. A plain mouse
 * press on a list item selects that item. A plain double-click selects it and sets the view
 * model's DialogResult to true. Holding Control skips both handlers so the list box keeps its own
 * multi-select behavior, and each handler returns early when DataContext or the item's content is
 * not of the expected type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource
{
    /// <summary>
    /// Interaction logic for DialogNDDataSourceDefaultChangeView.xaml
    /// </summary>
    internal sealed partial class DialogNDDataSourceDefaultChangeView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogNDDataSourceDefaultChangeView"/> class.
        /// </summary>
        public DialogNDDataSourceDefaultChangeView()
        {
            InitializeComponent();

            

         
        }

        /// <summary>
        /// Handles the tunneling preview event, so it runs before the list box's own mouse handling
        /// and can mark the clicked item selected first.
        /// </summary>
        private void ListBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        { //https://stackoverflow.com/questions/15056201/accessing-the-content-currently-clicked-on-in-a-listboxitem
            if (!(DataContext is DialogNDDataSourceDefaultChangeViewModel viewModel))
                return;
            var box = sender as ListBoxItem;

            if (!(box?.Content is NDDataSourceConnectionItemViewModel it))
                return;

            // if control is down, leave the selection to the list box. Just return. 
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                return;

            box.IsSelected = true;
        }
        private void ListBoxItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        { 
            if (!(DataContext is DialogNDDataSourceDefaultChangeViewModel viewModel))
                return;
            var box = sender as ListBoxItem;

            if (!(box?.Content is NDDataSourceConnectionItemViewModel it))
                return;

            // if control is down, leave the selection to the list box. Just return. 
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                return;
            box.IsSelected = true;
            // The item is selected before DialogResult is set, so the double-clicked entry is
            // already selected by then.
            viewModel.DialogResult = true;
        }


        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
             (DataContext as DialogNDDataSourceDefaultChangeViewModel)?.AddProjectItemsAsync();
        }

        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (DataContext as DialogNDDataSourceDefaultChangeViewModel)?.CancelBackgroundSearch();
            // Owner is null for a dialog shown without an owner window, and in that case nothing
            // is activated.
            this.Owner?.Activate();
        }
    }
}
