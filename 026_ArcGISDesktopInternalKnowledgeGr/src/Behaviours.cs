/*
 * Attaches a ClickCommand to DataGrid rows. A single left press on a row runs the command with the
 * row's data item, and a single right press opens the context menu of the enclosing DataGrid.
 * Setting the attached property adds preview mouse handlers to the row, and clearing it removes
 * them. The shared handler walks the visual tree with GetAncestor to find the owning grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    class Behaviours
    {
        /// <summary>
        /// The change callback does all the handler wiring, so setting this property on a row is
        /// enough to turn the behaviour on.
        /// </summary>
        public static DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(Behaviours),
            new FrameworkPropertyMetadata(null, Click_PropertyChanged));

        public static ICommand GetClickCommand(UIElement element)
        {
            return (ICommand)element.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// Handlers are added only when the value changes from null to a command, and removed only
        /// when it changes from a command to null. Replacing one command with another therefore
        /// leaves exactly one pair of handlers attached. Targets that are not a DataGridRow are
        /// ignored. Removing with a fresh delegate works because delegates to the same static
        /// method compare equal.
        /// </summary>
        private static void Click_PropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            DataGridRow row = target as DataGridRow;
            if (row != null)
            {
                if (e.NewValue != null && e.OldValue == null)
                {
                    row.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
                    row.AddHandler(UIElement.PreviewMouseRightButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
                }
                else if (e.NewValue == null && e.OldValue != null)
                {
                    row.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
                    row.RemoveHandler(UIElement.PreviewMouseRightButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
                }
            }
        }

        private static void DataGridRow_Click(object sender, RoutedEventArgs e)
        {
            if (e?.OriginalSource == null)
                return;

            DataGridRow dataGridRow = sender as DataGridRow;
            if (dataGridRow == null)
                return;

            var dataGrid = GetAncestor<DataGrid>(e.OriginalSource as DependencyObject);
            if (dataGrid == null)
                return;

            MouseButtonEventArgs mouseButtonArgs = e as MouseButtonEventArgs;
            // Presses with a ClickCount of 2 or more pass through untouched, so double-clicks keep
            // their default handling.
            if ((mouseButtonArgs != null) && (mouseButtonArgs.ClickCount < 2))
            {
                if (mouseButtonArgs.ChangedButton == MouseButton.Left)
                {
                    // The left press is marked handled before the command is looked up. It is
                    // consumed even when no command is set or CanExecute returns false.
                    e.Handled = true;
                    ICommand command = GetClickCommand(dataGridRow);
                    if (command == null)
                        return;
                    if (command.CanExecute(dataGridRow.Item))
                    {
                        command.Execute(dataGridRow.Item);
                        return;
                    }
                }
                else if (mouseButtonArgs.ChangedButton == MouseButton.Right)
                {
                    e.Handled = true;
                    // Nothing is opened when the DataGrid has no ContextMenu.
                    if (dataGrid.ContextMenu != null)
                        dataGrid.ContextMenu.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// The search begins at the parent, so a reference that is itself a T is not returned. The
        /// result is null when reference is null or no ancestor of type T exists.
        /// </summary>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            if (reference == null) 
                return default(T);

            var parent = VisualTreeHelper.GetParent(reference);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent != null) 
                return (T)parent; 
            return default(T);
        }
    }
}
