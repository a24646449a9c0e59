/*
 * Lists the restriction attributes among the parent page's evaluated attributes through a filtered
 * collection view and lets them be deleted. Edit and collection-change rights come from the
 * network dataset schema properties. Navigation state is refreshed whenever the view's current
 * item changes.
 */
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
	internal sealed class TravelAttributesRestrictionsSubPage : TravelAttributesSubPageOfItemCollectionOfAttributesBase
	{
		#region Constructors

		public TravelAttributesRestrictionsSubPage(TravelAttributesPropertyPage parentPage)
			: base(TravelAttributeItemType.Restriction, parentPage,
				   Res.TravelAttributesPropertyPageViewRes.RestrictionsSubPageHeaderWithAccessKey)
		{
			// In test mode no view is built or subscribed, so ItemsView stays null and the
			// null-tolerant calls below see no items.
			if (!FrameworkApplication.TestMode)
			{
				var attributesCVS = new CollectionViewSource{
					Source = parentPage.EvaluatedAttributes,
				};
				ItemsView = attributesCVS.View;
				// Filter on UsageType == 2 for Restrictions.
				ItemsView.Filter = Item_Filter;
				ItemsView.CurrentChanged += RestrictionAttributes_ItemsView_CurrentChanged;

				InitializeItemsViewSortGroupDescriptions(false);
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
			CanEditItems = this.NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;
			CanChangeItemsCollection = CanEditItems && (!(this.NetworkDatasetSchemaProps?.IsUsedByOpenedLayers ?? false));

			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			// A missing view counts as having no items.
			HasAnyItems = !(ItemsView?.IsEmpty ?? true);

			ResetSubPageSchemaEditStatus();

			NavigateInitialize();
		}

		internal override void UninitializeSubPage()
		{
			// Mirrors the constructor, which attached the handler only outside test mode.
			if (!FrameworkApplication.TestMode)
			{
				ItemsView.CurrentChanged -= RestrictionAttributes_ItemsView_CurrentChanged;
			}
		}

		internal override bool Item_Filter(object item)
		{
			// Filter on UsageType == 2 for Restrictions.
			if (!(item is EvaluatedNetworkAttributeViewModel eargs))
				return false;
			if (eargs.UsageType != esriNetworkAttributeUsageType.esriNAUTRestriction)
				return false;
			return true;
		}

		private void RestrictionAttributes_ItemsView_CurrentChanged(object sender, EventArgs eargs)
		{
			NavigateItemRefresh();
		}

		public override void DeleteCurrentItem()
		{
			if (!CanDeleteCurrentItem)
				return;
			if (!(ItemsView?.CurrentItem is EvaluatedNetworkAttributeViewModel attrModel))
				return;
			// After the parent removes the attribute, the navigation flags are recomputed for the
			// new current item before the page is marked modified.
			ParentPage.DeleteAttribute(attrModel);
			NavigateItemRefresh();
			ParentPage?.SetModified(TravelAttributeItemType.Restriction);
		}

		#endregion
	}
}
