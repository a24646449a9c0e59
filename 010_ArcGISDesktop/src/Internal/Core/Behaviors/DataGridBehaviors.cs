/*
 * Turns on single-click editing for a DataGrid through an attached bool property. Setting it to
 * true hooks the grid's current-cell and prepare-for-edit events, or waits for Loaded if the grid
 * is not loaded yet. When the current cell moves to an editable cell, the cell is focused,
 * selected in cell selection modes and put into edit mode. When the editing element is prepared,
 * the first TextBox, MaskedTextBox or ComboBox inside it gets keyboard focus, and a TextBox also
 * has its text selected. Each stage that needs a loaded element waits for that element's Loaded
 * event and then runs again.
 */
using QuaneniaSoftware.Windows.Controls.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
    static class DataGridBehaviors
    {
        #region IsSingleClickCellEdit

        public static readonly DependencyProperty IsSingleClickCellEditProperty =
            DependencyProperty.RegisterAttached("IsSingleClickCellEdit",
                                                typeof(bool),
                                                typeof(DataGridBehaviors),
                                                new FrameworkPropertyMetadata(false, OnIsSingleClickCellEditBindingPropertyChanged));

		public static void SetIsSingleClickCellEdit(DependencyObject d, bool value)
		{
			d.SetValue(IsSingleClickCellEditProperty, value);
		}

		public static bool GetIsSingleClickCellEdit(DependencyObject d)
		{
			return (bool)d.GetValue(IsSingleClickCellEditProperty);
		}

		static void OnIsSingleClickCellEditBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not DataGrid dataGrid)
				return;

			// Handlers go on directly only when the grid is already loaded; otherwise
			// OnDataGrid_Loaded adds them later and then unsubscribes itself.
			if ((bool)e.NewValue)
			{
				if (dataGrid.IsLoaded)
				{
					dataGrid.CurrentCellChanged += OnDataGrid_CurrentCellChanged;
					dataGrid.PreparingCellForEdit += OnDataGrid_PreparingCellForEdit;
				}
				else
					dataGrid.Loaded += OnDataGrid_Loaded;
			}
			else
			{
				// This mirrors the attach branch: after load the two edit handlers are removed,
				// and before load only the pending Loaded subscription is removed.
				if (dataGrid.IsLoaded)
				{
					dataGrid.CurrentCellChanged -= OnDataGrid_CurrentCellChanged;
					dataGrid.PreparingCellForEdit -= OnDataGrid_PreparingCellForEdit;
				}
				else
					dataGrid.Loaded -= OnDataGrid_Loaded;
			}
		}

		private static void OnDataGrid_Loaded(object sender, RoutedEventArgs e)
		{
			var dataGrid = sender as DataGrid;
			if (dataGrid == null)
				return;

			(sender as DataGrid).CurrentCellChanged += OnDataGrid_CurrentCellChanged;
			dataGrid.PreparingCellForEdit += OnDataGrid_PreparingCellForEdit;
			// Unsubscribing makes the hookup run once, so a later Loaded on the same grid does not
			// add the handlers twice.
			dataGrid.Loaded -= OnDataGrid_Loaded;
		}

        private static void OnDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            // TryGetDataGridCell returns null when the current cell has no generated content, and
            // the handler then does nothing.
            DependencyObject dataGridCurrentCell = TryGetDataGridCell(dataGrid?.CurrentCell);
            if (dataGridCurrentCell is DataGridCell dataGridCell)
            {
                // Read-only cells are skipped, and so are cells already in edit, so BeginEdit is
                // not issued again for the cell being edited.
                if (!dataGridCell.IsReadOnly && !dataGridCell.IsEditing)
                {
                    if (!dataGridCell.IsFocused)
                        dataGridCell.Focus();

                    if (!dataGridCell.IsSelected)
                    {
                        // Selection is forced only in Cell and CellOrRowHeader selection modes; in
                        // other modes the cell's selection state is left alone.
                        if ((dataGrid != null && dataGrid.SelectionUnit == DataGridSelectionUnit.Cell) ||
                                (dataGrid != null && dataGrid.SelectionUnit == DataGridSelectionUnit.CellOrRowHeader))
                            dataGridCell.IsSelected = true;
                    }

                    // BeginEdit raises PreparingCellForEdit for the current cell, which leads to
                    // FocusContent.
                    dataGrid?.BeginEdit();
                }
            }
        }

		/// <summary>
		/// Finds the cell container by taking the column's generated content for the item and
		/// returning its parent. It returns null when there is no value, no column or no content,
		/// or when the parent is not a DataGridCell.
		/// </summary>
		public static DataGridCell TryGetDataGridCell(DataGridCellInfo? dataGridCellInfo)
		{
            if (dataGridCellInfo.HasValue)
            {
                var cellInfo = dataGridCellInfo.Value;
                FrameworkElement content = cellInfo.Column?.GetCellContent(cellInfo.Item);
                if (content != null)
                {
                    return content.Parent as DataGridCell;
                }
            }
			return null;
		}

        private static void OnDataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // An editing element that is not a ContentPresenter becomes null here, so focus is
            // left unchanged.
            FocusContent(e.EditingElement as ContentPresenter);
        }

        /// <summary>
        /// The search order sets the priority: a TextBox wins over a MaskedTextBox, which wins over
        /// a ComboBox, and only the first match of the chosen type is focused.
        /// </summary>
        private static void FocusContent(ContentPresenter contentPresenter)
        {
            if (contentPresenter == null)
                return;

            // wait for ContentPresenter to be loaded
            if (!contentPresenter.IsLoaded)
            {
                // The Loaded handler removes itself and calls back into this method, so the search
                // runs once after the presenter loads.
                contentPresenter.Loaded += OnContentPresenter_Loaded;
                return;
            }

            TextBox textBox = FindVisualChild<TextBox>(contentPresenter);
            if (textBox != null)
            {
                FocusAndSelect(textBox);
                return;
            }

            MaskedTextBox maskedTextBox = FindVisualChild<MaskedTextBox>(contentPresenter);
            if (maskedTextBox != null)
            {
                FocusAndSelect(maskedTextBox);
                return;
            }

            ComboBox comboBox = FindVisualChild<ComboBox>(contentPresenter);
            if (comboBox != null)
            {
                FocusAndSelect(comboBox);
                return;
            }
        }


        private static void OnContentPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is not ContentPresenter contentPresenter)
            {
                return;
            }

            contentPresenter.Loaded -= OnContentPresenter_Loaded;
            FocusContent(contentPresenter);
        }

        // wait for TextBox to be loaded before calling SelectAll()
        private static void FocusAndSelect(FrameworkElement element)
        {
            if (element == null)
                return;

            if (!element.IsLoaded)
            {
                element.Loaded += OnFocusTarget_Loaded;
                return;
            }

            // The work is queued on the dispatcher, so it runs after the current event handling
            // has finished. SelectAll applies only to a plain TextBox.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (element is TextBox textBox)
                    textBox.SelectAll();

                // keyboard focus for KeyDown events
                element.Focus();
                Keyboard.Focus(element);
            });
        }

        private static void OnFocusTarget_Loaded(object sender, RoutedEventArgs e)
        {
            var target = sender as FrameworkElement;
            if (target != null)
            {
                // Runs again now that the element is loaded; the handler is then removed, so it
                // fires only once per wait.
                FocusAndSelect(target);
                target.Loaded -= OnFocusTarget_Loaded;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree: each child is tested before its own
        /// descendants, and the first T found is returned. It returns null when the parent is null
        /// or nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);

                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        var childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                        {
                            return childOfChild;
                        }
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
