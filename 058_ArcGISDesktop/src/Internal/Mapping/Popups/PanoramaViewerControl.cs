using System;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// Shows a panoramic image in the browser: the viewer page that the pop-up service saved, given the image's address
  /// in its query.
  /// </summary>
  internal class PanoramaViewerControl : UserControl
  {
    private readonly WebView2 _browser = new WebView2();

    public PanoramaViewerControl() => Content = _browser;

    /// <summary>Opens the viewer page at its address with the image's address as its "image" parameter.</summary>
    public void SetHtmlAddress(string viewerHtmlAddress, string imageUrl)
    {
      if (string.IsNullOrEmpty(viewerHtmlAddress) || !Uri.TryCreate(viewerHtmlAddress, UriKind.Absolute, out var viewer))
        return;
      var builder = new UriBuilder(viewer) { Query = "image=" + Uri.EscapeDataString(imageUrl ?? string.Empty) };
      _browser.Source = builder.Uri;
    }
  }
}
