/*
 * Adds an attached boolean property that turns on single-click editing for a DataGrid and moves
 * keyboard focus into the editor that opens. Setting it true subscribes static handlers to
 * CurrentCellChanged and PreparingCellForEdit, and waits for the grid's Loaded event first if the
 * grid is not loaded yet. When the current cell changes to an editable cell, the cell is focused,
 * selected in cell selection modes, and put into edit mode. Preparing the editor then searches the
 * editing ContentPresenter for a TextBox, MaskedTextBox or ComboBox. The match is focused through
 * a dispatcher callback, with each step that meets an unloaded element waiting for its Loaded
 * event first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Editors;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
    internal static class DataGridBehaviors
    {
        /// <summary>
        /// Using a DependencyProperty as the backing store for IsSingleClickCellEdit.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty IsSingleClickCellEditProperty =
            DependencyProperty.RegisterAttached("IsSingleClickCellEdit", typeof(bool), typeof(DataGridBehaviors),
                new FrameworkPropertyMetadata(false, OnIsSingleClickCellEditBindingPropertyChanged));

        /// <summary>
        /// Meant for a DataGrid; on any other DependencyObject the value is stored but the change
        /// callback hooks nothing.
        /// </summary>
        public static void SetIsSingleClickCellEdit(DependencyObject d, bool value) => d.SetValue(IsSingleClickCellEditProperty, value);

        public static bool GetIsSingleClickCellEdit(DependencyObject d) => (bool)d.GetValue(IsSingleClickCellEditProperty);

        /// <summary>
        /// Handlers are attached directly only to a loaded grid; otherwise OnDataGrid_Loaded
        /// attaches them later. Turning the property off on a grid that has not loaded only removes
        /// that pending Loaded hook.
        /// </summary>
        private static void OnIsSingleClickCellEditBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not DataGrid dataGrid)
                return;

            if ((bool)e.NewValue)
            {
                if (dataGrid.IsLoaded)
                {
                    dataGrid.CurrentCellChanged += OnDataGrid_CurrentCellChanged;
                    dataGrid.PreparingCellForEdit += OnDataGrid_PreparingCellForEdit;
                }
                else
                {
                    dataGrid.Loaded += OnDataGrid_Loaded;
                }
            }
            else
            {
                if (dataGrid.IsLoaded)
                {
                    dataGrid.CurrentCellChanged -= OnDataGrid_CurrentCellChanged;
                    dataGrid.PreparingCellForEdit -= OnDataGrid_PreparingCellForEdit;
                }
                else
                    dataGrid.Loaded -= OnDataGrid_Loaded;
            }
        }

        /// <summary>
        /// One-shot: it attaches both editing handlers and then removes itself, so a later Loaded
        /// event cannot subscribe them a second time.
        /// </summary>
        private static void OnDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            (sender as DataGrid).CurrentCellChanged += OnDataGrid_CurrentCellChanged;
            dataGrid.PreparingCellForEdit += OnDataGrid_PreparingCellForEdit;
            dataGrid.Loaded -= OnDataGrid_Loaded;
        }

        private static void OnDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            var dg = sender as DataGrid;
            // Null when there is no grid, the cell's content has not been generated, or its parent
            // is not a DataGridCell; in those cases nothing happens.
            var cell = TryGetDataGridCell(dg?.CurrentCell);
            if (cell != null && !cell.IsReadOnly && !cell.IsEditing)
            {
                // If cell is not focused, we focus it so it maintains consistency with the current behavior of DataGrid.
                // The only reason we need to call it focus here, because on SingleClick edit, the cell which is 
                // under the mouse becomes selected, but the currently focused cell remains focused. So we need to move 
                // the focus to the selected cell.
                if (!cell.IsFocused)
                    cell.Focus();

                // Here we need to select the cell only on for CellSelectionUnit
                if (!cell.IsSelected)
                {
                    // Because && binds tighter than ||, this reads as a non-null grid whose
                    // SelectionUnit is Cell or CellOrRowHeader; in FullRow mode the selection is
                    // left alone.
                    if (dg != null && dg.SelectionUnit == DataGridSelectionUnit.Cell ||
                        dg != null && dg.SelectionUnit == DataGridSelectionUnit.CellOrRowHeader)
                    {
                        cell.IsSelected = true;
                    }
                }

                // BeginEdit raises PreparingCellForEdit, which is where
                // OnDataGrid_PreparingCellForEdit moves focus into the editor.
                dg?.BeginEdit();
            }
        }

        /// <summary>
        /// Goes from the cell info to the element the column generated for that row item, and then
        /// to the element's parent, which is the DataGridCell. It returns null for a null argument,
        /// a null column or non-generated content.
        /// </summary>
        public static DataGridCell TryGetDataGridCell(DataGridCellInfo? dataGridCellInfo)
        {
            if (dataGridCellInfo.HasValue)
            {
                DataGridCellInfo cellInfo = dataGridCellInfo.Value;
                if (cellInfo.Column?.GetCellContent(cellInfo.Item) is FrameworkElement frameworkElement)
                {
                    return frameworkElement.Parent as DataGridCell;
                }
            }
            return null;
        }
        private static void OnDataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // When EditingElement is not a ContentPresenter, the cast gives null and FocusContent
            // returns without focusing anything.
            FocusContent(e.EditingElement as ContentPresenter);
        }

        private static void FocusContent(ContentPresenter contentPresenter)
        {
            if (contentPresenter == null)
                return;

            // The visual tree of an unloaded presenter may not exist yet, so the search waits
            // until Loaded fires and OnContentPresenter_Loaded runs it again.
            if (!contentPresenter.IsLoaded)
            {
                contentPresenter.Loaded += OnContentPresenter_Loaded;
            }
            else
            {
                // Priority order is TextBox, then MaskedTextBox, then ComboBox. A TextBox anywhere
                // under the presenter wins, even if another control type comes earlier in the
                // tree.
                var textBox = FindVisualChild<TextBox>(contentPresenter);
                if (textBox != null)
                {
                    FocusAndSelect(textBox);
                }
                else
                {
                    var maskedTextBox = FindVisualChild<MaskedTextBox>(contentPresenter);
                    if (maskedTextBox != null)
                    {
                        FocusAndSelect(maskedTextBox);
                    }
                    else
                    {
                        var comboBox = FindVisualChild<ComboBox>(contentPresenter);
                        if (comboBox != null)
                        {
                            FocusAndSelect(comboBox);
                        }
                    }
                }

            }
        }

        private static void OnContentPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is not ContentPresenter contentPresenter) return;
            // Unsubscribing before the retry makes the handler run once per presenter, and the
            // retry now takes the loaded branch.
            contentPresenter.Loaded -= OnContentPresenter_Loaded;
            FocusContent(contentPresenter);
        }

        private static void FocusAndSelect(FrameworkElement element)
        {
            if (element == null)
                return;
            if (!element.IsLoaded)
            {
               element.Loaded += OnFocusTarget_Loaded;
            }
            else
            {
                // Give it a chance to complete rendering and settle down. HitTest will be valid.
                Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    // Selecting all text first means a typed key replaces the old value instead of
                    // being inserted into it.
                    if (element is TextBox tt)
                        tt.SelectAll();
                    element.Focus();
                    // Both logical focus and keyboard focus are set so the editor receives
                    // keystrokes.
                    System.Windows.Input.Keyboard.Focus(element);
                });
            }
        }

        private static void OnFocusTarget_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                // The element is loaded by now, so this call goes straight to the dispatcher
                // branch and does not subscribe again; the handler is then detached.
                FocusAndSelect(element);
                element.Loaded -= OnFocusTarget_Loaded;
            }
        }

        /// <summary>
        /// Depth-first pre-order search that returns the first descendant of type T, visiting a
        /// child before its siblings' subtrees. The parent itself is not tested, and a null parent
        /// or a miss returns null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    if (child != null && child is T typedChild)
                        return typedChild;

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
