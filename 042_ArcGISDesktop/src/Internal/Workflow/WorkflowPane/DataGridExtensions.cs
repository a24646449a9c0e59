/*
 * Keeps a view-model list in step with a Selector's selection through the attached
 * MVVMSelectedItems property. When the property receives a new list, the change callback disposes
 * the Synchronizer stored on the control for the old list and creates one for the new list,
 * keeping it in a private attached property. Each Synchronizer listens to SelectionChanged and
 * removes deselected items from the list, then adds newly selected ones. Updates flow from control
 * to list only; nothing here pushes list changes back to the control.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class DataGridExtensions : DependencyObject
    {
        /// <summary>
        /// BindsTwoWayByDefault is false, so a binding without an explicit Mode is one-way: the
        /// list object flows from the view model to the control, and its contents are then changed
        /// in place by the Synchronizer.
        /// </summary>
        public static readonly DependencyProperty MVVMSelectedItemsProperty =
            DependencyProperty.RegisterAttached("MVVMSelectedItems", typeof(IList), typeof(DataGridExtensions), new FrameworkPropertyMetadata(null, OnMVVMSelectedItemsChanged) { BindsTwoWayByDefault = false });

        public static IList GetMVVMSelectedItems(DependencyObject obj)
        {
            return (IList)obj.GetValue(MVVMSelectedItemsProperty);
        }

        public static void SetMVVMSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(MVVMSelectedItemsProperty, value);
        }


        /// <summary>
        /// Holds the live Synchronizer per control so it can be detached when the bound list is
        /// replaced or cleared.
        /// </summary>
        private static readonly DependencyProperty SyncManagerProperty =
            DependencyProperty.RegisterAttached("Synchronizer", typeof(Synchronizer), typeof(DataGridExtensions));
        private static Synchronizer GetSynchronizer(DependencyObject obj)
        {
            return (Synchronizer)obj.GetValue(SyncManagerProperty);
        }
        private static void SetSychronizer(DependencyObject obj, Synchronizer value)
        {
            obj.SetValue(SyncManagerProperty, value);
        }
        class Synchronizer
        {
            private readonly Selector _control;
            /// <summary>
            /// Items are added and removed directly on the list the view model supplied, so an
            /// observable list raises its own change events for each item.
            /// </summary>
            private IList _selItemCollection;

            /// <summary>
            /// Subscribes in the constructor, so tracking starts as soon as the object exists; the
            /// list is not seeded with the control's current selection, so items selected earlier
            /// are not in it.
            /// </summary>
            public Synchronizer(Selector control, IList selItemCollection)
            {
                this._control = control;
                this._selItemCollection = selItemCollection;
                control.SelectionChanged += control_SelectionChanged;
            }

            public void Dispose()
            {
                if (_control != null)
                {
                    _control.SelectionChanged -= control_SelectionChanged;
                }
            }

            /// <summary>
            /// Applies only the event's delta instead of copying the whole selection, and Add does
            /// not check for duplicates, so the list has to start out matching the selection to
            /// stay in step.
            /// </summary>
            void control_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                foreach (var item in e.RemovedItems)
                {
                    this._selItemCollection.Remove(item);
                }

                foreach (var item in e.AddedItems)
                {
                    this._selItemCollection.Add(item);
                }
            }
        }

        private static void OnMVVMSelectedItemsChanged(DependencyObject s, DependencyPropertyChangedEventArgs args)
        {
            // Setting the same list again is ignored, so the existing Synchronizer is kept and
            // SelectionChanged handlers are not doubled.
            if (args.OldValue == args.NewValue)
                return;

            if (args.OldValue != null)
            {
                // The old Synchronizer is detached from SelectionChanged before any new one is
                // created, so the old list stops receiving updates.
                GetSynchronizer(s)?.Dispose();
                SetSychronizer(s, null);
            }
            if (args.NewValue != null)
            {
                // Only Selector controls get a Synchronizer; on any other element the value is
                // stored but nothing is synchronized.
                if (s is Selector control)
                {
                    if (args.NewValue is IList list)
                    {
                        SetSychronizer(s, new Synchronizer(control, list));
                    }
                }
            }
        }
    }
}
