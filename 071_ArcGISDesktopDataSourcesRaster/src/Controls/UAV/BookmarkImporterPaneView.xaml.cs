using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
	internal partial class ImportGPSInfoViewModel : ViewModelBase
	{
		/// <summary>
		/// Without a header row, gives Omega, Phi and Kappa default columns 4, 5 and 6, each capped
		/// at the last column index.
		/// </summary>
		private void UpdateIOFieldIndicesNoHeaders(int splitLength)
		{
			dynamic omegaField = GetItemFromCollection(OrientationParameters.FieldMappings, "Omega");
			// A negative FieldIndex marks an unassigned mapping, so user-set indices are kept, and
			// a missing mapping is skipped.
			if (omegaField != null && omegaField.FieldIndex < 0)
				omegaField.FieldIndex = Math.Min(4, splitLength - 1);

			dynamic phiField = GetItemFromCollection(OrientationParameters.FieldMappings, "Phi");
			if (phiField != null && phiField.FieldIndex < 0)
				phiField.FieldIndex = Math.Min(5, splitLength - 1);

			dynamic kappaField = GetItemFromCollection(OrientationParameters.FieldMappings, "Kappa");
			// With splitLength 5, Omega, Phi and Kappa all get 4.
			if (kappaField != null && kappaField.FieldIndex < 0)
				kappaField.FieldIndex = Math.Min(6, splitLength - 1);
		}
	}
}
