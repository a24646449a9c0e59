/*
 * Adds an attached BindableSource string so a WebBrowser's Source, which cannot be bound directly,
 * can follow a binding. Each change sets Source from the new string or clears it when the string
 * is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Pro.Help
{
  internal static class WebBrowserUtility
  {
    public static readonly DependencyProperty BindableSourceProperty = DependencyProperty.RegisterAttached(@"BindableSource", typeof(string), typeof(WebBrowserUtility), new UIPropertyMetadata(null, BindableSourcePropertyChanged));

    public static string GetBindableSource(DependencyObject obj)
    {
      return (string)obj.GetValue(BindableSourceProperty);
    }

    public static void SetBindableSource(DependencyObject obj, string value)
    {
      obj.SetValue(BindableSourceProperty, value);
    }

    public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var browser = o as WebBrowser;
      // Elements other than WebBrowser are ignored; a string that is not an absolute URI makes the
      // Uri constructor throw.
      if (browser != null)
      {
        string s = e.NewValue as string;
        browser.Source = !String.IsNullOrEmpty(s) ? new Uri(s) : null;
      }
    }
  }
}
