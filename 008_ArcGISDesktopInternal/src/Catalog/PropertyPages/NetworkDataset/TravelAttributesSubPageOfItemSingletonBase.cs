/*
 * Base view model for sub-pages that show one optional item of type T, whose use can be switched
 * on and off. CanEditItem is kept true only while both UseItem and CanEditUsedItem are true, and
 * each of those setters recomputes it. A change to UseItem marks ParentPage modified for the item
 * type. It then passes the change on to the schema's auxiliary usage flags for time zone and
 * hierarchy items and refreshes the status.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

/// <summary>Base view model class for travel attribute property sub-pages showing singleton items.</summary>
internal abstract class TravelAttributesSubPageOfItemSingletonBase<T> : TravelAttributesSubPageBase where T : ViewModelBase
{
	private T _item;
	private bool _hasItem;
	private bool _canEditItem;
	private bool _useItem;
	private bool _canEditUsedItem;
	private bool canToggleItemUse;

	#region constructors

	/// <summary>Creates a new <see cref="TravelAttributesSubPageOfItemSingletonBase{T}"/> instance.</summary>
	protected TravelAttributesSubPageOfItemSingletonBase(TravelAttributeItemType itemType, TravelAttributesPropertyPage parentPage, string caption)
		: base(itemType, parentPage, caption)
	{
	}

	#endregion constructors

	#region properties

	public T Item
	{
		get => _item;
		set
		{
			// HasItem follows Item only when Item changes; it can also be set on its own.
			if (SetProperty(ref _item, value, nameof(Item)))
				HasItem = value != null;
		}
	}

	public bool HasItem
	{
		get => _hasItem;
		set => SetProperty(ref _hasItem, value, nameof(HasItem));
	}

	public bool CanEditItem
	{
		get => _canEditItem;
		set => SetProperty(ref _canEditItem, value, nameof(CanEditItem));
	}

	public bool UseItem
	{
		get => _useItem;
		set
		{
			if (SetProperty(ref _useItem, value, nameof(UseItem)))
			{
				// For example, UseItem true with CanEditUsedItem false gives CanEditItem false.
				CanEditItem = value && CanEditUsedItem;
				ParentPage?.SetModified(ItemType);
				PropagateUseItemChange(value);
				UpdateStatus();
			}
		}
	}

	public bool CanEditUsedItem
	{
		get => _canEditUsedItem;
		set
		{
			if (SetProperty(ref _canEditUsedItem, value, nameof(CanEditUsedItem)))
				CanEditItem = value && UseItem;
		}
	}

	public bool CanToggleItemUse
	{
		get => canToggleItemUse;
		set => SetProperty(ref canToggleItemUse, value, nameof(CanToggleItemUse));
	}

	#endregion properties

	#region common methods

	internal virtual void PropagateUseItemChange(bool useItem)
	{
		// Until the parent page is initialized, use changes never touch the schema usage flags.
		if (!ParentPage.IsInitialized)
			return;

		var additionalSchemaUsage = AuxiliaryUsageTypesFlag.None;
		switch (ItemType)
		{
			case TravelAttributeItemType.TimeZone:
				additionalSchemaUsage = AuxiliaryUsageTypesFlag.TimeZone;
				break;

			case TravelAttributeItemType.Hierarchy:
				additionalSchemaUsage = AuxiliaryUsageTypesFlag.Hierarchy;
				break;

			default:
				break;
		}

		// Item types other than time zone and hierarchy keep None, so no flag is updated.
		if (additionalSchemaUsage != AuxiliaryUsageTypesFlag.None)
			NetworkDatasetSchemaPropertiesUpdateManager.UpdateAuxiliaryUsageTypesFlag(additionalSchemaUsage, useItem);
	}

	#endregion common methods
}
