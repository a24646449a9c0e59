using System;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Network dataset property pages.
	/// </summary>
	internal sealed class TravelAttributesDescriptorsSubPage : TravelAttributesSubPageOfItemCollectionOfAttributesBase
	{
		#region Constructors

		public TravelAttributesDescriptorsSubPage(TravelAttributesPropertyPage parentPage)
			: base(TravelAttributeItemType.Descriptor, parentPage,
				   Res.TravelAttributesPropertyPageViewRes.DescriptorsSubPageHeaderWithAccessKey)
		{
			// Every list sub-page builds its own view over the parent's shared attribute
			// collection, so filters and current item stay independent.
			if (!FrameworkApplication.TestMode)
			{
				var attributesCVS = new CollectionViewSource{
					Source = parentPage.EvaluatedAttributes,
				};
				ItemsView = attributesCVS.View;
				// Filter on UsageType == 1 for Descriptors.
				ItemsView.Filter = Item_Filter;
				ItemsView.CurrentChanged += DescriptorAttributes_ItemsView_CurrentChanged;

				InitializeItemsViewSortGroupDescriptions(true);
			}
			NavigateItemRefresh();
		}

		#endregion

		#region Overridden Methods

		internal override void ResetSubPageSchemaEditStatus()
		{
			// Special case - avoid a chain of UI events.
			CanEditItems = false;
			CanChangeItemsCollection = false;

			// Can always edit OK or Error DB properties, unless DB is queryable in read-only way only.
			CanEditItems = NetworkDatasetSchemaProps.IsSchemaUpdateUnrestricted;
			CanChangeItemsCollection = CanEditItems && (!NetworkDatasetSchemaProps.IsUsedByOpenedLayers);

			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			// HasAnyItems is computed before the edit status is reset so UpdateStatus sees the
			// current count.
			HasAnyItems = !(ItemsView?.IsEmpty ?? true);

			ResetSubPageSchemaEditStatus();

			NavigateInitialize();
		}

		internal override void UninitializeSubPage()
		{
			if (!FrameworkApplication.TestMode)
			{
				// Matches the subscription in the constructor, which only happens outside test
				// mode.
				ItemsView.CurrentChanged -= DescriptorAttributes_ItemsView_CurrentChanged;
			}
		}

		internal override bool Item_Filter(object item)
		{
			// Filter on UsageType == 1 for Descriptors.
			if (!(item is EvaluatedNetworkAttributeViewModel eargs))
				return false;
			if (eargs.UsageType != esriNetworkAttributeUsageType.esriNAUTDescriptor)
				return false;

			// Filter out the Time Zone Attribute, which goes on the Hierarchies Sub-Page.
			var auxiliarySchemaProps = eargs.NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
			var timeZoneDescriptorName = auxiliarySchemaProps?.TimeZoneAttributeName;
			if (!string.IsNullOrWhiteSpace(timeZoneDescriptorName) &&
				string.Equals(eargs.Name, timeZoneDescriptorName, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			return true;
		}

		private void DescriptorAttributes_ItemsView_CurrentChanged(object sender, EventArgs eargs)
		{
			NavigateItemRefresh();
		}

		internal override void NavigateItemRefresh()
		{
			base.NavigateItemRefresh();

			if (ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel currentAttribute)
			{
				// How units are specified in Costs/Descriptors.
				// Typically costs (and descriptors) have a unit of, e.g. Minutes, Feet, Inches, KM, etc.
				NavigateItemUnits = currentAttribute.NetworkAttributeUnitsDescriptor;
			}
		}

		public override void DeleteCurrentItem()
		{
			if (!CanDeleteCurrentItem)
				return;
			if (!(ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel attrModel))
				return;
			// The item is removed through the parent page before navigation is refreshed, so the
			// refresh sees the new current item.
			ParentPage?.DeleteAttribute(attrModel);
			NavigateItemRefresh();
			ParentPage?.SetModified(TravelAttributeItemType.Descriptor);
		}

		#endregion
	}
}
