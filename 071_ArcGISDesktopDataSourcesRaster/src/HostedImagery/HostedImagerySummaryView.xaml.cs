/*
 * Code-behind for the summary view that opens clicked hyperlinks through the shell and sends any
 * failure to the shared exception handler.
 */
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
	internal partial class HostedImagerySummaryView
	{
		public HostedImagerySummaryView()
		{
			InitializeComponent();
		}

		private void HyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				// UseShellExecute lets the shell open the URI with its default handler; Handled is
				// set only after a successful start.
				Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
				e.Handled = true;
			}
			catch (System.Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("HostedImagerySummaryView", "HyperlinkRequestNavigate", ex, "");
			}
		}
	}
}
