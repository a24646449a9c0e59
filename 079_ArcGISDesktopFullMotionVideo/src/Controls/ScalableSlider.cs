/*
 * Slider that carries a viewport window as two inheritable attached properties, ViewportMinimum
 * with default 0 and ViewportMaximum with default 10. The instance properties go through the
 * static Get and Set accessors, and inheritance lets descendants that add themselves as owners,
 * such as a tick bar in the template, read the same values without bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
  /// <summary>
  /// Slider with min and max scale values.
  /// </summary>
  public class ScalableSlider : Slider
  {
    #region Public Properties

    public double ViewportMinimum
    {
      get { return GetViewportMinimum(this); }
      set { SetViewportMinimum(this, value); }
    }

    /// <summary>
    /// Registered as attached so other types can add themselves as owners and any element can carry
    /// the value.
    /// </summary>
    public static readonly DependencyProperty ViewportMinimumProperty
      = DependencyProperty.RegisterAttached("ViewportMinimum", typeof(double), typeof(ScalableSlider),
     new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Inherits));

    public static double GetViewportMinimum(DependencyObject target)
    {
      return (double)target.GetValue(ViewportMinimumProperty);
    }

    public static void SetViewportMinimum(DependencyObject target, double value)
    {
      target.SetValue(ViewportMinimumProperty, value);
    }

    public double ViewportMaximum
    {
      get { return GetViewportMaximum(this); }
      set { SetViewportMaximum(this, value); }
    }

    public static readonly DependencyProperty ViewportMaximumProperty
      = DependencyProperty.RegisterAttached("ViewportMaximum", typeof(double), typeof(ScalableSlider),
     new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.Inherits));

    public static double GetViewportMaximum(DependencyObject target)
    {
      return (double)target.GetValue(ViewportMaximumProperty);
    }

    public static void SetViewportMaximum(DependencyObject target, double value)
    {
      target.SetValue(ViewportMaximumProperty, value);
    }

    #endregion Public Properties
  }
}
