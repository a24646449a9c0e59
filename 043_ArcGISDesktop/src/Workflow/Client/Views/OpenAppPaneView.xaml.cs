/*
 * Hosts a WebViewBrowser and passes it to the OpenAppPaneViewModel in DataContext once the browser
 * is initialized.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.Views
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

    /// <summary>
    /// Awaits InitializeAsync first so the view model receives a ready browser; with any other
    /// DataContext the browser is not handed over.
    /// </summary>
    private async void WebViewer_Initialized(object sender, EventArgs e)
    {
      WebViewBrowser webView = sender as WebViewBrowser;
      if (webView != null)
      {
        await webView.InitializeAsync();
        var vm = DataContext as OpenAppPaneViewModel;
        if (vm != null)
        {
          vm.WebViewer = webView;
        }
      }
    }
  }
}
