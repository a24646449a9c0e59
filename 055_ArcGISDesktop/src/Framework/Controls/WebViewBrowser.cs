using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>
  /// The framework's web browser: a WebView2 whose browser data stays in the user's local
  /// application data folder for the application (not beside the executable).
  /// </summary>
  public class WebViewBrowser : WebView2
  {
    /// <summary>The folder of the browser's data (cookies, cache).</summary>
    public static string UserDataFolder =>
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName, "WebView2");

    /// <summary>Starts the browser (once) with the application's data folder.</summary>
    public async Task InitializeAsync()
    {
      if (CoreWebView2 != null)
        return;
      CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, UserDataFolder);
      await EnsureCoreWebView2Async(environment);
    }

    /// <summary>True once the browser has been disposed (its view may no longer be used).</summary>
    public bool Disposed { get; private set; }

    protected override void Dispose(bool disposing)
    {
      Disposed = true;
      base.Dispose(disposing);
    }
  }
}

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The framework's web browser under the name the internal views use.</summary>
  public class WebViewBrowser : ArcGIS.Desktop.Framework.Controls.WebViewBrowser
  {
  }
}
