namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

/// <summary>Base view model class for travel attribute property sub-pages showing singleton items of a network attribute type</summary>
internal abstract class TravelAttributesSubPageOfItemSingletonOfAttributeBase : TravelAttributesSubPageOfItemSingletonBase<EvaluatedNetworkAttributeViewModel>
{
	#region constructors

	/// <summary>Creates a new <see cref="TravelAttributesSubPageOfItemSingletonOfAttributeBase"/> instance.</summary>
	protected TravelAttributesSubPageOfItemSingletonOfAttributeBase(TravelAttributeItemType itemType, TravelAttributesPropertyPage parentPage, string caption)
		: base(itemType, parentPage, caption)
	{
	}

	#endregion constructors

	#region common methods

	/// <summary>
	/// The item's own error counts only when an item exists and is in use. An unused item with an
	/// error leaves the page valid.
	/// </summary>
	public override void Validate()
	{
		// Valid state.
		var isValid = (MessageType != ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error);
		if (isValid && Item != null && HasItem && UseItem)
			isValid = (Item.MessageType != ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error);

		IsValid = isValid;
	}

	#endregion common methods
}
