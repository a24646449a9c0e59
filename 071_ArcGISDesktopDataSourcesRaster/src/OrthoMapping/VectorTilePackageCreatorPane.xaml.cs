/*
 * Builds a where-style range clause for one property from a dynamic setting's selected minimum and
 * maximum.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class TiePointsFilterViewModel : ViewModelBase
	{
		private string ApplyFilters(dynamic setting, string prop)
		{
			if (setting.MinValue != setting.LowerBound ||
				setting.MaxValue != setting.UpperBound)
			{
				return string.Format("{0} >= {1} AND {2} <= {3}",
					prop, setting.MinValue, prop, setting.MaxValue);
			}
			// Null means the selected range equals the full bounds, so no clause applies.
			return null;
		}
	}
}
