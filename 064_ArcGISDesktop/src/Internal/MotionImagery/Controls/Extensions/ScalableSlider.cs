/*
 * Adds two inherited attached values, ViewportMinimum (default 0) and ViewportMaximum (default
 * 10), to a standard Slider. Because they are registered with Inherits, setting one on an ancestor
 * element flows down to the elements inside it. The instance properties only forward to the static
 * Get/Set accessors, so both routes read and write the same stored value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions
{
  public class ScalableSlider : Slider
  {
    public static readonly DependencyProperty ViewportMinimumProperty = DependencyProperty.RegisterAttached("ViewportMinimum", typeof(double), typeof(ScalableSlider), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Inherits));

    public double ViewportMinimum
    {
      get { return GetViewportMinimum(this); }
      set { SetViewportMinimum(this, value); }
    }

    public static double GetViewportMinimum(DependencyObject target)
    {
      return (double)target.GetValue(ViewportMinimumProperty);
    }

    public static void SetViewportMinimum(DependencyObject target, double value)
    {
      target.SetValue(ViewportMinimumProperty, value);
    }

    public static readonly DependencyProperty ViewportMaximumProperty = DependencyProperty.RegisterAttached("ViewportMaximum", typeof(double), typeof(ScalableSlider), new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.Inherits));

    public double ViewportMaximum
    {
      get { return GetViewportMaximum(this); }
      set { SetViewportMaximum(this, value); }
    }

    public static double GetViewportMaximum(DependencyObject target)
    {
      return (double)target.GetValue(ViewportMaximumProperty);
    }

    public static void SetViewportMaximum(DependencyObject target, double value)
    {
      target.SetValue(ViewportMaximumProperty, value);
    }
  }
}
