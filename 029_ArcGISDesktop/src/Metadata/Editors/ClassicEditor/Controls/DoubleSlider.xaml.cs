/*
 * Pairs two sliders, LowerSlider and UpperSlider, into a range picker that keeps the lower thumb
 * strictly below the upper one. The constructor builds the visual tree and waits for the Loaded
 * event to hook up the ValueChanged handlers. Each handler compares the moving thumb with the
 * other slider's current Value. It then writes the new value, the old value, or a full
 * Minimum-to-Maximum reset into the LowerValue and UpperValue dependency properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Controls
{
  /// <summary>
  /// Interaction logic for DoubleSlider.xaml
  /// </summary>
  public partial class DoubleSlider : UserControl
  {
    public DoubleSlider()
    {
      InitializeComponent();
      this.Loaded += Slider_Loaded;
    }

    protected void Slider_Loaded(object sender, RoutedEventArgs e)
    {
      this.LowerSlider.ValueChanged += LowerSlider_ValueChanged;
      this.UpperSlider.ValueChanged += UpperSlider_ValueChanged;
    }

    /// <summary>
    /// This keeps the lower thumb strictly below the upper one. With the upper thumb at 0.6,
    /// dragging the lower from 0.4 to 0.7 sets it back to 0.4. If the old value was not below
    /// either, both thumbs reset to Minimum and Maximum.
    /// </summary>
    private void LowerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (this.UpperSlider.Value > e.NewValue)
      {
        LowerValue = e.NewValue;
      }
      else
      {
        if (this.UpperSlider.Value > e.OldValue)
        {
          LowerValue = e.OldValue;
        }
        else
        {
          UpperValue = Maximum;
          LowerValue = Minimum;
        }
      }
      // Marks the routed ValueChanged event handled so that ancestors listening for it do not also
      // react.
      e.Handled = true;
    }

    /// <summary>
    /// Mirrors the lower handler: with the lower thumb at 0.4, dragging the upper from 0.6 to 0.3
    /// leaves UpperValue at 0.6. If neither the new nor the old value is above the lower thumb,
    /// both values reset to Maximum and Minimum.
    /// </summary>
    private void UpperSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (e.NewValue > this.LowerSlider.Value)
      {
        UpperValue = e.NewValue;
      }
      else
      {
        if (e.OldValue > this.LowerSlider.Value)
        {
          UpperValue = e.OldValue;
        }
        else
        {
          UpperValue = Maximum;
          LowerValue = Minimum;
        }
      }
      e.Handled = true;
    }

    #region Dependency Properties

    /// <summary>
    /// LowerValue starts as NaN, UpperValue and Minimum at 0, and Maximum at 1. The reset branches
    /// therefore give a 0 to 1 range unless Minimum and Maximum are set.
    /// </summary>
    public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register("LowerValue",
        typeof(double), typeof(DoubleSlider), new FrameworkPropertyMetadata(double.NaN));

    public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register("UpperValue",
        typeof(double), typeof(DoubleSlider), new PropertyMetadata(double.Parse("0")));

    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum",
        typeof(double), typeof(DoubleSlider), new UIPropertyMetadata(double.Parse("0")));

    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum",
        typeof(double), typeof(DoubleSlider), new UIPropertyMetadata(double.Parse("1")));

    public double LowerValue
    {
      get { return (double)GetValue(LowerValueProperty); }
      set { SetValue(LowerValueProperty, value); }
    }

    public double UpperValue
    {
      get { return (double)GetValue(UpperValueProperty); }
      set { SetValue(UpperValueProperty, value); }
    }

    public double Minimum
    {
      get { return (double)GetValue(MinimumProperty); }
      set { SetValue(MinimumProperty, value); }
    }

    public double Maximum
    {
      get { return (double)GetValue(MaximumProperty); }
      set { SetValue(MaximumProperty, value); }
    }
    #endregion
  }
}
