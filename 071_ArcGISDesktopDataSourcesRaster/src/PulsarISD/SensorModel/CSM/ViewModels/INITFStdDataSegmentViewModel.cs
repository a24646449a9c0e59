/*
 * Exposes the read-only name and type of a NITF data segment.
 */
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public interface INITFStdDataSegmentViewModel
	{
		string Name
		{
			get;
		}

		string Type
		{
			get;
		}
	}
}
