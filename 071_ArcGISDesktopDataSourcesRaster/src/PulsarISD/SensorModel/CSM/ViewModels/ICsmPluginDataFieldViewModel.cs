/*
 * Exposes the read-only name and description of a CSM plugin data field.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public interface ICsmPluginDataFieldViewModel
	{
		string FieldDescription
		{ get; }

		string FieldName
		{ get; }
	}
}
