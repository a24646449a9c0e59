/*
 * Code-behind for a pane view that prepares its embedded web browser and hands it to the view
 * model.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Controls;
using OpenAppPaneViewModel = ArcGIS.Desktop.Workflow.Client.Views.OpenAppPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Views
{
    /// <summary>
    /// Interaction logic for OpenAppPaneView.xaml
    /// </summary>
    internal partial class OpenAppPaneView : UserControl
    {
        public OpenAppPaneView()
        {
            InitializeComponent();
        }

        async private void WebViewer_Initialized(object sender, System.EventArgs e)
        {
            WebViewBrowser webView = sender as WebViewBrowser;
            if (webView != null)
            {
                // The browser reaches the view model only after InitializeAsync completes, and
                // only if the DataContext is an OpenAppPaneViewModel; otherwise it stays
                // unassigned.
                await webView.InitializeAsync();
                var viewModel = DataContext as OpenAppPaneViewModel;
                if (viewModel != null)
                    viewModel.WebViewer = webView;
            }
        }
    }
}
