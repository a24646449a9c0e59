/*
 * Attached boolean property that, once set true on a FrameworkElement, pins the element's size at
 * its first Loaded event to whatever layout gave it then.
 */
using System.Windows;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class InitialSizeIsFixedSize
  {

    public static readonly System.Windows.DependencyProperty EnabledProperty =
DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(InitialSizeIsFixedSize), new PropertyMetadata(false, EnabledPropertyChanged));

    public static bool GetEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(EnabledProperty);
    }

    public static void SetEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(EnabledProperty, value);
    }

    private static void EnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var element = d as FrameworkElement;
      if (element is null)
        return;
      // A non-bool value is ignored; setting false only detaches a handler that has not yet run.
      if (e.NewValue is bool == false)
        return;

      if ((bool)e.NewValue)
      {
        element.Loaded += Element_Loaded;
      }
      else
      {
        element.Loaded -= Element_Loaded;
      }
    }

    private static void Element_Loaded(object sender, RoutedEventArgs e)
    {
      // Acts only when the Loaded event was raised by this element itself.
      if (sender != e.OriginalSource)
        return;

      if (sender is not FrameworkElement element)
        return;
      // Detaching first makes the size lock run once, even if the element loads again.
      element.Loaded -= Element_Loaded;

      // Tie down the size of the element by setting max=min, the element will be as big as it wants to be at runtime
      element.MaxHeight = element.ActualHeight;
      // Actual sizes are measured by the time Loaded fires; with min equal to max, later content
      // changes cannot resize the element.
      element.MinHeight = element.ActualHeight;
      element.MaxWidth = element.ActualWidth;
      element.MinWidth = element.ActualWidth;
    }
  }
}
