/*
 * Gives keyboard focus to a DateTimePicker the first time it loads, when its IsEnabled attached
 * property is true. Turning the property on hooks Loaded, turning it off unhooks it, and the
 * handler removes itself after it has run.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class DateTimePickerSetFocusOnLoadedBehavior
  {
    private static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(DateTimePickerSetFocusOnLoadedBehavior), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

    internal static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    internal static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }

    private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      var dateTimePicker = dp as DateTimePicker;
      if (dateTimePicker != null)
      {
        if (e.NewValue is bool && (bool)e.NewValue)
        {
          dateTimePicker.Loaded += DateTimePicker_Loaded;
        }
        else
        {
          dateTimePicker.Loaded -= DateTimePicker_Loaded;
        }
      }
    }

    private static void DateTimePicker_Loaded(object sender, RoutedEventArgs e)
    {
      var dateTimePicker = sender as DateTimePicker;
      if (dateTimePicker != null)
      {
        // This makes the handler run once: later Loaded events do not move focus again, although
        // IsEnabled stays true.
        dateTimePicker.Loaded -= DateTimePicker_Loaded;

        // WPF's Focus() does nothing on an element that is not focusable, so Focusable is turned
        // on first.
        dateTimePicker.Focusable = true;
        dateTimePicker.Focus();
      }
    }
  }
}
