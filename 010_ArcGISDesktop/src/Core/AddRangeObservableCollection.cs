/*
 * Lets a batch of items be appended while per-item change events are held back, then sends one
 * Reset event. AddRange sets a shared flag that the OnCollectionChanged override checks before
 * passing events on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Core
{
	internal class AddRangeObservableCollection<T> : ObservableCollection<T>
	{
		private bool suppressOnCollectionChanged;
		public void AddRange(IEnumerable<T> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			// Empty input returns early, so no Reset is raised.
			if (!items.Any())
			{
				return;
			}
			try
			{
				suppressOnCollectionChanged = true;
				foreach (T item in items)
				{
					Add(item);
				}
			}
			finally
			{
				// Runs even if enumeration or Add throws, so listeners still get a Reset for items
				// already added.
				suppressOnCollectionChanged = false;
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (!suppressOnCollectionChanged)
			{
				base.OnCollectionChanged(e);
			}
		}
	}
}
