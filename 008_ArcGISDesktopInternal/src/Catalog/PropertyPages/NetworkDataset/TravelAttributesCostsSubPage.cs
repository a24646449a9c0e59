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
	internal sealed class TravelAttributesCostsSubPage : TravelAttributesSubPageOfItemCollectionOfAttributesBase
	{
		#region Constructors

		public TravelAttributesCostsSubPage(TravelAttributesPropertyPage parentPage)
			: base(TravelAttributeItemType.Cost, parentPage,
				   Res.TravelAttributesPropertyPageViewRes.CostsSubPageHeaderWithAccessKey)
		{
			// In test mode no view is built, so ItemsView stays null and later code must tolerate
			// that.
			if (!FrameworkApplication.TestMode)
			{
				var attributesCVS = new CollectionViewSource{
					Source = parentPage.EvaluatedAttributes,
				};
				ItemsView = attributesCVS.View;
				// Filter on UsageType == 0 for Costs.
				ItemsView.Filter = Item_Filter;
				ItemsView.CurrentChanged += CostAttributes_ItemsView_CurrentChanged;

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
			// Adding or removing costs also requires that no layer in an open map uses the
			// dataset.
			CanChangeItemsCollection = CanEditItems && (!NetworkDatasetSchemaProps.IsUsedByOpenedLayers);

			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			// A null view counts as having no items.
			HasAnyItems = !(ItemsView?.IsEmpty ?? true);

			ResetSubPageSchemaEditStatus();

			NavigateInitialize();
		}

		internal override void UninitializeSubPage()
		{
			if (!FrameworkApplication.TestMode)
			{
				// Detaches the handler added in the constructor; this is skipped in test mode,
				// where the handler was never attached.
				ItemsView.CurrentChanged -= CostAttributes_ItemsView_CurrentChanged;
			}
		}

		internal override bool Item_Filter(object item)
		{
			// Filter on UsageType == 0 for Costs.
			if (!(item is EvaluatedNetworkAttributeViewModel eargs))
				return false;
			if (eargs.UsageType != esriNetworkAttributeUsageType.esriNAUTCost)
				return false;
			return true;
		}

		private void CostAttributes_ItemsView_CurrentChanged(object sender, EventArgs eargs)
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
			// The deletion goes through the parent page, which owns the shared attribute list, and
			// the navigation state is refreshed before the page is marked modified.
			ParentPage?.DeleteAttribute(attrModel);
			NavigateItemRefresh();
			ParentPage?.SetModified(TravelAttributeItemType.Cost);
		}

		#endregion
	}
}
