/*
 * Attached properties that add optional behaviors to a WPF DataGrid. They can suppress Enter
 * outside of edits, forward selection changes to a command, scroll the selected item into view,
 * take over mouse-wheel scrolling and sort columns through an ICustomSorter; one more property
 * makes a ContentPresenter rebuild its content. Each boolean property's change callback subscribes
 * a static handler to a grid event when the value becomes true and unsubscribes it when it becomes
 * false. The handlers keep no state and read everything from the grid and its other attached
 * properties. The command and sorter properties have no callbacks and are read only when their
 * handlers fire, so they must be set on the same grid as the switch that enables them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors
{
    public sealed class DataGridBehavior
    {
        #region Fields

        /// <summary>
        /// Default false. WPF calls a change callback only when the value really changes, so
        /// setting true twice does not subscribe the handler twice; the same holds for every
        /// boolean switch in this class.
        /// </summary>
        public static readonly DependencyProperty NavigateRowsWhenPressEnterProperty = DependencyProperty.RegisterAttached(
         "NavigateRowsWhenPressEnter",
         typeof(bool),
         typeof(DataGridBehavior),
         new UIPropertyMetadata(false, OnNavigateRowsWhenPressEnter));

        /// <summary>
        /// Turns on forwarding of the grid's own selection changes to the command stored in
        /// DataGridSelectionChangedCommand.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached(
         "SelectionChanged",
         typeof(bool),
         typeof(DataGridBehavior),
         new UIPropertyMetadata(false, OnSelectionChanged));

        /// <summary>
        /// Has no change callback and is read at each selection change, so it can be set or
        /// replaced at any time; it does nothing unless SelectionChanged is true on the same grid.
        /// </summary>
        public static readonly DependencyProperty DataGridSelectionChangedCommand = DependencyProperty.RegisterAttached(
            "DataGridSelectionChangedCommand", typeof(ICommand), typeof(DataGridBehavior), (new FrameworkPropertyMetadata(null, null)));

        /// <summary>
        /// When turned on while an item is already selected, that item is also scrolled into view
        /// once, not only on later selection changes.
        /// </summary>
        public static readonly DependencyProperty AutoScrollIntoViewProperty = DependencyProperty.RegisterAttached(
          "AutoScrollIntoView",
          typeof(bool),
          typeof(DataGridBehavior),
          new UIPropertyMetadata(false, OnAutoScrollIntoViewWhenSelectionChanged));

        /// <summary>
        /// When true, wheel input over the grid is handled by dataGrid_PreviewMouseWheel instead of
        /// the grid's default scrolling.
        /// </summary>
        public static readonly DependencyProperty AllowScrollProperty = DependencyProperty.RegisterAttached(
         "AllowScroll",
         typeof(bool),
         typeof(DataGridBehavior),
         new UIPropertyMetadata(false, OnAllowScrollChanged));


        /// <summary>
        /// Unlike the others, this property has a change callback that only acts on a
        /// ContentPresenter, and its getter and setter accept any element. Set on any other
        /// element, the callback returns without doing anything.
        /// </summary>
        public static readonly DependencyProperty UpdateTriggerProperty = DependencyProperty.RegisterAttached(
        "UpdateTrigger",
        typeof(object),
        typeof(DataGridBehavior),
        new FrameworkPropertyMetadata(OnUpdateTriggerChanged));

        #endregion
        #region DependencyProperty
        public static bool GetNavigateRowsWhenPressEnter(DataGrid datagrid)
        {
            return (bool)datagrid.GetValue(NavigateRowsWhenPressEnterProperty);
        }

        public static void SetNavigateRowsWhenPressEnter(DataGrid datagrid, bool value)
        {
            datagrid.SetValue(NavigateRowsWhenPressEnterProperty, value);
        }

        /// <summary>
        /// Non-DataGrid targets are ignored, so setting the property in a style shared with other
        /// elements has no effect on them.
        /// </summary>
        private static void OnNavigateRowsWhenPressEnter(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is DataGrid grid))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                grid.PreviewKeyDown += dataGrid_PreviewKeyDownEnter;
            }
            else
            {
                grid.PreviewKeyDown -= dataGrid_PreviewKeyDownEnter;
            }
        }

        /// <summary>
        /// Marks Return as handled in the tunneling phase when it comes from a cell or row and the
        /// selected row is not being edited, so the grid's own Enter handling does not run; while
        /// the row is editing, Enter passes through unchanged. All other keys are left alone.
        /// </summary>
        static void dataGrid_PreviewKeyDownEnter(object sender, KeyEventArgs e)
        {
            // Keys raised from editing controls inside a cell, or from the grid itself, return
            // here untouched.
            if (!(e.OriginalSource is DataGridCell) && !(e.OriginalSource is DataGridRow))
                return;


            if (!(e.Source is DataGrid grid))
                return;

            if (grid.SelectedItem == null)
                return;

            // ContainerFromItem gives null when the selected row has no generated container, for
            // example when it is virtualized out of view; the key is then not touched.
            var row = grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem) as DataGridRow;
            if (row == null)
                return;

            if (!row.IsEditing && e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        public static bool GetSelectionChanged(DataGrid dataGrid)
        {
            return (bool)dataGrid.GetValue(SelectionChangedProperty);
        }

        public static void SetSelectionChanged(DataGrid dataGrid, bool value)
        {
            dataGrid.SetValue(SelectionChangedProperty, value);
        }

        static void OnSelectionChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is DataGrid grid))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                // By parameter types, the method group resolves to the routed-event overload
                // below, not to this callback; delegate variance lets its RoutedEventArgs
                // parameter accept SelectionChangedEventArgs.
                grid.SelectionChanged += OnSelectionChanged;
            }
            else
            {
                grid.SelectionChanged -= OnSelectionChanged;
            }
        }

        static void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectionChanged bubbles, so a ComboBox or ListBox inside a cell would also raise it
            // on the grid; comparing sender with OriginalSource keeps only the grid's own changes.
            if (sender != e.OriginalSource) return;
            DataGrid grid = e.OriginalSource as DataGrid;
            if (grid == null) return;

            ICommand command = GetDataGridSelectionChangedCommand(sender as UIElement);
            if (command != null)
            {
                // The argument is the grid's SelectedItems list, so the command sees every
                // selected item, not just SelectedItem.
                command.Execute(grid.SelectedItems);
            }
        }

        public static void SetDataGridSelectionChangedCommand(FrameworkElement element, ICommand value)
        {
            element.SetValue(DataGridSelectionChangedCommand, value);
        }

        /// <summary>
        /// The getter takes any UIElement while the setter needs a FrameworkElement; the handler
        /// passes the grid, which satisfies both.
        /// </summary>
        public static ICommand GetDataGridSelectionChangedCommand(UIElement element)
        {
            return (ICommand)element.GetValue(DataGridSelectionChangedCommand);
        }
        /// <summary>
        /// 如果DataGrid含有数据，当 SelectedItem 的值改变时，根据需自动调用ScrollIntoView
        /// </summary>
        public static bool GetAutoScrollIntoView(DataGrid dataGrid)
        {
            return (bool)dataGrid.GetValue(AutoScrollIntoViewProperty);
        }

        public static void SetAutoScrollIntoView(DataGrid dataGrid, bool value)
        {
            dataGrid.SetValue(AutoScrollIntoViewProperty, value);
        }

        /// <summary>
        /// Turning the switch on with an item already selected schedules one scroll, because no
        /// SelectionChanged would otherwise fire for that existing selection.
        /// </summary>
        static void OnAutoScrollIntoViewWhenSelectionChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // 检查depObj是不是DataGrid.
            if (!(depObj is DataGrid dataGrid))
                return;

            if (!(e.NewValue is bool))
                return;

            try
            {
                if ((bool)e.NewValue)
                {
                    dataGrid.SelectionChanged += OnDataGridSelectionChanged;
                    if (dataGrid.SelectedItem != null)
                    {
                        // BeginInvoke queues the scroll behind the current dispatcher work. By the
                        // time it runs, the selection or the items may have changed, which is why
                        // the lambda checks them again.
                        dataGrid.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (!(dataGrid.SelectedItem == null || dataGrid.Items == null || dataGrid.Items.Count <= 0))
                                    // SelectedItem 的值可能在某种情况下会变化为null，导致某些异常
                                {
                                    // Make sure the layout is completed.
                                    dataGrid.UpdateLayout();
                                    // UpdateLayout runs first so the rows are measured before
                                    // ScrollIntoView positions the selected one.
                                    dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                                }
                            }
                            catch
                            {
                                // Failures inside the queued scroll are only traced; the catch-all
                                // keeps them from reaching the dispatcher.
                                Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
                            }
                        }));
                    }
                }
                else
                {
                    dataGrid.SelectionChanged -= OnDataGridSelectionChanged;
                }
            }
            catch
            {
                Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
            }
        }

        /// <summary>
        /// Queues the same scroll as above for each change in the grid's own selection; the sender
        /// check filters out nested selectors, as in OnSelectionChanged.
        /// </summary>
        static void OnDataGridSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != e.OriginalSource) return;
                var dataGrid = e.OriginalSource as DataGrid;
                if (dataGrid != null && dataGrid.SelectedItem != null)
                {
                    dataGrid.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (!(dataGrid.SelectedItem == null || dataGrid.Items == null || dataGrid.Items.Count <= 0))
                            {
                                dataGrid.UpdateLayout();
                                dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                            }
                        }
                        catch
                        {
                            Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
                        }
                    }));
                }
            }
            catch
            {
                Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
            }
        }

       
        /// <summary>
        /// 设置DataGrid 是否允许滚轮滚动
        /// </summary>
        public static bool GetAllowScroll(DataGrid dataGrid)
        {
            return (bool)dataGrid.GetValue(AllowScrollProperty);
        }

        public static void SetAllowScroll(DataGrid dataGrid, bool value)
        {
            dataGrid.SetValue(AllowScrollProperty, value);
        }

        static void OnAllowScrollChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is DataGrid grid))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                grid.PreviewMouseWheel += dataGrid_PreviewMouseWheel;
            }
            else
            {
                grid.PreviewMouseWheel -= dataGrid_PreviewMouseWheel;
            }
        }

        /// <summary>
        /// Scrolls the ScrollViewer returned by the hierarchy helper for the event source, by the
        /// wheel delta, and marks the event handled so the default wheel scrolling does not also
        /// run. For example, a Delta of 120 at VerticalOffset 300 requests offset 180, in the
        /// viewer's offset units, moving toward the start.
        /// </summary>
        static void dataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer ScrollViewerObj = NavigateControlsHierarchyHelper.FindVisualParent<ScrollViewer>(e.Source as UIElement);

            // With no ScrollViewer the event stays unhandled and the default wheel handling
            // applies.
            if (ScrollViewerObj == null)
                return;

            ScrollViewerObj.ScrollToVerticalOffset(ScrollViewerObj.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Indicate the arbitrary object that trigger the update of this element.
        /// Typically, this is the ItemsSource of the DataGrid.
        /// </summary>
        public static object GetUpdateTrigger(DependencyObject depObj)
        {
            // A null element returns null rather than throwing; the setter likewise ignores a null
            // element.
            return depObj?.GetValue(UpdateTriggerProperty);
        }

        public static void SetUpdateTrigger(DependencyObject depObj, object value)
        {
            depObj?.SetValue(UpdateTriggerProperty, value);
        }

        /// <summary>
        /// Any change of the trigger value clears Content and then puts the same object back. The
        /// two property changes make the presenter treat it as new content and rebuild its visuals
        /// even though the content object itself is unchanged.
        /// </summary>
        static void OnUpdateTriggerChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is ContentPresenter presenter))
                return;

            var content = presenter.Content;
            presenter.Content = null;
            presenter.Content = content;
        }

        public static bool GetAllowCustomSort(DataGrid dg)
        {
            return (bool)dg.GetValue(AllowCustomSortProperty);
        }

        public static void SetAllowCustomSort(DataGrid dg, bool value)
        {
            dg.SetValue(AllowCustomSortProperty, value);
        }

        // Using a DependencyProperty as the backing store for AllowCustomSort.
        public static readonly DependencyProperty AllowCustomSortProperty =
            DependencyProperty.RegisterAttached("AllowCustomSort", typeof(bool), typeof(DataGridBehavior),
            new UIPropertyMetadata(false, OnAllowCustomSortChanged));

        static void OnAllowCustomSortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DataGrid dataGrid))
                return;

            // Both casts rely on the property being typed bool with default false, so neither
            // value is ever null.
            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            // Only a change from false to true subscribes; for a bool the only other change is
            // true to false, which unsubscribes. Removing with a new delegate works because
            // delegates for the same static method compare equal.
            if (!oldValue && newValue)
            {
                dataGrid.Sorting += new DataGridSortingEventHandler(HandleCustomSorting);
            }
            else
            {
                dataGrid.Sorting -= new DataGridSortingEventHandler(HandleCustomSorting);
            }
        }

        public static ICustomSorter GetCustomSorter(DataGrid dg)
        {
            return (ICustomSorter)dg.GetValue(CustomSorterProperty);
        }

        public static void SetCustomSorter(DataGrid dg, ICustomSorter value)
        {
            dg.SetValue(CustomSorterProperty, value);
        }

        // Using a DependencyProperty as the backing store for CustomSorter.
        public static readonly DependencyProperty CustomSorterProperty =
            DependencyProperty.RegisterAttached("CustomSorter", typeof(ICustomSorter), typeof(DataGridBehavior));

        /// <summary>
        /// Runs before the grid's own sorting. If it marks the event handled, the grid skips its
        /// default sort, so this code must set the column's direction itself.
        /// </summary>
        static void HandleCustomSorting(object sender, DataGridSortingEventArgs e)
        {
            if (!(sender is DataGrid dg) || !GetAllowCustomSort(dg))
                return;

            ListCollectionView icv = dg.ItemsSource as ListCollectionView;
            if (icv == null)
                return;

            // this only works with a grid whose ItemsSource
            // is bound to a ListCollectionView
            // Note that this is not the case if you are using
            // the MVVM pattern, where the ItemsSource is
            // more likely to be bound to an ObservableCollection.
            string path = e.Column.SortMemberPath;
            // Columns without a SortMemberPath fall through to the grid's default sorting, as
            // every other early return in this method does.
            if (String.IsNullOrWhiteSpace(path))
                return;

            ICustomSorter comparer = GetCustomSorter(dg);
            if (comparer == null)
                return;

            // Flips the column's current direction: Ascending becomes Descending, while Descending
            // or null (never sorted) becomes Ascending, so the first click on a column sorts
            // ascending.
            ListSortDirection direction = (e.Column.SortDirection == ListSortDirection.Ascending) ?
                ListSortDirection.Descending : ListSortDirection.Ascending;
            // Path and direction are written to the sorter before CanSort is read, so CanSort can
            // judge them; when it refuses, the sorter keeps these values and the grid sorts by
            // itself.
            comparer.SortMemberPath = path;
            comparer.SortDirection = direction;
            if (!comparer.CanSort)
            {
                return;
            }
            // Marking the event handled stops the grid from sorting and from updating the column's
            // sort arrow, hence the next step.
            e.Handled = true;

            // update the sort direction of the column
            e.Column.SortDirection = direction;

            // set the custom class to handle the actual sorting
            icv.CustomSort = comparer;
        }
        #endregion

        /// <summary>
        /// 提供一个 Sorter 帮助排序操作，在DataTable 为 ItemsSource 时可用，且不可参与 MVVM模式
        /// </summary>
        public interface ICustomSorter : IComparer
        {
            ListSortDirection SortDirection { get; set; }
            string SortMemberPath { get; set; }
            /// <summary>
            /// Read after SortMemberPath and SortDirection have been set for the clicked column;
            /// false leaves that sort to the grid.
            /// </summary>
            bool CanSort { get; }
        }
    }
}
