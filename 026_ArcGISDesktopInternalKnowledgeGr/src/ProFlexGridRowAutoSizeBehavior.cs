/*
 * Keeps a ProFlexGrid's rows auto-sized as its data changes. Each time ItemsSource changes, the
 * behavior subscribes to the grid's current DataCollection. Every collection change then autosizes
 * all rows. At most one collection is subscribed at a time, and detaching removes both the grid
 * and collection handlers.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class ProFlexGridRowAutoSizeBehavior : Behavior<ProFlexGrid>
    {
        /// <summary>
        /// Kept so the handler can be removed from this exact collection later, even after the
        /// grid's DataCollection has been replaced.
        /// </summary>
        private INotifyCollectionChanged _subscribedCollection;

        #region Overrides

        protected override void OnAttached()
        {
            AssociatedObject.ItemsSourceChanged += Grid_ItemsSourceChanged;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.ItemsSourceChanged -= Grid_ItemsSourceChanged;
            if (_subscribedCollection != null)
            {
                _subscribedCollection.CollectionChanged -= DataCollection_CollectionChanged;
                _subscribedCollection = null;
            }
            base.OnDetaching();
        }

        #endregion // Overrides

        #region Private Event Handlers

        /// <summary>
        /// Subscribes to the new DataCollection each time ItemsSource changes; an earlier
        /// collection is unsubscribed here.
        /// </summary>
        private void Grid_ItemsSourceChanged(object sender, EventArgs e)
        {
            if (_subscribedCollection != null)
            {
                _subscribedCollection.CollectionChanged -= DataCollection_CollectionChanged;
                _subscribedCollection = null;
            }
            if (AssociatedObject.DataCollection != null)
            {
                _subscribedCollection = AssociatedObject.DataCollection;
                _subscribedCollection.CollectionChanged += DataCollection_CollectionChanged;
            }
        }

        /// <summary>
        /// Every change action, whether add, remove or reset, resizes the whole range 0 to Count-1
        /// rather than only the affected rows.
        /// </summary>
        private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Fire when ItemsSource changes or an item is added through the "+" add operation
            var rows = AssociatedObject.Rows;
            // An empty grid is skipped, since the range would otherwise end at -1.
            if (rows != null && rows.Count > 0)
            {
                AssociatedObject.AutoSizeRows(0, AssociatedObject.Rows.Count - 1);
            }
        }

        #endregion Private Event Handlers
    }
}
