/*
 * Reports a data source's image support data, grouped into general, NITF and TFRD collections with
 * their counts and dataset names. It also gives the CSM plugin info list, a test for whether a
 * given ISD is loaded, and a settable NITF ISD node.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public interface IDataSrcISDViewModel
	{
		int Count
		{ get; }

		int CountNITF
		{ get; }

		int CountTFRD { get; }

		List<CsmPluginInfoViewModelCollection> CSMPluginsInfo
		{ get; }

		string DatasetName
		{ get; }

		string DatasetNameNITF
		{ get; }

		string DatasetNameTFRD
		{ get; }

		bool IsLoadedISD(ImageSupportDataViewModel aISD);

		List<ISDViewModelCollection> ISDViewModels
		{ get; }

		List<ISDViewModelNITFCollection> NITFISDViewModels
		{ get; }

		ISDViewModelNITF NITFISDNodeMouseRightButtonDown
		{ get; set; }

		List<ISDViewModelTFRDCollection> TFRDISDViewModels
		{ get; }
	}
}
