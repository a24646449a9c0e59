/*
 * Drives the field-mappings sub-page of the directions settings property page. It builds a
 * collection view over the parent page's grouped field-mapping network sources and filters that
 * view to active sources. It also derives the status message and the edit permission from the
 * schema validation data. InitializeSubPage runs the base setup and then recomputes status.
 * Outside test mode, the view's CurrentChanged handler is attached when the view is built and
 * detached in UninitializeSubPage.
 */
using System.ComponentModel;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal sealed partial class DirectionsSettingsFieldMappingsSubPage : DirectionsSettingsSubPageBase
	{
		public DirectionsSettingsFieldMappingsSubPage(DirectionsSettingsPropertyPage parentPage)
			: base(DirectionsSettingsItemType.FieldMappings, parentPage, DirectionsSettingsPropertyPageViewRes.FieldMappings_SubPageHeaderWithAccessKey)
		{
			InitializeItemsView();
		}

		internal override void ResetSubPageSchemaEditStatus()
		{
			// Unsupported parent pages keep whatever message state they already have, because
			// status is not recomputed for them.
			if (ParentPage.IsUnsupported) { return; }

			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();
			ResetSubPageSchemaEditStatus();
		}

		internal void InitializeItemsView()
		{
			if (!FrameworkApplication.TestMode)
			{
				// Detaching from the previous view before replacing it keeps repeated calls from
				// leaving the handler subscribed on a discarded view.
				if (ItemsView != null)
					ItemsView.CurrentChanged -= DirectionsFieldMappingNetworkSources_ItemsView_CurrentChanged;

				ItemsView = new CollectionViewSource { Source = ParentPage.GroupedDirectionsFieldMappingNetworkSources }.View;

				ItemsView.CurrentChanged += DirectionsFieldMappingNetworkSources_ItemsView_CurrentChanged;

			}
		}

		internal override void UninitializeSubPage()
		{
			if (!FrameworkApplication.TestMode)
				ItemsView.CurrentChanged -= DirectionsFieldMappingNetworkSources_ItemsView_CurrentChanged;
		}

		public ICollectionView? ItemsView
		{
			get;
			set;
		}

		private void DirectionsFieldMappingNetworkSources_ItemsView_CurrentChanged(object sender, System.EventArgs eargs)
		{
		}

		internal override void UpdateStatus()
		{
			base.UpdateStatus();

			DirectionsFieldMappingsSourceValidationData? directionsValidationData = NetworkDatasetSchemaProps?.DirectionsValidationData.DirectionsFieldMappingsSourceValidationData;

            string? errorMessageText = directionsValidationData?.ErrorMessage;
            string? warningMessageText = directionsValidationData?.WarningMessage;

			// Editing requires unrestricted schema updates. A null schema props object counts as
			// not editable, and in that case no error or warning is chosen here.
			bool canEdit = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

			if (canEdit)
			{
				if (!string.IsNullOrWhiteSpace(errorMessageText))
				{
					MessageType  = MessageType.Error;
					MessageLabel = errorMessageText;
				}
				else if (!string.IsNullOrWhiteSpace(warningMessageText))
				{
					MessageType  = MessageType.Warning;
					MessageLabel = warningMessageText;
				}

				// This check runs after the error and warning checks, so an inactive directions
				// setting overrides either. For example, with an error present and directions
				// inactive, the label shows the inactive info text and the items stay read-only.
				if (!ParentPage.IsDirectionsActive)
				{
					canEdit      = false;
					MessageType  = MessageType.Information;
					MessageLabel = DirectionsSettingsPropertyPageViewRes.FieldMappings_Info_Directions_Not_IsActive;
				}
			}

			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
			CanEditItems     = canEdit;
		}

        /// <summary>
        /// Filter for the field mapping network sources; only active sources pass.
        /// </summary>
        /// <param name="item">The item to test.</param>
        /// <returns>Whether the item is shown.</returns>
        internal override bool Item_Filter(object item)
		{
			// Items rejected by the base filter are hidden before the type and IsActive checks
			// run.
			if (!base.Item_Filter(item))
			{
				return false;
			}

			if (item is not DirectionsFieldMappingNetworkSourceViewModel directionsFieldMappingItem)
			{
				return false;
			}

			bool canBeAssigned = directionsFieldMappingItem.IsActive;
			return canBeAssigned;
		}
    }
}
