/*
 * Attached string property that drives a WPF WebBrowser: a new value navigates it there, a blank
 * value shows an empty page, and other elements ignore it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    // Attached properties
    internal static class WebBrowserAttachedProps
    {
        /// <summary>
        /// The default is null, and the callback fires only on an actual change, so the default
        /// alone navigates nothing.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.RegisterAttached(
            "Document", typeof(string), typeof(WebBrowserAttachedProps), new UIPropertyMetadata(null, DocumentPropertyChanged));

        public static string GetDocument(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentProperty);
        }

        public static void SetDocument(DependencyObject obj, string value)
        {
            obj.SetValue(DocumentProperty, value);
        }

        public static void DocumentPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser _webBrowser = o as WebBrowser;

            if (_webBrowser == null)
            {
                return;
            }

            string doc = e.NewValue as string;

            // Null, empty and whitespace-only values all clear the browser.
            if (String.IsNullOrWhiteSpace(doc))
            {
                _webBrowser.Navigate("about:blank");
            }
            else
            {
                // The string must be an absolute URI, otherwise the Uri constructor throws.
                _webBrowser.Source = new Uri(doc);
            }

        }
    }
}
