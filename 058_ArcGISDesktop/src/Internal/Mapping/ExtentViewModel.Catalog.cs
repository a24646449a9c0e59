using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public partial class ExtentViewModel
	{
		/// <summary>
		/// The catalog's pages (a parcel dataset's, a data sources file's geolocation) read an extent whose
		/// property set may give it as MINIMUM_X, MINIMUM_Y, MAXIMUM_X and MAXIMUM_Y rather than as a
		/// serialized EXTENT. readZ and readM say whether MINIMUM_Z/MAXIMUM_Z and MINIMUM_M/MAXIMUM_M are read
		/// too; the rows shown stay those that the constructor asked for, and an unread range shows zeros.
		/// </summary>
		public async Task Initialize(INativePropertySet properties, bool readZ, bool readM)
		{
			if (properties == null || properties.ContainsKey("EXTENT") || !properties.ContainsKey("MINIMUM_X"))
			{
				await Initialize(properties);
				return;
			}

			ExtentLeft = ReadExtentValue(properties, "MINIMUM_X");
			ExtentBottom = ReadExtentValue(properties, "MINIMUM_Y");
			ExtentRight = ReadExtentValue(properties, "MAXIMUM_X");
			ExtentTop = ReadExtentValue(properties, "MAXIMUM_Y");
			ExtentMinZ = readZ ? ReadExtentValue(properties, "MINIMUM_Z") : 0;
			ExtentMaxZ = readZ ? ReadExtentValue(properties, "MAXIMUM_Z") : 0;
			ExtentMinM = readM ? ReadExtentValue(properties, "MINIMUM_M") : 0;
			ExtentMaxM = readM ? ReadExtentValue(properties, "MAXIMUM_M") : 0;

			UnitAbbreviation = DataSourceViewRes.QuestionMark;
			if (properties.ContainsKey("XY_UNIT_ABBREVIATION"))
				UnitAbbreviation = Convert.ToString(properties.GetValue("XY_UNIT_ABBREVIATION"));
			else if (properties.ContainsKey("UNIT_ABBREVIATION"))
				UnitAbbreviation = Convert.ToString(properties.GetValue("UNIT_ABBREVIATION"));
			ZUnitAbbreviation = properties.ContainsKey("Z_UNIT_ABBREVIATION") ? Convert.ToString(properties.GetValue("Z_UNIT_ABBREVIATION")) : "";

			_extentRowsCollection.Clear();
			_extentRowsCollection.Add(new ExtentRowViewModel(ExtentTop.ToString("N6"), DataSourceViewRes.ExtentTop, UnitAbbreviation));
			_extentRowsCollection.Add(new ExtentRowViewModel(ExtentBottom.ToString("N6"), DataSourceViewRes.ExtentBottom, UnitAbbreviation));
			_extentRowsCollection.Add(new ExtentRowViewModel(ExtentLeft.ToString("N6"), DataSourceViewRes.ExtentLeft, UnitAbbreviation));
			_extentRowsCollection.Add(new ExtentRowViewModel(ExtentRight.ToString("N6"), DataSourceViewRes.ExtentRight, UnitAbbreviation));
			if (_hasZ)
			{
				_extentRowsCollection.Add(new ExtentRowViewModel(ExtentMinZ.ToString("N6"), DataSourceViewRes.ExtentMinZ, ZUnitAbbreviation));
				_extentRowsCollection.Add(new ExtentRowViewModel(ExtentMaxZ.ToString("N6"), DataSourceViewRes.ExtentMaxZ, ZUnitAbbreviation));
			}
			if (_hasM)
			{
				_extentRowsCollection.Add(new ExtentRowViewModel(ExtentMinM.ToString("N6"), DataSourceViewRes.ExtentMinM, ""));
				_extentRowsCollection.Add(new ExtentRowViewModel(ExtentMaxM.ToString("N6"), DataSourceViewRes.ExtentMaxM, ""));
			}
			NotifyPropertyChanged(() => ExtentRowsCollection);
		}

		// A missing or NaN value shows as 0, as the XY values of a serialized extent do.
		private static double ReadExtentValue(INativePropertySet properties, string key)
		{
			if (!properties.ContainsKey(key))
				return 0;
			var value = Convert.ToDouble(properties.GetValue(key), System.Globalization.CultureInfo.InvariantCulture);
			return double.IsNaN(value) ? 0 : value;
		}
	}
}
