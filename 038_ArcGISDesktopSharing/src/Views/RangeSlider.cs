/*
 * Registers a LowValue and a HighValue dependency property and a bubbling RangeSelectionChanged
 * routed event. A change to either value runs OnRangeChanged, which raises that event from the
 * slider.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>A slider over Minimum..Maximum with a low and a high thumb value; a change of either raises RangeSelectionChanged.</summary>
  public class RangeSlider : RangeBase
  {
    /// <summary>
    /// The defaults of 0.0 here and 1.0 for HighValue give an unset slider a range of 0 to 1.
    /// BindsTwoWayByDefault lets a binding write thumb changes back without setting Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty LowValueProperty = DependencyProperty.Register("LowValue", typeof(double), typeof(RangeSlider),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeChanged));

    public static readonly DependencyProperty HighValueProperty = DependencyProperty.Register("HighValue", typeof(double), typeof(RangeSlider),
      new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeChanged));

    public static readonly RoutedEvent RangeSelectionChangedEvent = EventManager.RegisterRoutedEvent("RangeSelectionChanged",
      RoutingStrategy.Bubble, typeof(RangeSelectionChangedEventHandler), typeof(RangeSlider));

    public double LowValue
    {
      get => (double)GetValue(LowValueProperty);
      set => SetValue(LowValueProperty, value);
    }

    public double HighValue
    {
      get => (double)GetValue(HighValueProperty);
      set => SetValue(HighValueProperty, value);
    }

    public event RangeSelectionChangedEventHandler RangeSelectionChanged
    {
      add => AddHandler(RangeSelectionChangedEvent, value);
      remove => RemoveHandler(RangeSelectionChangedEvent, value);
    }

    /// <summary>
    /// The property system calls this for both properties when a value changes. Setting LowValue
    /// and then HighValue therefore raises two separate events.
    /// </summary>
    private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var slider = (RangeSlider)d;
      slider.RaiseEvent(new RangeSelectionChangedEventArgs(slider) { RoutedEvent = RangeSelectionChangedEvent });
    }
  }
}
