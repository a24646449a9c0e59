using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The landmarks tab of the directions page: the spatial and reference landmarks that the
	/// parent page holds. The tab reports the warning that the directions validation found in
	/// them, and can't be edited while directions are not used.
	/// </summary>
	internal sealed class DirectionsSettingsLandmarksSubPage : DirectionsSettingsSubPageBase
	{
		public DirectionsSettingsLandmarksSubPage(DirectionsSettingsPropertyPage parentPage)
			: base(DirectionsSettingsItemType.Landmarks, parentPage, DirectionsSettingsPropertyPageViewRes.Landmarks_SubPageHeaderWithAccessKey)
		{
		}

		public bool CanEditItems
		{
			get => _canEditItems;
			set => SetProperty(ref _canEditItems, value);
		}
		private bool _canEditItems;

		internal override void ResetSubPageSchemaEditStatus()
		{
			// Unsupported pages keep their current message and edit state untouched.
			if (ParentPage.IsUnsupported) { return; }

			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();
			ResetSubPageSchemaEditStatus();
		}

		internal override void UpdateStatus()
		{
			base.UpdateStatus();

			var warningMessageText = NetworkDatasetSchemaProps?.DirectionsValidationData?.DirectionsLandmarksValidationData?.WarningMessage;
			bool canEdit = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

			if (canEdit)
			{
				if (!string.IsNullOrWhiteSpace(warningMessageText))
				{
					MessageType  = MessageType.Warning;
					MessageLabel = warningMessageText;
				}

				// Inactive directions override the warning with an information message and
				// block editing, even when the schema allows updates.
				if (!ParentPage.IsDirectionsActive)
				{
					canEdit      = false;
					MessageType  = MessageType.Information;
					MessageLabel = DirectionsSettingsPropertyPageViewRes.Landmarks_Not_IsActive_Info;
				}
			}

			// The label is shown only when some message text is present.
			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
			CanEditItems     = canEdit;
		}
	}
}
