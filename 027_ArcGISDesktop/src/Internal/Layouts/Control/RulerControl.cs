using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// A view's ruler (horizontal, or vertical when its view model says so): ticks and page coordinates from its view
  /// model's start to its end along its length, and the pointer's position. It tells the view model its length and
  /// draws again when the view model changes.
  /// </summary>
  internal class RulerControl : FrameworkElement
  {
    private RulerControlVM _vm;

    public RulerControl()
    {
      DataContextChanged += (s, e) =>
      {
        if (_vm != null)
          _vm.PropertyChanged -= VM_PropertyChanged;
        _vm = DataContext as RulerControlVM;
        if (_vm != null)
        {
          _vm.PropertyChanged += VM_PropertyChanged;
          _vm.WidthPixels = Length;
          ContextMenu = _vm.ContextMenu;
        }
        InvalidateVisual();
      };
      SizeChanged += (s, e) =>
      {
        if (_vm != null)
          _vm.WidthPixels = Length;
        InvalidateVisual();
      };
    }

    /// <summary>The ruler's view model (its data context).</summary>
    internal RulerControlVM VM
    {
      get => DataContext as RulerControlVM;
      set => DataContext = value;
    }

    private double Length => _vm?.IsVertical == true ? ActualHeight : ActualWidth;

    private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e) => InvalidateVisual();

    protected override void OnRender(DrawingContext dc)
    {
      var length = Length;
      var span = (_vm?.End ?? 0d) - (_vm?.Start ?? 0d);
      if (_vm == null || length <= 0d || span <= 0d)
        return;
      bool vertical = _vm.IsVertical;
      double depth = vertical ? ActualWidth : ActualHeight;
      var pen = new Pen(SystemColors.ControlTextBrush, 1d);
      // A labelled tick every power of ten that leaves at least 50 pixels between ticks.
      double step = Math.Pow(10, Math.Ceiling(Math.Log10(span * 50d / length)));
      for (double value = Math.Ceiling(_vm.Start / step) * step; value <= _vm.End; value += step)
      {
        double at = (value - _vm.Start) / span * length;
        if (vertical)
          at = length - at; // the vertical ruler's start is at its bottom
        var from = vertical ? new Point(depth, at) : new Point(at, depth);
        var to = vertical ? new Point(depth / 2d, at) : new Point(at, depth / 2d);
        dc.DrawLine(pen, from, to);
        var text = new FormattedText(value.ToString("G6", CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
          new Typeface("Segoe UI"), 9d, SystemColors.ControlTextBrush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        dc.DrawText(text, vertical ? new Point(1d, at + 1d) : new Point(at + 2d, 0d));
      }
      double cursor = _vm.CursorPixels;
      if (cursor > 0d && cursor < length)
        dc.DrawLine(new Pen(SystemColors.HighlightBrush, 1d), vertical ? new Point(0, cursor) : new Point(cursor, 0), vertical ? new Point(depth, cursor) : new Point(cursor, depth));
    }
  }
}
