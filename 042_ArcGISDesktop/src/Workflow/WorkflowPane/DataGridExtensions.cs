/*
 * Mirrors a Selector's selection into an IList that is attached to the control. Setting the list
 * on a Selector creates a Synchronizer, which is stored in a second, private attached property.
 * The Synchronizer listens to SelectionChanged and applies each change to the list in place.
 * Replacing or clearing the list disposes the old Synchronizer first, so a control never feeds two
 * lists. Sync runs one way: edits made to the list are not pushed back to the control. Items
 * already selected when the list is attached are not copied into it.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Workflow.WorkflowPane
{
	class DataGridExtensions : DependencyObject
    {
        /// <summary>
        /// The list reference comes from the binding source and is not written back. Its contents
        /// are mutated by the Synchronizer, and the change callback swaps Synchronizers whenever
        /// the reference changes.
        /// </summary>
        public static readonly DependencyProperty MVVMSelectedItemsProperty = DependencyProperty.RegisterAttached("MVVMSelectedItems", typeof(IList), typeof(DataGridExtensions), 
            new FrameworkPropertyMetadata(null, OnMVVMSelectedItemsChanged){ BindsTwoWayByDefault = false });

        public static IList GetMVVMSelectedItems(DependencyObject obj)
        {
           return (IList)obj.GetValue(MVVMSelectedItemsProperty);
        }

        public static void SetMVVMSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(MVVMSelectedItemsProperty, value);
        }

        /// <summary>
        /// Pairs one control with one target list for as long as the attached list reference stays
        /// the same.
        /// </summary>
        private class Synchronizer
        {
            private readonly Selector _control;
            private IList _selItemCollection;
            public Synchronizer(Selector control, IList selItemCollection)
            {
                _control = control;
                _selItemCollection = selItemCollection;
                
                control.SelectionChanged += control_SelectionChanged;
            }

            public void Dispose()
            {
                if (_control != null)
                {
                    _control.SelectionChanged -= control_SelectionChanged;
                }
            }

            private void control_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
            {
                // Removals are applied before additions. IList.Remove drops only the first match
                // and does nothing if the item is absent, and Add appends without checking for
                // duplicates.
                foreach (var item in e.RemovedItems)
                {
                    _selItemCollection.Remove(item);
                }
                foreach (var item in e.AddedItems)
                {
                    _selItemCollection.Add(item);
                }
            }

        }

        /// <summary>
        /// Private per-element slot holding the active Synchronizer, so it can be found and
        /// unsubscribed when the list is replaced or cleared.
        /// </summary>
        private static readonly DependencyProperty SyncManagerProperty = DependencyProperty.RegisterAttached("Synchronizer", typeof(Synchronizer), typeof(DataGridExtensions), new PropertyMetadata(null));

        private static Synchronizer GetSynchronizer(DependencyObject obj)
        {
            return (Synchronizer)obj.GetValue(SyncManagerProperty);
        }

        private static void SetSychronizer(DependencyObject obj, Synchronizer value)
        {
            obj.SetValue(SyncManagerProperty, value);
        }

        private static void OnMVVMSelectedItemsChanged(DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs args)
        {
            // Reassigning the same list reference keeps the existing subscription.
            if (args.OldValue == args.NewValue)
            {
                return;
            }

            if (args.OldValue != null)
            {
                // The Synchronizer is disposed before the slot is cleared. Without that, the old
                // handler would keep writing into the previous list.
                GetSynchronizer(s)?.Dispose();
                SetSychronizer(s, null);
            }
            if (args.NewValue != null)
            {
                // Targets that are not Selectors, or values that are not ILists, get no
                // Synchronizer, and nothing reports it.
                Selector control = s as Selector;
                if (control != null)
                {
                    var items = args.NewValue as IList;
                    if (items != null)
                    {
                        SetSychronizer(s, new Synchronizer(control, items));
                    }
                }
            }


        }
    }
}
