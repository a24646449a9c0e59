/*
 * Code-behind for a pane view that passes mouse-wheel scrolling from a nested TreeView up to its
 * parent, and flips a column checkbox when it is clicked inside an already selected DataGrid row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for DisplayColumnsPaneView.xaml
    /// </summary>
    internal partial class DisplayColumnsPaneView : UserControl
    {
        public DisplayColumnsPaneView()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is not TreeView treeView || e.Handled)
                return;

            // Marking the wheel event handled stops the TreeView from using it, and the copy is
            // raised as a bubbling MouseWheelEvent on the parent so an enclosing element receives
            // the scroll instead.
            e.Handled = true;
            var newEvent = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };
            (treeView.Parent as UIElement)?.RaiseEvent(newEvent);
        }

        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var checkBox = VisualLogicalTreeHelper.FindVisualParent<CheckBox>(e.OriginalSource as DependencyObject);
            if (checkBox == null)
                return;

            if (checkBox.DataContext is not QueryResultDataColumn)
                return;

            var dataGridRow = VisualLogicalTreeHelper.FindVisualParent<DataGridRow>(checkBox);
            if (dataGridRow == null || !dataGridRow.IsSelected)
                return;

            // For selected rows the checkbox is flipped here: true becomes false and false becomes
            // true, while an indeterminate (null) state stays null.
            checkBox.IsChecked = checkBox.IsChecked == null ? null : !checkBox.IsChecked.Value;
        }
    }
}
