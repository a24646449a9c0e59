/*
 * Value table variant using stacked columns without an automatically added empty row.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableStack : gpValueTable
	{
		protected override void update_layout(int column)
		{
			this.ControlLayout = "STACK-COLUMN";
			this._auto_add_empty_row = false;
		}
	}
}
