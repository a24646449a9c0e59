using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// This observable collection that enables the item change notification by listen to items property changed and collection item replaced.
    /// </summary>
    /// <typeparam name="T">Generic type must implement <see cref="INotifyPropertyChanged"/></typeparam>
    internal class ItemsChangeObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Only changes to these property names refresh the pane. Changes to any other property of
        /// a rule are ignored.
        /// </summary>
        private readonly List<string> _rulesViewRefreshPropNames = new List<string> { "Title", "Severity" };


        /// <summary>
        /// Overriding the <see cref="NotifyCollectionChangedEventArgs"/>.
        /// </summary>
        /// <param name="e">The collection of items in the current observable collection.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Subscriptions are adjusted before base raises CollectionChanged, so listeners see
            // items already wired up. Clear goes through ClearItems instead, because its Reset
            // notification lists no old items.
            if (e.Action == NotifyCollectionChangedAction.Add)
                RegisterPropertyChanged(e.NewItems);
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                UnRegisterPropertyChanged(e.OldItems);
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // The old item is unhooked before the new one is hooked, so a replaced rule stops
                // triggering refreshes.
                UnRegisterPropertyChanged(e.OldItems);
                RegisterPropertyChanged(e.NewItems);
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Overriding the opeartion to UnRegisterPropertyChanged a set of items.
        /// </summary>
        protected override void ClearItems()
        {
            // This must run before base.ClearItems, while the items are still in the collection;
            // afterwards there is nothing left to unhook.
            UnRegisterPropertyChanged(this);
            base.ClearItems();
        }


        /// <summary>
        /// PropertyChanged delegate.
        /// </summary>
        /// <param name="items">Item Array of Rule.</param>
        private void RegisterPropertyChanged(IList items)
        {
            // The type constraint on T guarantees the cast, and null entries are skipped.
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                    item.PropertyChanged += item_PropertyChanged;
            }
        }

        /// <summary>
        /// UnRegisterPropertyChanged delegate.
        /// </summary>
        /// <param name="items">Item Array of Rule.</param>
        private void UnRegisterPropertyChanged(IList items)
        {
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                    item.PropertyChanged -= item_PropertyChanged;
            }
        }

        /// <summary>
        /// Item level property changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var pane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();
                if (pane == null || pane.ReviewerRules == null || pane.ReviewerRules.Count == 0)
                    return;

                //NotifyCollectionChanged call be called when modify set severity, because rule is not be replaced
                //So check the changed rule is exsit or not
                BaseReviewerValidationRule thisRule = sender as BaseReviewerValidationRule;
                if (thisRule == null)
                    return;

                // A rule can raise PropertyChanged while it is not in the active pane's list. Only
                // a rule matched by RuleID in that pane refreshes it.
                int foundCount = pane.ReviewerRules.Count(x => x.RuleID == thisRule.RuleID);
                if (foundCount == 0)
                    return;

                if (_rulesViewRefreshPropNames.Contains(e.PropertyName))
                    pane.RefreshPane();
            }
            catch (Exception ex)
            {
                // Errors are only traced, so a failed refresh never propagates back into the
                // property setter that raised the event.
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
