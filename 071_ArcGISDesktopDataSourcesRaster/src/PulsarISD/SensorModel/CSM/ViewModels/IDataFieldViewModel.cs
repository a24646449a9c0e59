/*
 * Names a data field and exposes its child fields, forming a tree.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public interface IDataFieldViewModel
	{
		string DataFieldName
		{ get; }

		List<IDataFieldViewModel> DataFieldViewModelSubdataset
		{ get; }
	}
}
