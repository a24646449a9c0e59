/*
 * Saves or restores a ScrollViewer's vertical offset when its attached flag changes. A single
 * static field holds the saved offset for every ScrollViewer that uses the flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal static class ScrollViewerPositionBehavior
  {
    public static readonly DependencyProperty PersistScrollbarPositionProperty =
        DependencyProperty.RegisterAttached("PersistScrollbarPosition", typeof(bool), typeof(ScrollViewerPositionBehavior), new UIPropertyMetadata(false, OnPersistScrollbarPositionChanged));

    /// <summary>
    /// Because all instances share this field, the most recent save from any ScrollViewer is the
    /// one restored. It starts at 0.
    /// </summary>
    internal static double _previousScrollbarPosition = 0;
    public static bool GetPersistScrollbarPosition(DependencyObject dependencyObject)
    {
      return (bool)dependencyObject.GetValue(PersistScrollbarPositionProperty);
    }

    public static void SetPersistScrollbarPosition(DependencyObject dependencyObject, bool value)
    {
      dependencyObject.SetValue(PersistScrollbarPositionProperty, value);
    }
    private static void OnPersistScrollbarPositionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var scrollViewer = (ScrollViewer)dependencyObject;
      if (scrollViewer != null)
      {
        // A change while DataContext is null records the current offset. A change while a
        // DataContext is set scrolls to the last recorded offset. The callback runs only when the
        // flag actually changes value.
        if (scrollViewer.DataContext == null)
        {
          _previousScrollbarPosition = scrollViewer.VerticalOffset;
          return;
        }

        scrollViewer.ScrollToVerticalOffset(_previousScrollbarPosition);
      }
    }
  }
}
