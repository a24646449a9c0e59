/*
 * Hosts a WebView2 browser for an OAuth sign-in and hands the callback navigation to the view
 * model bound as DataContext. Once the browser starts navigating to the local callback address,
 * the view model receives the navigation event. When the window opens, the control is set up
 * asynchronously and its default context menus are turned off. When the window closes, the
 * browser's cookies are cleared.
 */
using System.Windows;
using Microsoft.Win32;
using System;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using System.Text.Json;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using WebView2 = Microsoft.Web.WebView2.Wpf.WebView2;



namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// Interaction logic for BIM360OAuthView.xaml
    /// </summary>
    public partial class Bim360OAuthView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public Bim360OAuthView()
        {
            InitializeComponent();
        }

        private Bim360OAuthViewModel ViewModel => DataContext as Bim360OAuthViewModel;

        private void webControl_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            // Only a prefix match is checked, so the query string carrying the code is passed
            // along untouched.
            if (e.Uri.StartsWith("http://localhost:3000/api/forge/callback/oauth"))
            {
                // Nothing happens if DataContext is not that view model.
                ViewModel?.OnAuthCodeReceived(sender, e);
            }
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // CoreWebView2 is null if initialization never finished, so the call is skipped then.
            webControl.CoreWebView2?.CookieManager.DeleteAllCookies();
        }

        private async void webControl_Initialized(object sender, EventArgs e)
        {
            await webControl.InitializeAsync();
            // CoreWebView2 exists only after the awaited initialization, so settings must follow
            // it.
            webControl.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        }
    }
}
