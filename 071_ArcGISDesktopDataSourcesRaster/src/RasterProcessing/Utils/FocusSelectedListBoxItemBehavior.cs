/*
 * Moves keyboard focus to a ListBoxItem whenever that item becomes selected, driven by an attached
 * bool flag. Setting the flag to true subscribes to the item's Selected event, and setting it to
 * false unsubscribes. WPF runs the change callback only when the value actually changes, so
 * setting true twice never adds a second subscription.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal static class FocusSelectedListBoxItemBehavior
  {
    public static DependencyProperty FocusWhenSelectedProperty = DependencyProperty.RegisterAttached(
               "FocusWhenSelected",
              typeof(bool),
              typeof(FocusSelectedListBoxItemBehavior),
              new PropertyMetadata(false, OnFocusWhenSelectedChanged));

    public static bool GetFocusWhenSelected(DependencyObject dependencyObject)
    {
      return (bool)dependencyObject.GetValue(FocusWhenSelectedProperty);
    }

    public static void SetFocusWhenSelected(DependencyObject dependencyObject, bool value)
    {
      dependencyObject.SetValue(FocusWhenSelectedProperty, value);
    }

    private static void OnFocusWhenSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      var listBoxItem = (ListBoxItem)obj;
      if (listBoxItem != null)
      {
        if ((bool)args.NewValue)
        {
          listBoxItem.Selected += lbi_Selected;
        }
        else
        {
          listBoxItem.Selected -= lbi_Selected;
        }
      }
    }

    /// <summary>
    /// The sender is always the ListBoxItem the handler was attached to, so focusing it follows the
    /// selection.
    /// </summary>
    private static void lbi_Selected(object sender, RoutedEventArgs e)
    {
      ((ListBoxItem)sender).Focus();
    }
  }
}
