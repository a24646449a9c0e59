using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  /// <summary>
  /// Every tick setting below is registered with AffectsRender, so changing any of them invalidates
  /// the visual and triggers a redraw without a manual InvalidateVisual call.
  /// </summary>
  internal class TimelineTickBarBase : Control
  {
    // TickBarBrushColor property - we're using the .NET Control class here (reference bases are overkill for this simple implementation
    private static FrameworkPropertyMetadata tickBrushColorMetadata =
      new FrameworkPropertyMetadata(
      Brushes.Gray,
      FrameworkPropertyMetadataOptions.AffectsRender);

    /// <summary>
    /// This property is typed as SolidColorBrush, so a gradient or other Brush cannot be assigned
    /// from a style or binding.
    /// </summary>
    public static readonly DependencyProperty TickBrushColorProperty =
        DependencyProperty.Register("TickBrushColor",
        typeof(SolidColorBrush), typeof(TimelineTickBarBase),
        tickBrushColorMetadata);

    public SolidColorBrush TickBrushColor
    {
      get => (SolidColorBrush)GetValue(TickBrushColorProperty);
      set => SetValue(TickBrushColorProperty, value);
    }

    // TickBarBrushThickness property - we're using the .NET Control class here (reference bases are overkill for this simple implementation
    private static FrameworkPropertyMetadata tickBrushThicknessMetadata =
      new FrameworkPropertyMetadata(
        0.5,
        FrameworkPropertyMetadataOptions.AffectsRender);

    public static readonly DependencyProperty TickBrushThicknessProperty =
        DependencyProperty.Register("TickBrushThickness",
        typeof(double), typeof(TimelineTickBarBase),
        tickBrushThicknessMetadata);

    public double TickBrushThickness
    {
      get => (double)GetValue(TickBrushThicknessProperty);
      set => SetValue(TickBrushThicknessProperty, value);
    }

    // TickMajorLength property - we're using the .NET Control class here (reference bases are overkill for this simple implementation
    private static FrameworkPropertyMetadata tickMajorLengthMetadata =
      new FrameworkPropertyMetadata(
        45.0,
        FrameworkPropertyMetadataOptions.AffectsRender);

    public static readonly DependencyProperty TickMajorLengthProperty =
        DependencyProperty.Register("TickMajorLength",
        typeof(double), typeof(TimelineTickBarBase),
        tickMajorLengthMetadata);

    public double TickMajorLength
    {
      get => (double)GetValue(TickMajorLengthProperty);
      set => SetValue(TickMajorLengthProperty, value);
    }

    // TickMinorLength property - we're using the .NET Control class here (reference bases are overkill for this simple implementation
    private static FrameworkPropertyMetadata tickMinorLengthMetadata =
      new FrameworkPropertyMetadata(
        45.0 / 2,
        FrameworkPropertyMetadataOptions.AffectsRender);

    /// <summary>
    /// The default minor length is half the major default, 45.0 / 2 = 22.5. The two defaults are
    /// independent, so changing TickMajorLength does not rescale this one.
    /// </summary>
    public static readonly DependencyProperty TickMinorLengthProperty =
        DependencyProperty.Register("TickMinorLength",
        typeof(double), typeof(TimelineTickBarBase),
        tickMinorLengthMetadata);

    public double TickMinorLength
    {
      get => (double)GetValue(TickMinorLengthProperty);
      set => SetValue(TickMinorLengthProperty, value);
    }

    // Tick Label Font Size property - we're using the .NET Control class here (reference bases are overkill for this simple implementation)
    private static FrameworkPropertyMetadata tickLabelFontSizeMetadata =
      new FrameworkPropertyMetadata(
      12.0,
      FrameworkPropertyMetadataOptions.AffectsRender);

    public static readonly DependencyProperty TickLabelFontSizeProperty =
        DependencyProperty.Register("TickLabelFontSize",
        typeof(double), typeof(TimelineTickBarBase),
        tickLabelFontSizeMetadata);

    public double TickLabelFontSize
    {
      get => (double)GetValue(TickLabelFontSizeProperty);
      set => SetValue(TickLabelFontSizeProperty, value);
    }

    /// <inheritdoc cref="TimelineTickBarBase"/>
    [TypeConverter(typeof(LengthConverter))]
    [Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
    new public double Width
    {
      // This hides Control.Width but reads and writes the same WidthProperty, so the layout system
      // and style setters still see the value. The attributes repeat those on the base property so
      // XAML units and localization behave the same.
      get => (double)GetValue(Control.WidthProperty);
      set => SetValue(Control.WidthProperty, value);
    }

    /// <summary>
    /// Checks to see if the incoming Style has an even numbered StrokeThickness
    /// </summary>
    /// <param name="style"></param>
    /// <returns></returns>
    protected static bool IsStyleStrokeThicknessAnEvenNumber(Style style)
    {
      double thickness = 1.0;
      if (style is not null)
      {
        // Only the style's own setters are scanned. Setters in a BasedOn style or in triggers are
        // not considered, and the first StrokeThickness setter found wins.
        foreach (Setter setter in style.Setters)
        {
          if (setter.Property == Shape.StrokeThicknessProperty)
          {
            // This cast assumes the setter holds a boxed double. A setter value of another type,
            // such as an int, would throw an InvalidCastException here.
            thickness = (double)setter.Value;
            break;

          }
        }
      }
      // With no style, or no StrokeThickness setter, the thickness stays 1.0, so the result is
      // false. Only exact whole even values pass: 2.0 gives true, while 2.5 and 1.0 give false.
      return (thickness % 2) == 0;
    }
  }
}
