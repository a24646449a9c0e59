/*
 * Exposes LocalDataset values by index or by ID, plus a per-dataset licensing check, through a COM
 * interface bound by IID and slot order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("F4D8F514-6BB3-4DA1-98E8-06236BC90E96"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ILocalDatasets
	{
		long Count { get; }

		LocalDataset GetLocalDataset(long index);

		LocalDataset GetLocalDatasetById(string id);

		bool IsStreetNetworkLicensed(string datasetId);
	}
}
