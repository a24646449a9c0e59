using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The data source as the directions page's landmarks read it: its name, its schema and its fields
	/// (the unmapped entry first, then the fields in schema order, so list index = field index + 1).
	/// </summary>
	public sealed partial class AuxiliaryDataSourceViewModel
	{
		private ObservableCollection<DataSourceFieldViewModel> _dataSourceFields;

		public string DataSourceName => Name;

		public NDSchemaSource DataSourceSchemaItemStruct => SchemaSourceItemStruct;

		public ObservableCollection<DataSourceFieldViewModel> DataSourceFields =>
			_dataSourceFields ??= new ObservableCollection<DataSourceFieldViewModel>(DataSourceFieldViewModel.QueryDataSourceFields(SchemaSourceItemStruct));
	}
}
