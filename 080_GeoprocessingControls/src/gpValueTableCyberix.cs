/*
 * Value table variant that differs only in layout, using STACK-COLUMN-HORIZONTAL-LAYOUT whatever
 * the column count.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableCyberix : gpValueTable
	{
		protected override void update_layout(int column)
		{
			this.ControlLayout = "STACK-COLUMN-HORIZONTAL-LAYOUT";
		}
	}
}
