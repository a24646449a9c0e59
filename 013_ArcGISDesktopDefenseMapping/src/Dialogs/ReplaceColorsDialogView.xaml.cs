/*
 * Lets the user reorder rows of a DataGrid of ReplaceColorItem by dragging. A press in the grid
 * sets isPressed and, if the press lands on a selected row, saves the selection in _selected,
 * because a selection change arriving after the preview event would otherwise shrink a multi-row
 * selection. A move with the button held marks a drag and starts a DragDrop carrying the selected
 * items. A later move with the button released while isPressed is still set moves the selected
 * items to just after the row under the pointer in the ItemsSource list. A press on a
 * DropDownColorPicker clears isPressed, so using a picker never reorders rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    /// <summary>
    /// Interaction logic for ReplaceColorsDialogView.xaml
    /// </summary>
    internal partial class ReplaceColorsDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {
        /// <summary>
        /// Set on a grid press and cleared on release, on a color picker press, or once a reorder
        /// has run; a set value is what lets a released-button move reorder rows.
        /// </summary>
        private bool isPressed = false;
        /// <summary>
        /// Set by any move with the left button held; the button-up handler only runs its hit test
        /// when it is set.
        /// </summary>
        private bool isDragged = false;
        /// <summary>
        /// Selected rows saved at press time, used to put the dragged items back in order, then
        /// rebuilt in grid order before the list is changed.
        /// </summary>
        private List<ReplaceColorItem> _selected = new List<ReplaceColorItem>();

        public ReplaceColorsDialogView() {
            InitializeComponent();
        }

        /// <summary>
        /// Starts at the parent of child and walks up the visual tree; it returns null at the root
        /// or at a DropDownColorPicker, so a press inside a picker is never treated as a press on a
        /// row.
        /// </summary>
        private T FindVisualParent<T>(System.Windows.DependencyObject child) where T : System.Windows.DependencyObject {
            var parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);
            if (parentObject is null) {
                return null;
            }
            if (parentObject is ArcGIS.Desktop.Internal.Mapping.Symbology.DropDownColorPicker) {
                return null;
            }
            if (parentObject is T parent) {
                return parent;
            }
            return FindVisualParent<T>(parentObject);
        }

        private void ColorTable_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var dg = sender as System.Windows.Controls.DataGrid;
            if (dg is null) {
                return;
            }

            isPressed = false;
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Released &&
                e.ChangedButton == System.Windows.Input.MouseButton.Left && isDragged) {

                if (dg.SelectedItems.Count == 0) {
                    return;
                }
                var pt = e.GetPosition(this);

                var result = System.Windows.Media.VisualTreeHelper.HitTest(this, pt);
                if (result is null) {
                    return;
                }
                var element = result.VisualHit;
                while (element is not null && System.Windows.Media.VisualTreeHelper.GetParent(element) is not null && !(element is System.Windows.Controls.DataGridRow))
                    element = System.Windows.Media.VisualTreeHelper.GetParent(element);

                if (element is null) {
                    return;
                }
                if (!(element is System.Windows.Controls.DataGridRow row))
                    return;

            }
            // Both flags are cleared only when the drag branch above finishes without returning.
            isDragged = false;
            isPressed = false;
        }

        private void ColorTable_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            var dg = sender as System.Windows.Controls.DataGrid;
            if (dg is null) {
                return;
            }

            // Runs the window's own mouse-move handling before the drag logic.
            base.OnMouseMove(e);
            //Item dragging 
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) {
                isDragged = true;
                if (dg.SelectedItems.Count == 0) {
                    return;
                }
                var pt = e.GetPosition(this);
                var result = System.Windows.Media.VisualTreeHelper.HitTest(this, pt);
                if (result is null) {
                    return;
                }
                var element = result.VisualHit;
                if (element is null) {
                    return;
                }
                // Climbs from the hit element to its DataGridRow; hitting a color picker on the
                // way stops the drag so the picker keeps its mouse input.
                while (System.Windows.Media.VisualTreeHelper.GetParent(element) is not null && !(element is System.Windows.Controls.DataGridRow)) {
                    if (element is ArcGIS.Desktop.Internal.Mapping.Symbology.DropDownColorPicker) {
                        return;
                    }
                    element = System.Windows.Media.VisualTreeHelper.GetParent(element);
                }

                if (element is null) {
                    return;
                }
                var row = element as System.Windows.Controls.DataGridRow;
                if (row is null) {
                    return;
                }
                // A drag starts only when the pointer is over a row that is already selected;
                // moves over other rows do nothing.
                if (dg.SelectedItems.Contains(row.DataContext)) {
                    //reorder selected items - because when you drag multiple items - the reordering
                    // is done based on the order the items were added to a collection.. so here we
                    // ensure the collection is ordered by the `_selected`.
                    foreach (var item in _selected)
                        if (!dg.SelectedItems.Contains(item))
                            dg.SelectedItems.Add(item);

                    //Do item dragging
                    System.Windows.DataObject data = new System.Windows.DataObject();
                    // The drag payload is a List<ReplaceColorItem> of every selected item, in the
                    // order they now sit in SelectedItems.
                    data.SetData(dg.SelectedItems.Cast<ReplaceColorItem>().ToList());
                    // Blocks until the drop ends or is cancelled, then the handler returns.
                    System.Windows.DragDrop.DoDragDrop(this, data, System.Windows.DragDropEffects.Move);
                    return;
                }
            }
            else if (e.LeftButton == System.Windows.Input.MouseButtonState.Released && isPressed) {
                if (dg.SelectedItems.Count == 0) {
                    return;
                }
                var pt = e.GetPosition(this);
                var result = System.Windows.Media.VisualTreeHelper.HitTest(this, pt);
                if (result is null) {
                    return;
                }
                var element = result.VisualHit;
                if (element is null) {
                    return;
                }
                while (System.Windows.Media.VisualTreeHelper.GetParent(element) is not null && !(element is System.Windows.Controls.DataGridRow)) {
                    if (element is ArcGIS.Desktop.Internal.Mapping.Symbology.DropDownColorPicker) {
                        return;
                    }
                    element = System.Windows.Media.VisualTreeHelper.GetParent(element);
                }

                if (element is null) {
                    return;
                }
                var row = element as System.Windows.Controls.DataGridRow;
                if (row is null) {
                    return;
                }
                // Items go after the hovered row: hovering the row at index 2 gives a target of 3.
                int targetIndex = row.GetIndex() + 1;
                isPressed = false;
                //current order is stored in the _selected array
                _selected.Clear();
                // ItemsSource must implement IList<ReplaceColorItem>, because the reorder edits
                // this list in place.
                var items = dg.ItemsSource as IList<ReplaceColorItem>;
                //get current order as stored in the ItemsSource...
                //this ensures deterministic ordering of the _selected items...
                foreach (var item in dg.Items) {
                    if (dg.SelectedItems.Contains(item)) {
                        _selected.Add((ReplaceColorItem)item);
                    }
                }

                //if they are moving items to the end of the line... 
                if (targetIndex >= items.Count) {
                    //if the collection is greater or equal to the target (end of list)
                    //just remove/add items in sequence...
                    foreach (var item in _selected) {
                        items.Remove(item);
                        targetIndex = items.Count;
                        items.Insert(targetIndex, item);
                    }
                }
                else {
                    //otherwise, they are reordering the list..
                    for (int i = _selected.Count - 1; i > -1; i--) {
                        var item = _selected[i];
                        int srcIndex = items.IndexOf(item);
                        if (targetIndex > srcIndex) {
                            targetIndex--; //offset the target (E.g. index 1 becomes 0 when removing index 0)
                        }
                        items.Remove(item);
                        items.Insert(targetIndex, item);
                    }
                }
            }
        }

        private void ColorTable_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var dg = sender as System.Windows.Controls.DataGrid;
            if (dg is null) {
                return;
            }

            isPressed = true;
            // Each press drops the previous snapshot, so _selected stays empty unless this press
            // lands on a selected row.
            _selected.Clear();
            // Null when the press is outside any row or inside a color picker.
            var dgr = FindVisualParent<System.Windows.Controls.DataGridRow>(e.OriginalSource as System.Windows.FrameworkElement);
            if (dgr is not null && dgr.IsSelected) {
                // Save due to selection changed event coming after
                // preview mouse event - which resets selection if you are dragging..
                _selected.AddRange(dg.SelectedItems.Cast<ReplaceColorItem>());
            }
        }

        /// <summary>
        /// The grid's preview handler runs first, as preview events tunnel from outer to inner
        /// elements, so clearing isPressed here undoes its press and no reorder follows.
        /// </summary>
        private void DropDownColorPicker_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (sender is not ArcGIS.Desktop.Internal.Mapping.Symbology.DropDownColorPicker dpp) {
                return;
            }
            isPressed = false;
        }
    }
}
