using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The general tab of the directions page: whether the dataset supports directions, and the
	/// attributes and auxiliary data sources assigned to the directions properties, which the
	/// parent page holds. The tab reports the errors that the directions validation found in them.
	/// </summary>
	internal sealed class DirectionsSettingsGeneralSubPage : DirectionsSettingsSubPageBase
	{
		public DirectionsSettingsGeneralSubPage(DirectionsSettingsPropertyPage parentPage)
			: base(DirectionsSettingsItemType.General, parentPage, DirectionsSettingsPropertyPageViewRes.General_SubPageHeaderWithAccessKey)
		{
		}

		/// <summary>
		/// True while the schema may be changed, so the tab's settings can be edited.
		/// </summary>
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

			var validationData = NetworkDatasetSchemaProps?.DirectionsValidationData;
			bool canEdit = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

			if (canEdit && ParentPage.IsDirectionsActive)
			{
				// The attribute mappings' error comes before the data sources' one.
				var errorMessageText = validationData?.DirectionsGeneralAttributeMappingsValidationData?.ErrorMessage;
				if (string.IsNullOrWhiteSpace(errorMessageText))
					errorMessageText = validationData?.DirectionsGeneralAuxiliaryDataSourceMappingsValidationData?.ErrorMessage;

				if (!string.IsNullOrWhiteSpace(errorMessageText))
				{
					MessageType  = MessageType.Error;
					MessageLabel = errorMessageText;
				}
			}

			// The label is shown only when some message text is present.
			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
			CanEditItems     = canEdit;
		}
	}
}
