/*
 * Two-column value table with proportional layout.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableProportional : gpValueTable
	{
		protected override void update_layout(int column)
		{
			this.ControlLayout = "TWO-COLUMN-PROPORTION";

			// The layout is set before this check, and any column count other than 2 throws.
			if (column != 2)
				throw new System.Exception($"control {{C99D0042-EF42-4B04-8A0B-1A53F6DB67A6}} supports only 2 columns but {column} is set.");
		}
	}
}
