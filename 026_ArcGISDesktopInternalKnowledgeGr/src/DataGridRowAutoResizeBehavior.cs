/*
 * Forces a data grid row to recompute its height when a bound trigger flips. A change of
 * TriggerProperty pins the row to a fixed height and updates layout. It then queues a reset to
 * automatic height at Loaded dispatcher priority, so the row is measured again against its current
 * content. TriggerState optionally limits which trigger value causes this.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DataGridRowAutoResizeBehavior : Behavior<DataGridRow>
    {
        #region Fields

        private static readonly DependencyProperty TriggerPropertyProperty =
            DependencyProperty.RegisterAttached("TriggerProperty", typeof(bool), typeof(DataGridRowAutoResizeBehavior),
            new PropertyMetadata(false, new PropertyChangedCallback(OnTriggerPropertyChanged)));

        private static readonly DependencyProperty TriggerStateProperty =
            DependencyProperty.RegisterAttached("TriggerState", typeof(bool?), typeof(DataGridRowAutoResizeBehavior),
            new PropertyMetadata(null));

        #endregion

        #region Properties

        public bool TriggerProperty
        {
            get { return (bool)GetValue(TriggerPropertyProperty); }
            set { SetValue(TriggerPropertyProperty, value); }
        }

        /// <summary>
        /// When null, every change of TriggerProperty resizes the row. When set, only changes to a
        /// matching value do, so with TriggerState true, setting the trigger back to false is
        /// ignored.
        /// </summary>
        public bool? TriggerState
        {
            get { return (bool?)GetValue(TriggerStateProperty); }
            set { SetValue(TriggerStateProperty, value); }
        }

        #endregion

        #region Event Handling
        private static void OnTriggerPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGridRowAutoResizeBehavior dataGridRowAutoResizeBehavior = dp as DataGridRowAutoResizeBehavior;
            if (dataGridRowAutoResizeBehavior != null)
            {
                bool trigger;
                object newValue = e.NewValue;
                if (newValue is bool)
                {
                    trigger = (bool)newValue;
                    if (dataGridRowAutoResizeBehavior.TriggerState == null || dataGridRowAutoResizeBehavior.TriggerState == trigger)
                    {
                        // The temporary height of 20 differs from the row's automatic size, so the
                        // later reset to NaN is a real change and forces a new measure.
                        dataGridRowAutoResizeBehavior.AssociatedObject.Height = 20;
                        dataGridRowAutoResizeBehavior.AssociatedObject.UpdateLayout();
                        dataGridRowAutoResizeBehavior.AssociatedObject.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // NaN restores automatic sizing. Because this runs after the queued
                            // Loaded work, the row is measured again from its content.
                            dataGridRowAutoResizeBehavior.AssociatedObject.Height = double.NaN;
                            dataGridRowAutoResizeBehavior.AssociatedObject.UpdateLayout();
                        }), DispatcherPriority.Loaded);
                    }
                }
            }
        }

        #endregion
    }
}
