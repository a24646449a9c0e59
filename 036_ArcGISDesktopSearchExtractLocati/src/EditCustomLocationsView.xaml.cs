/*
 * Keeps this window's placement in application settings and lets the view model veto closing, in
 * the same two-pass way as the attributes editor. It also relays the locations grid's events to
 * whatever interfaces the view model implements. These are selection changes in batches, edit
 * start and end, and files dropped onto the grid that the drop helper accepts for the ".lxtgaz"
 * extension. Each handler checks the DataContext against its interface and does nothing when the
 * interface is missing, except BeginningEdit.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal partial class EditCustomLocationsView
    {
        public EditCustomLocationsView()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            IntPtr handle = new WindowInteropHelper(this).Handle;
            Utils.SetPlacementNoOverlaps(handle, Properties.Settings.Default.LXT_CustomLocations_Placement,
                                         "EditCustomLocationsView");
        }

        #region Window event handlers

        /// <summary>
        /// Becomes true only once the view model has agreed to close, so the re-issued Close passes
        /// straight through.
        /// </summary>
        private bool _closeConfirmed;

        private async void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            Properties.Settings.Default.LXT_CustomLocations_Placement = WindowPlacement.GetPlacement(handle);

            Properties.Settings.Default.Save();

            var dataContext = this.DataContext as IWindowVM;
            if (dataContext == null || _closeConfirmed)
                return;

            // Cancelled before the await because WPF checks e.Cancel when the async handler first
            // yields.
            e.Cancel = true;
            if (!await dataContext.CancelWindowClosingAsync())
            {
                _closeConfirmed = true;
                // Deferred through the dispatcher so the second close starts after the current
                // Closing event has finished.
                Dispatcher.BeginInvoke(new Action(Close));
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            var dataContext = this.DataContext as IWindowVM;
            if (dataContext == null)
                return;

            dataContext.WindowClosed();
        }

        #endregion Window event handlers

        #region locationsGrid event handlers

        private void locationsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataContext = this.DataContext as IItemSelectionBatch;
            if (dataContext != null)
            {
                // Additions and removals are both reported between one start and one finish call,
                // so the view model can treat the whole selection change as a single update.
                dataContext.SelectionBatchStart();
                dataContext.SetItemsSelection(e.AddedItems, true);
                dataContext.SetItemsSelection(e.RemovedItems, false);
                dataContext.SelectionBatchFinish();
            }
        }

        #region Drag-Drop

        private void locationsGrid_DragEnter(object sender, DragEventArgs e)
        {
            // The false argument and the ".lxtgaz" extension are passed to the shared helper,
            // which decides the drag effect for files and folders on this grid.
            Utils.FileFolder_DragEnterOver(sender, e, false, ".lxtgaz");
        }

        private void locationsGrid_Drop(object sender, DragEventArgs e)
        {
            string[] dropItems = Utils.FileFolder_Drop(sender, e, false, ".lxtgaz");

            var dataContext = this.DataContext as IFilesDroppedVM;
            dataContext?.filesDropped(dropItems); // "?." is equivalent to "if (dataContext != null)"
        }

        #endregion Drag-Drop

        private void locationsGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var dataContext = this.DataContext as IItemEditing;
            // Passes the item of the row being edited, or null when the event args or the row are
            // missing.
            dataContext.setItemEditing(e?.Row?.Item);
        }

        private void locationsGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            var uiElement = sender as FrameworkElement;
            if (uiElement == null)
                return;

            // Reads the view model from the grid that raised the event rather than from the
            // window.
            var dataContext = uiElement.DataContext as IItemEditing;
            if (dataContext != null)
            {
                // True only for a commit, so a cancelled row edit is reported as false and a null
                // args object also gives false.
                dataContext.itemEditingEnding(e?.EditAction == DataGridEditAction.Commit);
            }
        }

        #endregion locationsGrid event handlers
    }
}
