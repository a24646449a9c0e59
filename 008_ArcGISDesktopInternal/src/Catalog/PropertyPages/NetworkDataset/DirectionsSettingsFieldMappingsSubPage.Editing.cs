namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal sealed partial class DirectionsSettingsFieldMappingsSubPage
	{
		private bool _canEditItems;

		/// <summary>
		/// True while the schema may be changed and the directions are used, so the field mappings
		/// can be edited.
		/// </summary>
		public bool CanEditItems
		{
			get => _canEditItems;
			set => SetProperty(ref _canEditItems, value);
		}
	}
}
