/*
 * Keeps a standalone scroll bar in step with one axis of a ScrollViewer. Setting
 * TargetScrollViewer runs the change callback, which wires both directions: user scrolling on the
 * bar moves the viewer through OnScroll, and the viewer's ScrollChanged pushes its offset back
 * into Value through OnTargetScrollChanged. Maximum and ViewportSize are bound one-way to the
 * viewer's scrollable size and viewport along the bar's Orientation. Orientation is read only when
 * the target is attached, so it should be set first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
  internal class BindableScrollBar : ScrollBar
  {
    public BindableScrollBar()
    {
      // Zero range until a target is bound, so the bar starts empty.
      Minimum = 0;
      Maximum = 0;
    }

    public static readonly DependencyProperty TargetScrollViewerProperty = DependencyProperty.Register(
       "TargetScrollViewer", typeof(ScrollViewer), typeof(BindableScrollBar),
       new PropertyMetadata(null, OnTargetScrollViewerChanged));

    public ScrollViewer TargetScrollViewer
    {
      get { return GetValue(TargetScrollViewerProperty) as ScrollViewer; }
      set { SetValue(TargetScrollViewerProperty, value); }
    }

    private static void OnTargetScrollViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var bindableScrollBar = d as BindableScrollBar;
      if (bindableScrollBar == null)
        return;
      ScrollViewer oldScrollViewer = e.OldValue as ScrollViewer;
      if (oldScrollViewer != null)
      {
        // Unhooks both handlers and replaces the bindings, so the old viewer no longer drives this
        // bar.
        bindableScrollBar.Scroll -= bindableScrollBar.OnScroll;
        oldScrollViewer.ScrollChanged -= bindableScrollBar.OnTargetScrollChanged;
        bindableScrollBar.SetBinding(RangeBase.MaximumProperty, new Binding());
        bindableScrollBar.SetBinding(ViewportSizeProperty, new Binding());
      }
      ScrollViewer newScrollViewer = e.NewValue as ScrollViewer;
      if (newScrollViewer != null)
      {
        bindableScrollBar.Scroll += bindableScrollBar.OnScroll;
        newScrollViewer.ScrollChanged += bindableScrollBar.OnTargetScrollChanged;
        // For a horizontal bar, Maximum follows ScrollableWidth, so Value spans the same
        // 0..ScrollableWidth range as the viewer's horizontal offset.
        string maxPropertyName = bindableScrollBar.Orientation == Orientation.Horizontal ? "ScrollableWidth" : "ScrollableHeight";
        string viewportPropertyName = bindableScrollBar.Orientation == Orientation.Horizontal ?  "ViewportWidth" : "ViewportHeight";
        bindableScrollBar.SetBinding(RangeBase.MaximumProperty, new Binding(maxPropertyName)
        {
          Source = newScrollViewer,
          Mode = BindingMode.OneWay,
        });
        bindableScrollBar.SetBinding(ViewportSizeProperty, new Binding(viewportPropertyName)
        {
          Source = newScrollViewer,
          Mode = BindingMode.OneWay,
        });
      }
    }

    /// <summary>
    /// Subscribed only while TargetScrollViewer is non-null, and e.NewValue is already in the
    /// viewer's offset units because Maximum is bound to its scrollable size.
    /// </summary>
    private void OnScroll(object sender, ScrollEventArgs e)
    {
      switch(Orientation)
      {
        case Orientation.Horizontal:
          TargetScrollViewer.ScrollToHorizontalOffset(e.NewValue);
          break;
        case Orientation.Vertical:
          TargetScrollViewer.ScrollToVerticalOffset(e.NewValue);
          break;
      }
    }

    /// <summary>
    /// Setting Value in code does not raise Scroll, so this update does not loop back into
    /// OnScroll.
    /// </summary>
    private void OnTargetScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      switch(Orientation)
      {
        case Orientation.Horizontal:
          Value = e.HorizontalOffset;
          break;
        case Orientation.Vertical:
          Value = e.VerticalOffset;
          break;
      }
    }
  }
}
