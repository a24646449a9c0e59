/*
 * Recomputes field indices for each entry of _ioFields against a supplied list of field names.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
	internal partial class ImportGPSInfoViewModel : ViewModelBase
	{

		private void UpdateIOFieldIndices(List<string> fieldsList, bool fromAngleFormat)
		{
			// Every entry gets the same list and fromAngleFormat flag; an empty _ioFields does
			// nothing.
			_ioFields.ForEach(field =>
			{
				UpdateFieldIndexInMapping(fieldsList, field, fromAngleFormat);
			});
		}
	}
}
