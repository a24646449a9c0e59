/*
 * Shared code-behind for the customization property pages that sends grid edit, selection and
 * visibility events to view-model interfaces. Each handler takes the view model from the
 * DataContext of the element that raised the event, not from the page. Each handler does nothing
 * when the sender is not a FrameworkElement or its view model lacks the needed interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
    public partial class BaseCustomizeView
    {
        public BaseCustomizeView()
        {
            InitializeComponent();
        }

        #region Common event handlers

        private void termsGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                var dataContext = fe.DataContext as IItemEditing;
                if (dataContext != null)
                {
                    // Sends the row's item, or null when the args or row are missing, so the view
                    // model knows which item the edit is for.
                    dataContext.setItemEditing(e?.Row?.Item);
                }
            }
        }

        private void termsGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                var dataContext = fe.DataContext as IItemEditing;
                if (dataContext != null)
                {
                    // Reports true only for a commit, and false for a cancelled edit or null args.
                    dataContext.itemEditingEnding(e?.EditAction == DataGridEditAction.Commit);
                }
            }
        }

        private void termsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                var dataContext = fe.DataContext as IItemSelectionBatch;
                if (dataContext != null)
                {
                    // Added and removed items are reported inside one start and finish pair, so
                    // the view model sees the whole selection change as one batch.
                    dataContext.SelectionBatchStart();
                    dataContext.SetItemsSelection(e.AddedItems, true);
                    dataContext.SetItemsSelection(e.RemovedItems, false);
                    dataContext.SelectionBatchFinish();
                }
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                var dataContext = fe.DataContext as IIsVisibleChangedVM;
                if (dataContext != null)
                {
                    // The old and new values are boxed bools from the IsVisible property, so the
                    // casts hold, and both are passed so the view model can tell showing from
                    // hiding.
                    dataContext.IsVisibleChanged((bool)e.OldValue, (bool)e.NewValue);
                }
            }
        }

        #endregion Common event handlers
    }
}
