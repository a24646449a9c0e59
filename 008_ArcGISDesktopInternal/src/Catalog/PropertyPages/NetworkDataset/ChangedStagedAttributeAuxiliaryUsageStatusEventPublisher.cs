using System;
using System.Collections.Generic;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// <para>The public event of this object notifies that the staged auxiliary usage status(es) of travel attribute item type(s) are changed.</para>
	/// <para>The staged auxiliary usage status means the auxiliary usage status staged in the ArcGIS Pro UI but not yet committed to the database.</para>
	/// </summary>
	public sealed class ChangedStagedAttributeAuxiliaryUsageStatusEventPublisher
	{
		/// <summary>
		/// Occurs when the staged auxiliary NA travel attribute usage status of some item(s) are changed (and not yet stored).
		/// </summary>
		public event System.EventHandler<ChangedStagedAttributeAuxiliaryUsageStatusEventArgs> RaiseChangedStagedAttributeAuxiliaryUsageStatusEvent;

		/// <summary>
		/// Notifies that the staged auxiliary NA travel attribute usage status of some item is changed (and not yet stored).
		/// </summary>
		public void NotifyChangedAttributeAuxiliaryUsageStatus(TravelAttributeItemType changedItemType, bool oldUsageStatusValue, bool newUsageStatusValue)
		{
			// A single change is wrapped into one-element arrays, so both overloads reach
			// subscribers as equal-length lists.
			IEnumerable<TravelAttributeItemType> changedItemTypes = new TravelAttributeItemType[] { changedItemType };
			IEnumerable<bool> oldUsageStatusValues = new bool[] { oldUsageStatusValue };
			IEnumerable<bool> newUsageStatusValues = new bool[] { newUsageStatusValue };
			NotifyChangedAttributeAuxiliaryUsageStatus(changedItemTypes, oldUsageStatusValues, newUsageStatusValues);
		}

		/// <summary>
		/// Notifies that the staged auxiliary NA travel attribute usage statuses of some items are changed (and not yet stored).
		/// </summary>
		public void NotifyChangedAttributeAuxiliaryUsageStatus(IEnumerable<TravelAttributeItemType> changedItemTypes, IEnumerable<bool> oldUsageStatusValues, IEnumerable<bool> newUsageStatusValues)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the null check and the call cannot cause a null reference.
			EventHandler<ChangedStagedAttributeAuxiliaryUsageStatusEventArgs> h = this.RaiseChangedStagedAttributeAuxiliaryUsageStatusEvent;
			// The event args are built only when there is a subscriber. With no handler, nothing
			// is allocated.
			h?.Invoke(this, new ChangedStagedAttributeAuxiliaryUsageStatusEventArgs(changedItemTypes, oldUsageStatusValues, newUsageStatusValues));
		}
	}
}
