/*
 * Opens an 800 by 600 window, centred on its owner, whose only content is a WebBrowser that either
 * goes to an announcement's address or renders its HTML.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework.Announcements
{
  /// <summary>Shows an announcement: its HTML text, or the page at its address.</summary>
  internal sealed class AnnouncementBrowserWindow : Window
  {
    internal AnnouncementBrowserWindow(string content, bool isAddress)
    {
      Title = Properties.Resources.AppName;
      Width = 800;
      Height = 600;
      WindowStartupLocation = WindowStartupLocation.CenterOwner;
      var browser = new WebBrowser();
      Content = browser;
      // If isAddress is set but content is not an absolute URI, the text is rendered as HTML
      // instead; null or empty content shows a blank page.
      if (isAddress && Uri.TryCreate(content, UriKind.Absolute, out Uri address))
        browser.Navigate(address);
      else
        browser.NavigateToString(string.IsNullOrEmpty(content) ? "<html></html>" : content);
    }
  }
}
