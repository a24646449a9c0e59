/*
 * Exports the current link chart pane on click; does nothing when no pane is current.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
	internal class LinkChartExportButton : LinkChartButtonBase
	{
		protected override void OnClick()
		{
			CurrentLinkChartPane?.Export();
		}
	}
}
