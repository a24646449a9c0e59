/*
 * Exposes the read-only name of a TRE view model.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public interface ITREViewModel
	{
		string Name
		{ get; }
	}
}
