/*
 * Keeps a bound IList in step with a DataGrid's selection by adding newly selected items and
 * removing deselected ones, so the list holds items in the order the user picked them. The handler
 * is subscribed on attach and unsubscribed on detach, and SelectedItems must hold a list before
 * the first selection change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// 選択順同期用の Behavior
    /// </summary>
    public class SelectedItemsBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// ビヘイビアがデータグリッドにアタッチされたときに呼び出し、
        /// DataGrid の選択変更イベントを購読して選択順を保持することを目的としたもの
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            DataGrid _grid = AssociatedObject;
            if (_grid != null)
            {
                _grid.SelectionChanged += grid_SelectionChanged;
            }
        }

        protected override void OnDetaching()
        {
            DataGrid _grid = this.AssociatedObject;

            if (_grid != null)
            {
                // Unsubscribing stops the grid's event from keeping a reference to this behavior
                // after it is removed.
                _grid.SelectionChanged -= grid_SelectionChanged;
            }

            base.OnDetaching();
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// With the null default and no binding, the first selection change throws inside the
        /// handler.
        /// </summary>
        public static DependencyProperty
            SelectedItemsProperty =
                DependencyProperty.Register("SelectedItems", typeof(IList),
                typeof(SelectedItemsBehavior), new PropertyMetadata(null));

        void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                // A fixed-size or read-only list throws NotSupportedException here.
                SelectedItems.Add(item);
            }
            foreach (var item in e.RemovedItems)
            {
                // IList.Remove drops only the first match and leaves the list unchanged when the
                // item is absent.
                SelectedItems.Remove(item);
            }
        }
    }
}
