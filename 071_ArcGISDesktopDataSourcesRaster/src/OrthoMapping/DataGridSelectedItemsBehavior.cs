/*
 * Copies a DataGrid's multi-row selection into a bindable SelectedItems list. Attaching subscribes
 * to SelectionChanged and detaching unsubscribes. Each change replaces the list with a fresh copy
 * of the grid's selection.
 */
using Microsoft.Xaml.Behaviors;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping {
    public class DataGridSelectedItemsBehavior : Behavior<DataGrid> {
        /// <summary>
        /// Binds two-way by default, so each new list reaches the bound source without setting Mode
        /// in XAML.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(DataGridSelectedItemsBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList SelectedItems {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        protected override void OnAttached() {
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDetaching() {
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (AssociatedObject == null) return;
            if (AssociatedObject.SelectedItems == null) return;
            // A new list is assigned every time, so the property value changes and the binding
            // pushes it; setting SelectedItems does not change the grid's selection.
            SelectedItems = new List<dynamic>(AssociatedObject.SelectedItems.Cast<dynamic>());
        }
    }
}
