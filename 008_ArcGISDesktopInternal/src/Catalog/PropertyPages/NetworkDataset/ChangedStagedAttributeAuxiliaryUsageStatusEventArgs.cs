using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Provides data for an event that notifies that the staged auxiliary usage status(es) of the declared travel attributes item type(s) are changed.
	/// The staged auxiliary usage status means the auxiliary usage status staged in the ArcGIS Pro UI not yet committed to the database.
	/// </summary>
	public sealed class ChangedStagedAttributeAuxiliaryUsageStatusEventArgs : System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedStagedAttributeAuxiliaryUsageStatusEventArgs"/> class.
		/// </summary>
		public ChangedStagedAttributeAuxiliaryUsageStatusEventArgs(IEnumerable<TravelAttributeItemType> changedItemTypes, IEnumerable<bool> oldUsageStatusValues, IEnumerable<bool> newUsageStatusValues)
		{
			// A null item list becomes an empty read-only list, so ChangedItemTypes is never null
			// after construction.
			var temp_changedItemTypes = changedItemTypes?.ToList().AsReadOnly();
			if (temp_changedItemTypes is null)
				temp_changedItemTypes = new ReadOnlyCollection<TravelAttributeItemType>(new TravelAttributeItemType[0]);
			ChangedItemTypes = temp_changedItemTypes;

			// Materializing the sequences here reads each one once, so the lengths compared below
			// refer to the same items later exposed.
			var temp_oldUsageStatusValues = oldUsageStatusValues?.ToArray();
			if (temp_oldUsageStatusValues is null)
				temp_oldUsageStatusValues = new bool[0];
			var temp_oldUsageStatusValues2 = temp_oldUsageStatusValues;

			var temp_newUsageStatusValues = newUsageStatusValues?.ToArray();
			if (temp_newUsageStatusValues is null)
				temp_newUsageStatusValues = new bool[0];
			var temp_newUsageStatusValues2 = temp_newUsageStatusValues;

			// All three lists must have equal length so that position i in each describes the same
			// item. On any mismatch, both status lists become empty while ChangedItemTypes is
			// kept. For example, 2 types with 1 old and 2 new values give 2 types and no statuses.
			if (temp_oldUsageStatusValues2.Length != temp_newUsageStatusValues2.Length || temp_oldUsageStatusValues2.Length != ChangedItemTypes.Count)
			{
				temp_oldUsageStatusValues2 = new bool[0];
				temp_newUsageStatusValues2 = new bool[0];
			}

			// Copying into new lists detaches the exposed collections from the caller's arrays.
			OldUsageStatusValues = temp_oldUsageStatusValues2.ToList().AsReadOnly();
			NewUsageStatusValues = temp_newUsageStatusValues2.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets or sets the travel attribute item types that changed their staged auxiliary usage statuses.
		/// </summary>
		public ReadOnlyCollection<TravelAttributeItemType> ChangedItemTypes { get; set; } = null;

		/// <summary>
		/// Gets or sets the old attribute auxiliary usage statuses. Each usage status corresponds to an item at the same position in the <see cref="ChangedItemTypes"/>.
		/// </summary>
		public ReadOnlyCollection<bool> OldUsageStatusValues { get; set; } = null;

		/// <summary>
		/// Gets or sets the new attribute auxiliary usage statuses. Each usage status corresponds to an item at the same position in the <see cref="ChangedItemTypes"/>.
		/// </summary>
		public ReadOnlyCollection<bool> NewUsageStatusValues { get; set; } = null;
	}
}
