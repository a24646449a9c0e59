/*
 * Value table with stacked columns and no automatic empty row, where adding and removing rows is
 * turned off.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableNoAddRows : gpValueTable
	{
		protected override void update_layout(int column)
		{
			this.ControlLayout = "STACK-COLUMN";
			this._auto_add_empty_row = false;
			this._canAddRemoveRows = false;
		}
	}
}
