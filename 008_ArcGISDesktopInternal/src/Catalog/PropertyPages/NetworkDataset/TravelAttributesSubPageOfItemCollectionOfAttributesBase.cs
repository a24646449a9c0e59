/*
 * Base view model for sub-pages that list the network attributes of one item type (cost,
 * restriction or descriptor) through ItemsView, whose current item is the attribute being
 * navigated. Creation, duplication and unit changes are done by ParentPage; NavigateInitialize or
 * NavigateTo then move the view's current item and call NavigateItemRefresh. UpdateStatus chooses
 * a message label and type from whether the items collection can change, whether there are any
 * items, and the dataset's schema state. Validate turns an Error on the page, or on any listed
 * attribute, into IsValid false. In test mode, navigation, duplication and deletion are skipped or
 * disallowed.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

/// <summary>Base view model class for travel attribute property sub-pages showing item collections of attributes.</summary>
internal abstract class TravelAttributesSubPageOfItemCollectionOfAttributesBase : TravelAttributesSubPageOfItemCollectionBase<EvaluatedNetworkAttributeViewModel>
{
	/// <summary>
	/// Units picked in the units navigation; the setter applies them to the current attribute only
	/// when they differ from its own descriptor.
	/// </summary>
	private NetworkAttributeUnitsDescriptor _navigateItemUnits;

	#region constructors

	/// <summary>Creates a new <see cref="TravelAttributesSubPageOfItemCollectionOfAttributesBase"/> instance.</summary>
	protected TravelAttributesSubPageOfItemCollectionOfAttributesBase(TravelAttributeItemType itemType, TravelAttributesPropertyPage parentPage, string caption)
		: base(itemType, parentPage, caption)
	{
	}

	#endregion constructors

	#region properties

	/// <summary>The current units descriptor of the current item in the units navigation.</summary>
	public NetworkAttributeUnitsDescriptor NavigateItemUnits
	{
		get => _navigateItemUnits;
		set
		{
			if (SetProperty(ref _navigateItemUnits, value, nameof(NavigateItemUnits)))
			{
				// A null value, no current attribute, or the attribute's own descriptor only
				// stores the value and changes nothing else.
				if (ItemsView?.CurrentItem is not EvaluatedNetworkAttributeViewModel currentItem) return;
				if (value == null || currentItem.NetworkAttributeUnitsDescriptor == value) return;

				// The current item is cleared before ParentPage deep-assigns the units and is
				// selected again afterwards, so NavigateItemRefresh runs for it once more with the
				// new units.
				NavigateTo(null);
				ParentPage.DeepAssignAttributeUnits(currentItem, value);
				NavigateTo(currentItem);
			}
		}
	}

	/// <summary>
	/// Attribute lists have no default item.
	/// </summary>
	public override bool SupportsDefaultItem => false;

	#endregion properties

	#region collection methods

	internal override void NavigateItemRefresh()
	{
		base.NavigateItemRefresh();

		// After the base refresh, the current attribute's name edit is reset by running its
		// ResetEditNameCmd.
		if (HasCurrentItem && ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel currentItem)
			currentItem.ResetEditNameCmd.Execute(null);
	}

	/// <summary>
	/// With no attribute the first item becomes current; otherwise the given attribute is selected.
	/// Any exception is swallowed, and nothing happens in test mode.
	/// </summary>
	internal virtual void NavigateInitialize(EvaluatedNetworkAttributeViewModel vmAttribute = null)
	{
		try
		{
			if (!FrameworkApplication.TestMode)
			{
				if (vmAttribute == null)
					ItemsView?.MoveCurrentToFirst();
				else
					CollectionViewUtility.SafeMoveCurrentTo(ItemsView, vmAttribute, false);

				NavigateItemRefresh();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Hides the base NavigateTo; unlike NavigateInitialize it passes true to SafeMoveCurrentTo.
	/// Exceptions are swallowed and test mode does nothing.
	/// </summary>
	internal new void NavigateTo(EvaluatedNetworkAttributeViewModel vmAttribute = null)
	{
		try
		{
			if (!FrameworkApplication.TestMode)
			{
				CollectionViewUtility.SafeMoveCurrentTo(ItemsView, vmAttribute, true);
				NavigateItemRefresh();
			}
		}
		catch
		{
		}
	}

	public override ViewModelBase CreateNewItem()
	{
		// The attribute returned by ParentPage is discarded; the result is the view's current item
		// afterwards, or null if it is not an attribute.
		_ = ParentPage.CreateNewNetworkAttribute(ItemType);
		return ItemsView?.CurrentItem as EvaluatedNetworkAttributeViewModel;
	}

	public override void CreateNewAsCurrentItem()
	{
		var vmAttribute = ParentPage.CreateNewNetworkAttribute(ItemType);
		// The new attribute becomes current; if ParentPage returns null, the first item does.
		NavigateInitialize(vmAttribute);
	}

	public override bool CanDuplicateCurrentItem
	{
		get
		{
			// Requires a non-test run, a changeable collection and a current item;
			// DuplicateCurrentItem checks this before doing anything.
			return !FrameworkApplication.TestMode
				&& CanChangeItemsCollection
				&& HasCurrentItem;
		}
	}

	public override void DuplicateCurrentItem()
	{
		if (!CanDuplicateCurrentItem)
			return;

		var vmSourceAttribute = ItemsView?.CurrentItem as EvaluatedNetworkAttributeViewModel;
		var vmTargetAttribute = ParentPage.DuplicateNetworkAttribute(vmSourceAttribute);
		NavigateInitialize(vmTargetAttribute);
	}

	public virtual bool CanDeleteCurrent
	{
		get
		{
			if (FrameworkApplication.TestMode)
				return false;

			// Deletion is allowed only for an attribute that no travel mode assigns and that
			// depends on no other attribute names.
			return (ItemsView.CurrentItem is EvaluatedNetworkAttributeViewModel currentItem)
				&& !currentItem.TravelModeAttributeAssignments.Any()
				&& !currentItem.DependsOnAttributeNames.Any();
		}
	}

	public override void RenameCurrentItem()
	{
		if (!CanRenameCurrentItem)
			return;

		// Setting IsEditFocused starts the inline rename on the current attribute.
		if (ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel currentItem)
			currentItem.IsEditFocused = true;
	}

	#endregion collection methods

	#region common methods

	internal override void UpdateStatus()
	{
		base.UpdateStatus();

		if (CanChangeItemsCollection)
		{
			// For an editable, empty collection whose schema updates are unrestricted, the label
			// adds instructions for adding a new attribute.
			if (!HasAnyItems
				&& (NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false))
			{
				switch (ItemType)
				{
					case TravelAttributeItemType.Cost:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoCostAttributes_WithAddNewInstructions;
						break;
					case TravelAttributeItemType.Restriction:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoRestrictionAttributes_WithAddNewInstructions;
						break;
					case TravelAttributeItemType.Descriptor:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoDescriptorAttributes_WithAddNewInstructions;
						break;
				}

				// Cost labels are warnings and all others are tips; an empty descriptor list, for
				// example, shows a tip.
				if (!string.IsNullOrWhiteSpace(MessageLabel))
					MessageType = ItemType == TravelAttributeItemType.Cost ? ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning : ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Tip;
			}
		}
		else
		{
			// For a read-only collection, the warning about layers in opened maps takes precedence
			// over the empty-list message.
			if (NetworkDatasetSchemaProps?.IsUsedByOpenedLayers ?? false)
			{
				MessageLabel = GeneralNetworkDatasetPropertyPageViewRes.NetworkDatasetWarning_UsedByLayersInOpenedMaps;
				MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
			}
			else if (!HasAnyItems)
			{
				switch (ItemType)
				{
					case TravelAttributeItemType.Cost:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoCostAttributes;
						break;
					case TravelAttributeItemType.Restriction:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoRestrictionAttributes;
						break;
					case TravelAttributeItemType.Descriptor:
						MessageLabel = TravelAttributesPropertyPageViewRes.NetworkDatasetInformation_NoDescriptorAttributes;
						break;
				}

				if (!string.IsNullOrWhiteSpace(MessageLabel))
					MessageType = ItemType == TravelAttributeItemType.Cost ? ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning : ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Tip;
			}
		}

		// The label is shown only when some text was set, either here or by the base update.
		ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
	}

	internal override bool GetNavigateItemHasDependencies()
	{
		if (ItemsView?.CurrentItem is not EvaluatedNetworkAttributeViewModel currentItem) return false;
		return currentItem.HasDependencies;
	}

	internal override void ActivatedSubPage()
	{
		base.ActivatedSubPage();

		if (ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel currentItem)
			currentItem.NotifyPropertyChangedUsageDescriptions();
	}

	internal void InitializeItemsViewSortGroupDescriptions(bool doGrouping)
	{
		if (FrameworkApplication.TestMode)
			return;
		if (ItemsView == null)
			return;

		// Do the grouping.
		doGrouping &= !String.IsNullOrWhiteSpace(EvaluatedNetworkAttributeViewModel.PN_NetworkAttributeUnitsDescriptor_DomainSortOrder);

		// Both sort and grouping is on the domain units.
		string[] vnames_sort = doGrouping ?
			[
				EvaluatedNetworkAttributeViewModel.PN_NetworkAttributeUnitsDescriptor_DomainSortOrder,
				EvaluatedNetworkAttributeViewModel.PN_Name,
				EvaluatedNetworkAttributeViewModel.PN_NetworkAttributeUnitsDescriptor_EnumValueSortOrder
			] :
			[
				EvaluatedNetworkAttributeViewModel.PN_Name
			];
		// With grouping, items are grouped by domain sort order and sorted by domain, then name,
		// then enum value order; without it they are sorted by name only and not grouped.
		string[] vnames_group = doGrouping ? [EvaluatedNetworkAttributeViewModel.PN_NetworkAttributeUnitsDescriptor_DomainSortOrder] : Array.Empty<string>();

		// Initialize sort/group descriptions.
		ItemsViewShapingUtility.InitializeSortGroupDescriptions(ItemsView, vnames_sort, vnames_group, true);
	}

	/// <summary>
	/// The page is valid only when neither the page nor any attribute in ItemsView has an Error
	/// message type.
	/// </summary>
	public override void Validate()
	{
		// Valid states.
		var isValid = (MessageType != ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error);

		// If valid, check items in the items view.
		if (isValid && ItemsView != null)
			foreach (var obj in ItemsView)
				if (obj is EvaluatedNetworkAttributeViewModel attribute)
					if (attribute.MessageType == ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error)
					{
						isValid = false;
						// The first attribute with an error is enough to decide the result.
						break;
					}

		IsValid = isValid;
	}

	#endregion common methods
}
