/*
 * Forwards grid editing, grid selection and visibility events to the control's DataContext, but
 * only when it implements the matching interface; otherwise each handler does nothing. Row edits
 * are reported as a start carrying the row item, then an end flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
    public partial class EraBaseCustomizeView : UserControl
    {
        public EraBaseCustomizeView()
        {
            InitializeComponent();
        }
        private void termsGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is IItemEditing editing)
            {
                // If the event args or row are null, null is passed as the edited item.
                editing.setItemEditing(e?.Row?.Item);
            }
        }

        private void termsGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is IItemEditing editing)
            {
                // Passes true only when the edit was cancelled; a committed edit passes false.
                editing.itemEditingEnding(e?.EditAction == DataGridEditAction.Cancel);
            }
        }

        private void termsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is IItemSelectionBatch selection)
            {
                // Both updates sit inside one start/finish pair, added items first, then removed
                // items.
                selection.SelectionBatchStart();
                selection.SetItemsSelection(e.AddedItems, true);
                selection.SetItemsSelection(e.RemovedItems, false);
                selection.SelectionBatchFinish();
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is IIsVisibleChangedVM visible)
            {
                // Both casts rely on IsVisible being a bool property, so old and new values are
                // always booleans.
                visible.IsVisibleChanged(
                    (bool)e.OldValue, (bool)e.NewValue);
            }
        }
    }
}
