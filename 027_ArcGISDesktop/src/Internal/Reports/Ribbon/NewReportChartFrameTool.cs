/*
 * A rectangle-sketch layout tool that creates chart elements. Its surround settings come from the
 * static ChartFrameInfo, which other code sets and which is cleared whenever the active layout
 * changes.
 */
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Layouts;
using ServiceContracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
	internal class NewReportChartFrameTool : NewMapSurroundToolBase
	{
		public NewReportChartFrameTool()
			: base(SketchGeometryType.Rectangle, LayoutElementType.Chart, @"/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", null)
		{ }

		internal static ChartFrameInfo Info { get; set; }

		internal override MapSurroundInfo MapSurroundInfo => Info;

		internal override void OnActiveLayoutChanged(Layouts.LayoutViewInternal layoutView)
		{
			Info = null;
		}
	}
}
