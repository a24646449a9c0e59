/*
 * Moves keyboard focus into the row of a newly added data grid item. Setting the NewItem
 * dependency property to a non-null value queues work at Loaded dispatcher priority. That work
 * looks up the item's row container and moves focus to the next element in tab order from the row.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xaml.Behaviors;
using System.Windows.Threading;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DataGridNewRowFocusBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Bound to the item whose row should receive focus. The callback fires only when the value
        /// changes, so assigning the same item again has no effect.
        /// </summary>
        public object NewItem
        {
            get { return (object)GetValue(NewItemProperty); }
            set { SetValue(NewItemProperty, value); }
        }

        private static void OnNewItemPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            object newItem = e.NewValue;
            // Null values are ignored, so clearing NewItem never moves focus.
            if (newItem != null)
            {
                DataGridNewRowFocusBehavior clickItemBehavior = dp as DataGridNewRowFocusBehavior;
                if (clickItemBehavior != null)
                {
                    // Need to kick off an asynch call to allow the grid's itemcontainergenerator
                    // time to build the row out so that when we ask for the row it will not be null.
                    clickItemBehavior.AssociatedObject.Dispatcher.InvokeAsync(() =>
                    {
                        DataGridRow newRow = clickItemBehavior.AssociatedObject.ItemContainerGenerator.ContainerFromItem(newItem) as DataGridRow;
                        // If the row is still not generated, for example because virtualization
                        // kept it off-screen, no focus change is made.
                        if (newRow != null)
                        {
                            newRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }, DispatcherPriority.Loaded);
                }
            }
        }

        /// <summary>
        /// The metadata attaches OnNewItemPropertyChanged, which is the only place the behaviour
        /// acts. The class adds no OnAttached logic of its own.
        /// </summary>
        public static readonly DependencyProperty NewItemProperty =
            DependencyProperty.Register("NewItem", typeof(object), typeof(DataGridNewRowFocusBehavior),
            new PropertyMetadata(new PropertyChangedCallback(OnNewItemPropertyChanged)));
    }
}
