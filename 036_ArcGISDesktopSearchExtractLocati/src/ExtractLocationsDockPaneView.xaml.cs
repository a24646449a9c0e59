/*
 * Code-behind for the dock pane that passes drag-drop, selection, hyperlink and load events to the
 * view model. The batch text box takes dropped files and folders as well as Unicode text, and
 * finds the character index where the drop landed. The files-and-folders list sends dropped paths
 * and selection changes to the view model one item at a time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal partial class ExtractLocationsDockPaneView
    {
        public ExtractLocationsDockPaneView()
        {
            InitializeComponent();

            Loaded += ExtractLocationsDockPaneView_Loaded;
        }

        private void ExtractLocationsDockPaneView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so UI_Loaded runs only once, because WPF can raise Loaded again
            // when the pane is reattached to the visual tree.
            Loaded -= ExtractLocationsDockPaneView_Loaded;

            (this.DataContext as IExtractLocationsVM)?. // "?." is equivalent to "if (dataContext != null)"
                UI_Loaded();
        }

        #region txtBatch event handlers

        private void txtBatch_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Starts from no effect and marks the event handled, so the text box's own drag
            // handling does not run. The helper may then set an effect for files, and plain text
            // forces Copy.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            Utils.FileFolder_DragEnterOver(sender, e);

            if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                e.Effects = DragDropEffects.Copy; // Allows dropping
            }
        }

        private void txtBatch_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            string[] dropItems = Utils.FileFolder_Drop(sender, e);
            // Starts as an empty string so the length check below works when no text was dropped.
            string droppedText = "";
            if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                droppedText = e.Data.GetData(DataFormats.UnicodeText) as string;
            }

            if (droppedText.Length > 0 || dropItems.Length > 0)
            {
                var vm = this.DataContext as IExtractLocationsVM;
                // With snapping off, the call returns -1 when the pointer is not over a character.
                // In that case the nearest character is used and the drop goes after it. For
                // example, a drop to the right of the last character of "abc" gives nearest index
                // 2, so the insert is at 3.
                int dropIndex = ((TextBox)sender).GetCharacterIndexFromPoint(e.GetPosition((TextBox)sender), false);
                if (dropIndex < 0)
                    dropIndex = ((TextBox)sender).GetCharacterIndexFromPoint(e.GetPosition((TextBox)sender), true) + 1;

                vm.ItemsDroppedOnTextDisplay(dropIndex, droppedText, dropItems, sender as TextBox);
            }
        }

        #endregion txtBatch event handlers

        #region Files/Folders event handlers

        private void FileFolder_DragEnter(object sender, DragEventArgs e)
        {
            Utils.FileFolder_DragEnterOver(sender, e);
        }

        private void FileFolder_Drop(object sender, DragEventArgs e)
        {
            string[] dropItems = Utils.FileFolder_Drop(sender, e);

            // An empty result, such as text-only content, adds nothing.
            if (dropItems.Length > 0)
                (this.DataContext as IExtractLocationsVM).ItemsAddedToFilesFolders(dropItems);
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Utils.Hyperlink_RequestNavigate(sender, e);
        }

        private void lbxFilesFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataContext = this.DataContext as IItemSelectionVM;
            // Each item is sent on its own, with no batch calls around them, unlike the grid
            // editors.
            foreach (object item in e.AddedItems)
                dataContext.SetItemSelection(item, true);
            foreach (object item in e.RemovedItems)
                dataContext.SetItemSelection(item, false);
        }

        #endregion Files/Folders event handlers
    }
}
